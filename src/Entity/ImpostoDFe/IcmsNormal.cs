/*
 * Works out the line's own ICMS. It resets the ICMS fields and stops unless the operation
 * calculates ICMS, the rate is non-zero and the CST is in the normal list. It then picks a base
 * from the rounded TotalBaseIcms according to ImpostoIntegraBc and TipoBC, and may replace that
 * base with a reduced one. The value is Base_ICMS at ICMS_Perc. IcmsSt repeats the same own-ICMS
 * steps, so a change to the base or the reduction here must be mirrored there.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;
using ClasseImpostoOperacaoEnumerators = DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsNormal : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // The fields are zeroed first, so a line that fails the gate below carries no ICMS at
            // all.
            movimentoProduto.modBC = 0;
            movimentoProduto.pRedBC = 0.0M;
            movimentoProduto.ICMS_Perc = 0.0M;
            movimentoProduto.Base_ICMS = 0.0M;
            movimentoProduto.Valor_ICMS = 0.0M;

            var calcularIcms = classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsPerc.isNotZero() && ClasseImpostoOperacaoDFe.cstIcmsNormalCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst);
            if (calcularIcms == false)
                return;

            var baseIcms = movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias).getRound();
            movimentoProduto.modBC = classeImpostoOperacaoItem.TipoBC;
            movimentoProduto.Base_ICMS = baseIcms;

            if (classeImpostoOperacaoItem.ImpostoIntegraBc)
            {
                // Gross-up: the tax is included in its own base. For example, a base of 100 at 18%
                // becomes 100 / 0.82, about 121.95 after rounding. Because this branch comes
                // first, the TipoBC modes below are skipped whenever ImpostoIntegraBc is set.
                movimentoProduto.Base_ICMS = (movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias) / (1 - classeImpostoOperacaoItem.IcmsPerc.toPercent())).getRound();
            }
            else if (classeImpostoOperacaoItem.TipoBC.Equals(ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.Mva.toInt()) && classeImpostoOperacaoItem.IcmsBcMva.isNotZero())
            {
                movimentoProduto.Base_ICMS = movimentoProduto.Base_ICMS.calcSomaPercFinal(classeImpostoOperacaoItem.IcmsBcMva);
            }
            else if (classeImpostoOperacaoItem.IcmsBcMva.isGreaterThanZero() && (classeImpostoOperacaoItem.TipoBC.Equals(ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.Pauta.toInt()) || classeImpostoOperacaoItem.TipoBC.Equals(ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.PrecoTabelado.toInt()) && baseIcms > ((movimentoProduto.Qtde * classeImpostoOperacaoItem.IcmsBcMva).getRound())))
            {
                movimentoProduto.Base_ICMS = (movimentoProduto.Qtde * classeImpostoOperacaoItem.IcmsBcMva).getRound();
            }
            else if (classeImpostoOperacaoItem.TipoBC.Equals(ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.ValorOperacao.toInt()))
            {
                movimentoProduto.Base_ICMS = baseIcms;
            }
            else
            {
                movimentoProduto.Base_ICMS = baseIcms;
            }

            movimentoProduto.pRedBC = classeImpostoOperacaoItem.IcmsPercRedBc;
            // A non-zero reduction rebuilds the base from TotalBaseIcms. This discards any
            // gross-up, MVA or pauta base chosen above.
            if (classeImpostoOperacaoItem.IcmsPercRedBc.isNotZero())
            {
                movimentoProduto.Base_ICMS =
                    movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi,
                        classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias)
                        .applyDescontoPerc(classeImpostoOperacaoItem.IcmsPercRedBc, 2, TipoArredondamento.Padrao)
                        .getRound();
            }

            movimentoProduto.ICMS_Perc = classeImpostoOperacaoItem.IcmsPerc;
            movimentoProduto.Valor_ICMS = movimentoProduto.Base_ICMS.calcSomaPercValor(movimentoProduto.ICMS_Perc);
        }
    }
}
