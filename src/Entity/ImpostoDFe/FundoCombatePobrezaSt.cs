/*
 * Computes the ST poverty fund (FCP ST) of a movement. This happens only when ICMS is computed,
 * the CST is in the FCP ST list and the FCP ST rate is positive. The base is the ST base, or only
 * the part of it above the own ICMS base when FcpStCalculoDifBase is set and the ST base is
 * larger. The value is that base times the rate, rounded to two places. Otherwise the three fields
 * are zero.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaSt : FundoCombatePobrezaImposto
    {
        internal override void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.vBCFCPST = decimal.Zero;
            movimentoProduto.pFCPST = decimal.Zero;
            movimentoProduto.vFCPST = decimal.Zero;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS &&
                ClasseImpostoOperacaoDFe.cstFundoCombatePobrezaStCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) &&
                classeImpostoOperacaoItem.FcpPercSt.isGreaterThanZero())
            {
                // Example: an ST base of 150.00 over an own base of 100.00, with the flag set,
                // gives a base of 50.00. With the flag off, or with an ST base of 100.00 or less,
                // the base is the full ST base.
                movimentoProduto.vBCFCPST = movimentoProduto.Base_ICMS_ST > movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias).getRound(2, TipoArredondamento.Abnt) && classeImpostoOperacaoItem.FcpStCalculoDifBase
                    ? (movimentoProduto.Base_ICMS_ST - movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias)).getRound(2, TipoArredondamento.Abnt)
                    : movimentoProduto.Base_ICMS_ST;

                movimentoProduto.pFCPST = classeImpostoOperacaoItem.FcpPercSt;
                movimentoProduto.vFCPST = movimentoProduto.vBCFCPST.calcSomaPercValor(movimentoProduto.pFCPST, 2, TipoArredondamento.Abnt);

                // A positive base and rate that round to zero are raised to 0.01, as in the other
                // FCP parts.
                if (movimentoProduto.vBCFCPST.isGreaterThanZero() &&
                    movimentoProduto.pFCPST.isGreaterThanZero() &&
                    movimentoProduto.vFCPST.isLessThanEqualToZero())
                {
                    movimentoProduto.vFCPST = 0.01M;
                }
            }
        }
    }
}
