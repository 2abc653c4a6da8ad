/*
 * Fills the PIS ST fields of a line. The base is always written from TotalBasePisCofins. The ST
 * rate and value stay zero unless the operation calculates PIS and the CST is an ST one.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    public class PisSt : Imposto
    {
        /// <summary>
        /// Writes the PIS revenue nature on the line, like Pis; the COFINS field is left to the
        /// COFINS parts.
        /// </summary>
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.PIS_CST = classeImpostoOperacaoItem.PisCofinsTipo;
            movimentoProduto.DctfNatRecPIS = classeImpostoOperacaoItem.DctfNatRecPIS;
            // SomaPisSt is copied before the gate, so the line carries the class setting even when
            // no ST PIS is calculated.
            movimentoProduto.SomaPisSt = classeImpostoOperacaoItem.SomaPisSt;

            movimentoProduto.BasePisSt = movimentoProduto.TotalBasePisCofins(classeImpostoOperacaoItem.DeduzirIcmsPis);
            movimentoProduto.PisPercSt = 0.0M;
            movimentoProduto.ValorPisSt = 0.0M;

            if (classeImpostoOperacaoItem.Operacao.CalculaPIS && classeImpostoOperacaoItem.isPisCofinsCstSt())
            {
                movimentoProduto.PisPercSt = classeImpostoOperacaoItem.PisPercSt;
                movimentoProduto.ValorPisSt = movimentoProduto.BasePisSt.calcSomaPercValor(movimentoProduto.PisPercSt);
            }
        }
    }
}
