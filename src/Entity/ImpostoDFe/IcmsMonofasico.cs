/*
 * Copies the three single-phase ad rem figures from the tax class item to the movement when ICMS
 * is computed and the CST is in the single-phase list, and zeroes them otherwise. No value is
 * computed here.
 */
namespace DFe.Entity.ImpostoDFe
{
    class IcmsMonofasico : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto,
            ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.AdRemIcmsMonofasico = decimal.Zero;
            movimentoProduto.PercentualDestinoAdRemIcmsMonofasicoRetencao = decimal.Zero;
            // The figures are cleared first, so a CST outside the list leaves no earlier figures
            // behind.
            movimentoProduto.AdRemIcmsMonofasicoReducao = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaICMS &&
                 ClasseImpostoOperacaoDFe.cstMonofasicoCalculaImposto().Contains(classeImpostoOperacao.IcmsCst))
            {
                movimentoProduto.AdRemIcmsMonofasico = classeImpostoOperacao.AdRemIcmsMonofasico;
                movimentoProduto.PercentualDestinoAdRemIcmsMonofasicoRetencao = classeImpostoOperacao.PercentualDestinoAdRemIcmsMonofasicoRetencao;
                movimentoProduto.AdRemIcmsMonofasicoReducao = classeImpostoOperacao.AdRemIcmsMonofasicoReducao;
            }
        }
    }
}
