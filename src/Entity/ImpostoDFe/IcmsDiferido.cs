/*
 * Splits the ICMS already on the movement into an operation value, a deferred part and the amount
 * that remains due. This happens only when ICMS is computed, the ICMS and deferral rates are
 * nonzero and the CST is listed. vICMSOp keeps the full value, vICMSDif is that value times the
 * deferral rate rounded to two places, and Valor_ICMS is lowered by vICMSDif.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsDiferido : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.vICMSOp = decimal.Zero;
            movimentoProduto.pDif = decimal.Zero;
            movimentoProduto.vICMSDif = decimal.Zero;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS &&
                classeImpostoOperacaoItem.IcmsPerc.isNotZero() &&
                classeImpostoOperacaoItem.IcmsPercDiferido.isNotZero() &&
                ClasseImpostoOperacaoDFe.cstIcmsDiferidoCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                movimentoProduto.vICMSOp = movimentoProduto.Valor_ICMS;
                movimentoProduto.pDif = classeImpostoOperacaoItem.IcmsPercDiferido;

                movimentoProduto.vICMSDif =
                    (movimentoProduto.Valor_ICMS * movimentoProduto.pDif.toPercent()).getRound(2, TipoArredondamento.Abnt);

                // Example: 18.00 with a pDif of 33.33 gives a vICMSDif of 6.00 and leaves 12.00
                // due.
                movimentoProduto.Valor_ICMS = movimentoProduto.Valor_ICMS - movimentoProduto.vICMSDif;

                movimentoProduto.CodigoBenefRbc = classeImpostoOperacaoItem.CodigoBenefRbc;
            }
        }
    }
}
