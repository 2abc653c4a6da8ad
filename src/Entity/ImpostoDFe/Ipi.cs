/*
 * Copies the IPI CST and enquadramento code to the line and zeroes the IPI fields. When
 * isCalcularIpi holds, it fills base, value and rate. The IPI value is then added to Valor_Final.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    public class Ipi : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.IPI_CST = classeImpostoOperacaoItem.IpiCst;
            movimentoProduto.CodEnqIPI = classeImpostoOperacaoItem.CodEnq;

            movimentoProduto.Base_IPI = 0.0M;
            movimentoProduto.Valor_IPI = 0.0M;
            movimentoProduto.Perc_IPI = 0.0M;
            if (classeImpostoOperacaoItem.isCalcularIpi())
            {
                movimentoProduto.Base_IPI = movimentoProduto.TotalBaseIpi(classeImpostoOperacaoItem.BcIpiSomaFrete);
                movimentoProduto.Valor_IPI = movimentoProduto.Base_IPI.calcSomaPercValor(classeImpostoOperacaoItem.IpiPerc);
                movimentoProduto.Perc_IPI = classeImpostoOperacaoItem.IpiPerc;
                // Valor_Final is only added to here, never reset, so each call adds the IPI again.
                movimentoProduto.Valor_Final += movimentoProduto.Valor_IPI;
            }
        }
    }
}
