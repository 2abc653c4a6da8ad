/*
 * Computes the effective ICMS of a movement. This happens only when ICMS is computed, the
 * effective rate is positive and the CST is listed. The ST base is cut by the effective base
 * reduction and taxed at the effective rate. When an FCP rate is set, the result is also passed
 * through calcSomaPercFinal with that rate. Each step is rounded to two places. Otherwise the four
 * fields stay zero.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsEfetivo : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.IcmsEfetivoPercRedBc = decimal.Zero;
            movimentoProduto.IcmsEfetivoPerc = decimal.Zero;
            movimentoProduto.IcmsEfetivoBc = decimal.Zero;
            movimentoProduto.IcmsEfetivoValor = decimal.Zero;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsEfetivoPerc.isGreaterThanZero() &&
                ClasseImpostoOperacaoDFe.cstIcmsEfetivoCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                movimentoProduto.IcmsEfetivoPercRedBc = classeImpostoOperacaoItem.IcmsEfetivoRedBc;
                movimentoProduto.IcmsEfetivoPerc = classeImpostoOperacaoItem.IcmsEfetivoPerc;

                // The base comes from the ST base with the ST freight, IPI and expense flags, not
                // from the own ICMS base.
                movimentoProduto.IcmsEfetivoBc = movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete,
                        classeImpostoOperacaoItem.BcIcmsStSomaIpi,
                        classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                    .applyDescontoPerc(classeImpostoOperacaoItem.IcmsEfetivoRedBc, 2, TipoArredondamento.Abnt);
                movimentoProduto.IcmsEfetivoValor = movimentoProduto.IcmsEfetivoBc.calcSomaPercValor(movimentoProduto.IcmsEfetivoPerc, 2, TipoArredondamento.Abnt);

                if (classeImpostoOperacaoItem.FcpPerc.isNotZero())
                    movimentoProduto.IcmsEfetivoValor = movimentoProduto.IcmsEfetivoValor.calcSomaPercFinal(classeImpostoOperacaoItem.FcpPerc, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
