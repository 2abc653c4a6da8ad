/*
 * Binds one movement and one tax class item, so that each ICMS part passed to calcular writes onto
 * that same movement, in the order the calls are made.
 */
namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsCalculadora
    {
        private ClasseImpostoOperacaoDFe ClasseImpostoOperacaoItem { get; set; }

        private MovimentoProdutoDFe MovimentoProduto { get; set; }

        internal IcmsCalculadora(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            MovimentoProduto = movimentoProduto;
            ClasseImpostoOperacaoItem = classeImpostoOperacaoItem;
        }

        internal void calcular(IcmsImposto icms)
        {
            icms.calcularIcms(MovimentoProduto, ClasseImpostoOperacaoItem);
        }
    }
}
