/*
 * Computes the normal FCP from the ICMS base already on the movement. This happens only when ICMS
 * is computed, the CST is listed and the FCP rate is positive. The base is Base_ICMS rounded to
 * two places, and the value is that base times the rate. Otherwise the base, the rate and the
 * value stay zero.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaNormal : FundoCombatePobrezaImposto
    {
        internal override void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.vBCFCP = decimal.Zero;
            movimentoProduto.pFCP = decimal.Zero;
            movimentoProduto.vFCP = decimal.Zero;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS &&
                ClasseImpostoOperacaoDFe.cstFundoCombatePobrezaCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) &&
                classeImpostoOperacaoItem.FcpPerc.isGreaterThanZero())
            {
                movimentoProduto.vBCFCP = movimentoProduto.Base_ICMS.getRound(2, TipoArredondamento.Abnt);
                movimentoProduto.pFCP = classeImpostoOperacaoItem.FcpPerc;
                movimentoProduto.vFCP = movimentoProduto.vBCFCP.calcSomaPercValor(movimentoProduto.pFCP, 2, TipoArredondamento.Abnt);

                // A positive base and rate whose value rounds to zero or below are raised to 0.01,
                // so the item still carries an FCP value.
                if (movimentoProduto.vBCFCP.isGreaterThanZero() &&
                    movimentoProduto.pFCP.isGreaterThanZero() &&
                    movimentoProduto.vFCP.isLessThanEqualToZero())
                {
                    movimentoProduto.vFCP = 0.01M;
                }
            }
        }
    }
}
