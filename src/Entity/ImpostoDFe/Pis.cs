/*
 * Copies the PIS/COFINS CST and revenue nature to the line. The base from TotalBasePisCofins and
 * the PIS rate are always written. The PIS value stays zero unless the operation calculates PIS
 * and the CST is taxable.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    public class Pis : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.PIS_CST = classeImpostoOperacaoItem.PisCofinsTipo;
            movimentoProduto.DctfNatRecPIS = classeImpostoOperacaoItem.DctfNatRecPIS;

            // DeduzirIcmsPis is passed through, so the base may leave out ICMS.
            movimentoProduto.Base_PIS = movimentoProduto.TotalBasePisCofins(classeImpostoOperacaoItem.DeduzirIcmsPis);
            movimentoProduto.PIS_Perc = classeImpostoOperacaoItem.PisPerc;
            movimentoProduto.Valor_PIS = 0.0M;

            if (classeImpostoOperacaoItem.Operacao.CalculaPIS && classeImpostoOperacaoItem.isPisCofinsCstTributavel())
                movimentoProduto.Valor_PIS = movimentoProduto.Base_PIS.calcSomaPercValor(movimentoProduto.PIS_Perc);
        }
    }
}
