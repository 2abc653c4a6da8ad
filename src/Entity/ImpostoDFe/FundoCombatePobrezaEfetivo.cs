/*
 * Splits the normal FCP value into a deferred share and an effective share. This happens only when
 * ICMS is computed, the CST is listed and the deferral rate is positive. The deferred value is
 * vFCP times that rate, rounded to two places, and the effective value is the rest. Otherwise all
 * three fields are zero.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaEfetivo : FundoCombatePobrezaImposto
    {
        internal override void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.PercFcpDif = decimal.Zero;
            movimentoProduto.ValorFcpDif = decimal.Zero;
            movimentoProduto.ValorFcpEfet = decimal.Zero;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS &&
                ClasseImpostoOperacaoDFe.cstFundoCombatePobrezaCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) &&
                classeImpostoOperacaoItem.FcpDiferimentoPerc.isGreaterThanZero())
            {
                movimentoProduto.PercFcpDif = classeImpostoOperacaoItem.FcpDiferimentoPerc;
                // This reads the vFCP left on the movement, so it must run after the normal FCP
                // part.
                movimentoProduto.ValorFcpDif = (movimentoProduto.vFCP * movimentoProduto.PercFcpDif.toPercent()).getRound(2, TipoArredondamento.Abnt);
                movimentoProduto.ValorFcpEfet = movimentoProduto.vFCP - movimentoProduto.ValorFcpDif;
            }
        }
    }
}
