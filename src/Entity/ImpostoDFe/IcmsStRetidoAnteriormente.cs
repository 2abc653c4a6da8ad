/*
 * Fills the retained ST fields of a line in one of two ways. If the line has no last-purchase Ide,
 * the values are computed from the tax class, with the MVA adjusted by the two rates when it is
 * positive. If there is a last-purchase Ide, the per-unit figures from that purchase are
 * multiplied by Qtde. When neither path applies, the three retained fields stay zero.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsStRetidoAnteriormente : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // ValorIcmsSubstituto is not reset here, so only the second branch ever changes it.
            movimentoProduto.Base_ICMS_ST_Ret = 0.0M;
            movimentoProduto.ICMS_Perc_ST_Ret = 0.0M;
            movimentoProduto.Valor_ICMS_ST_Ret = 0.0M;

            // Every condition must hold. A positive destination-UF rate is required here even
            // though only the MVA adjustment uses it.
            if (movimentoProduto.DadoUltimaCompra.Ide.isEmpty() && classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsPercStRet.isGreaterThanZero() && classeImpostoOperacaoItem.IcmsPercStRetUfDest.isGreaterThanZero()
            && ClasseImpostoOperacaoDFe.cstIcmsStRetidoAnteriormenteCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                if (classeImpostoOperacaoItem.IcmsBcstMva.isGreaterThanZero())
                {
                    // The trailing * 100 returns the adjusted MVA as a percentage. With MVA 40,
                    // destination-UF rate 12 and retained rate 18, this gives (1.4 * 0.88 / 0.82 -
                    // 1) * 100, about 50.24.
                    var mvaAjustada =
                        ((1 + classeImpostoOperacaoItem.IcmsBcstMva.toPercent()) * ((1 - classeImpostoOperacaoItem.IcmsPercStRetUfDest.toPercent()) / (1 - classeImpostoOperacaoItem.IcmsPercStRet.toPercent())) - 1) * 100;


                    movimentoProduto.Base_ICMS_ST_Ret =
                        movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                        .calcSomaPercFinal(mvaAjustada);
                }
                else
                {
                    // This is reached with an MVA of zero or below, and that value is passed as
                    // is.
                    movimentoProduto.Base_ICMS_ST_Ret =
                        movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                        .calcSomaPercFinal(classeImpostoOperacaoItem.IcmsBcstMva);
                }

                movimentoProduto.ICMS_Perc_ST_Ret = classeImpostoOperacaoItem.IcmsPercStRet;
                movimentoProduto.Valor_ICMS_ST_Ret = movimentoProduto.Base_ICMS_ST_Ret.calcSomaPercValor(classeImpostoOperacaoItem.IcmsPercStRet);
            }
            else if (movimentoProduto.DadoUltimaCompra.Ide.isNotEmpty() && classeImpostoOperacaoItem.Operacao.CalculaICMS)
            {
                // Each stored figure is per unit. For example, a BaseStRetido of 2.50 with Qtde 4
                // gives 10.00.
                movimentoProduto.Base_ICMS_ST_Ret = (movimentoProduto.DadoUltimaCompra.BaseStRetido * movimentoProduto.Qtde).getRound();
                movimentoProduto.ICMS_Perc_ST_Ret = movimentoProduto.DadoUltimaCompra.PercentualIcmsSt;
                movimentoProduto.ValorIcmsSubstituto = (movimentoProduto.DadoUltimaCompra.ValorIcmsSubstituto * movimentoProduto.Qtde).getRound();
                movimentoProduto.Valor_ICMS_ST_Ret = (movimentoProduto.DadoUltimaCompra.ValorIcmsStRetido * movimentoProduto.Qtde).getRound();
            }
        }
    }
}
