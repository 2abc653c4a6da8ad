/*
 * Fills the substituted COFINS fields of a product movement. The CST, the revenue nature code, the
 * SomaCofinsSt flag and the base are always copied. The rate and the value are set only when the
 * operation computes COFINS and the CST is an ST one; otherwise both stay zero.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    public class CofinsSt : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.COFINS_CST = classeImpostoOperacaoItem.PisCofinsTipo;
            movimentoProduto.DctfNatRecCofins = classeImpostoOperacaoItem.DctfNatRecCofins;
            movimentoProduto.SomaCofinsSt = classeImpostoOperacaoItem.SomaCofinsSt;

            movimentoProduto.BaseCofinsSt = movimentoProduto.TotalBasePisCofins(classeImpostoOperacaoItem.DeduzirIcmsCofins);
            movimentoProduto.ValorCofinsSt = decimal.Zero;
            // Unlike the plain COFINS part, the rate is also zeroed here and is copied only inside
            // the branch below.
            movimentoProduto.CofinsPercSt = decimal.Zero;

            if (
                classeImpostoOperacaoItem.Operacao.CalculaCOFINS &&
                classeImpostoOperacaoItem.isPisCofinsCstSt())
            {
                movimentoProduto.CofinsPercSt = classeImpostoOperacaoItem.CofinsPercSt;
                movimentoProduto.ValorCofinsSt =
                    movimentoProduto.BaseCofinsSt
                        .calcSomaPercValor(movimentoProduto.CofinsPercSt, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
