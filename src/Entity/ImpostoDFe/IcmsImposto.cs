/*
 * Base of the ICMS parts, each of which writes its own fields onto the movement.
 */
namespace DFe.Entity.ImpostoDFe
{
    internal abstract class IcmsImposto
    {
        internal abstract void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao);
    }
}
