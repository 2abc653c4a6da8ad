/*
 * Computes the exempted ICMS of a movement. The deduction flag and the exemption reason are always
 * copied, and the value is zeroed. The value is computed only when ICMS is calculated, the
 * exemption rate is nonzero and the CST is in the exempted list. One formula is used when both an
 * ICMS rate and a base reduction are set, and another formula otherwise.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsDesonerado : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.DiminuirIcmsDesonerado = classeImpostoOperacaoItem.DiminuirIcmsDesonerado;
            movimentoProduto.vICMSDeson = decimal.Zero;
            movimentoProduto.motDesICMS = classeImpostoOperacaoItem.MotivoDesonerado;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS &&
                classeImpostoOperacaoItem.IcmsPercDeson.isNotZero() &&
                ClasseImpostoOperacaoDFe.cstIcmsDesoneradoCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                // With a reduction, the value is base times (1 - d(1 - r)) / (1 - d), minus the
                // base, where d is the exemption rate and r is the base reduction, both taken as
                // fractions.
                if (classeImpostoOperacaoItem.IcmsPerc.isNotZero() && classeImpostoOperacaoItem.IcmsPercRedBc.isNotZero())
                    movimentoProduto.vICMSDeson =
                        (movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi,
                            classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias) * (1 - classeImpostoOperacaoItem.IcmsPercDeson.toPercent() * (1 - classeImpostoOperacaoItem.IcmsPercRedBc.toPercent())) / (1 -
                            classeImpostoOperacaoItem.IcmsPercDeson.toPercent()) - movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete,
                            classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias))
                            .getRound(2, TipoArredondamento.Abnt);
                else
                    movimentoProduto.vICMSDeson =
                        (movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi,
                            classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias) / (1 - classeImpostoOperacaoItem.IcmsPercDeson.toPercent()) * classeImpostoOperacaoItem.IcmsPercDeson.toPercent())
                            .getRound(2, TipoArredondamento.Abnt);

                // Any result of zero or below becomes 0.01, even when the base itself is zero.
                if (movimentoProduto.vICMSDeson.isLessThanEqualToZero())
                    movimentoProduto.vICMSDeson = 0.01M;
            }
        }
    }
}
