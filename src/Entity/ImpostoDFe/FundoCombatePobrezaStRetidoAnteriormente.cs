/*
 * Fills the previously withheld FCP ST fields in one of two ways. When the class item has a
 * positive withheld rate, it computes the base and the value from the movement's ST base.
 * Otherwise, when a last purchase is loaded and the CST is in the effective ICMS list, it
 * multiplies that purchase's base and value by the quantity. Both branches zero the movement's own
 * ICMS base and value.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaStRetidoAnteriormente : FundoCombatePobrezaImposto
    {
        internal override void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.vBCFCPSTRet = decimal.Zero;
            movimentoProduto.pFCPSTRet = decimal.Zero;
            movimentoProduto.vFCPSTRet = decimal.Zero;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS &&
                ClasseImpostoOperacaoDFe.cstFundoCombatePobrezaStCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) &&
                classeImpostoOperacaoItem.FcpPercStRet.isGreaterThanZero())
            {
                movimentoProduto.Valor_ICMS = movimentoProduto.Base_ICMS = decimal.Zero;

                // The base is built from the ST base with the ST flags, not from the own ICMS base
                // that was zeroed just above.
                movimentoProduto.vBCFCPSTRet = movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                    .getRound(2, TipoArredondamento.Abnt);
                movimentoProduto.pFCPSTRet = classeImpostoOperacaoItem.FcpPercStRet;
                movimentoProduto.vFCPSTRet = movimentoProduto.vBCFCPSTRet.calcSomaPercValor(movimentoProduto.pFCPSTRet, 2, TipoArredondamento.Abnt);

                if (movimentoProduto.vBCFCPSTRet.isGreaterThanZero() &&
                    movimentoProduto.pFCPSTRet.isGreaterThanZero() &&
                    movimentoProduto.vFCPSTRet.isLessThanEqualToZero())
                {
                    movimentoProduto.vFCPSTRet = 0.01M;
                }
            }
            else if (movimentoProduto.DadoUltimaCompra.Ide.isNotEmpty() &&
                     classeImpostoOperacaoItem.Operacao.CalculaICMS &&
                     ClasseImpostoOperacaoDFe.cstIcmsEfetivoCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                movimentoProduto.Valor_ICMS = movimentoProduto.Base_ICMS = decimal.Zero;

                // Example: a purchase base of 12.50 and a quantity of 3 give a base of 37.50. The
                // rate is copied at four places and is not multiplied.
                movimentoProduto.vBCFCPSTRet = (movimentoProduto.DadoUltimaCompra.BaseFcpStRetido * movimentoProduto.Qtde).getRound(2, TipoArredondamento.Abnt);
                movimentoProduto.pFCPSTRet = movimentoProduto.DadoUltimaCompra.PercentualFcpStRetido.getRound(4, TipoArredondamento.Abnt);
                movimentoProduto.vFCPSTRet = (movimentoProduto.DadoUltimaCompra.ValorFcpStRetido * movimentoProduto.Qtde).getRound(2, TipoArredondamento.Abnt);
            }

        }
    }
}
