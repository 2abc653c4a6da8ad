/*
 * Fills the COFINS fields of a product movement from its tax class item. The CST, the revenue
 * nature code, the base and the rate are always copied. The value stays zero unless the operation
 * computes COFINS and the CST is a taxable one.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    public class Cofins : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.COFINS_CST = classeImpostoOperacaoItem.PisCofinsTipo;
            movimentoProduto.DctfNatRecCofins = classeImpostoOperacaoItem.DctfNatRecCofins;
            movimentoProduto.Base_COFINS = movimentoProduto.TotalBasePisCofins(classeImpostoOperacaoItem.DeduzirIcmsCofins);
            movimentoProduto.COFINS_Perc = classeImpostoOperacaoItem.CofinsPerc;
            // The value is cleared first, so a recalculation with a non-taxable CST leaves no
            // earlier value behind.
            movimentoProduto.Valor_COFINS = decimal.Zero;

            if (
                classeImpostoOperacaoItem.Operacao.CalculaCOFINS &&
                classeImpostoOperacaoItem.isPisCofinsCstTributavel())
            {
                movimentoProduto.Valor_COFINS =
                    movimentoProduto.Base_COFINS
                        .calcSomaPercValor(movimentoProduto.COFINS_Perc, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
