/*
 * Computes the ICMS credit of a product movement. Both fields are zeroed first. The rate times the
 * ICMS base, rounded to two places, is then written only when the operation computes ICMS, the
 * rate is positive and the CST is in the credit list. A nonzero rate given to the constructor
 * replaces the rate of every item's tax class.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    public class CreditoIcms : Imposto
    {
        /// <summary>
        /// A value of zero means that each item's own class rate is used.
        /// </summary>
        private decimal percCredIcms;

        public CreditoIcms(decimal percCredIcms)
        {
            this.percCredIcms = percCredIcms;
        }

        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.Perc_Cred_ICMS = decimal.Zero;
            movimentoProduto.Valor_Cred_ICMS = decimal.Zero;

            // The fallback rate is kept in a local, so each call reads the class rate of its own
            // item.
            var percCredIcms = this.percCredIcms.isZero() ? classeImpostoOperacaoItem.PercCredIcms : this.percCredIcms;

            if (
                classeImpostoOperacaoItem.Operacao.CalculaICMS &&
                percCredIcms.isGreaterThanZero() &&
                ClasseImpostoOperacaoDFe.cstCreditoIcmsCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                movimentoProduto.Perc_Cred_ICMS = percCredIcms;
                movimentoProduto.Valor_Cred_ICMS =
                    movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete,
                        classeImpostoOperacaoItem.BcIcmsSomaIpi,
                        classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias)
                        .calcSomaPercValor(movimentoProduto.Perc_Cred_ICMS, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
