/*
 * Fills the destination-UF retained ST fields of a line. It zeroes them, then sets the rounded
 * TotalBaseIcmsSt as the base, the destination-UF rate and their tax. This happens only when ICMS
 * is calculated, the rate is positive and the CST is in the retained list. Unlike
 * IcmsStRetidoAnteriormente, it ignores the last-purchase data.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsStRetidoAnteriormenteUfDestino : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.Base_ICMS_ST_Ret_UF_Dest = 0.0M;
            movimentoProduto.ICMS_Perc_ST_Ret_UF_Dest = 0.0M;
            movimentoProduto.Valor_ICMS_ST_Ret_UF_Dest = 0.0M;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsPercStRetUfDest.isGreaterThanZero()
            && ClasseImpostoOperacaoDFe.cstIcmsStRetidoAnteriormenteCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                movimentoProduto.Base_ICMS_ST_Ret_UF_Dest =
                    movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                    .getRound();

                movimentoProduto.ICMS_Perc_ST_Ret_UF_Dest = classeImpostoOperacaoItem.IcmsPercStRetUfDest;

                movimentoProduto.Valor_ICMS_ST_Ret_UF_Dest = movimentoProduto.Base_ICMS_ST_Ret_UF_Dest.calcSomaPercValor(classeImpostoOperacaoItem.IcmsPercStRetUfDest);
            }
        }
    }
}
