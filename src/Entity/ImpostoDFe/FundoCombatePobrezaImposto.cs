/*
 * Base of the FCP parts, each of which writes its own fields onto the movement.
 */
namespace DFe.Entity.ImpostoDFe
{
    internal abstract class FundoCombatePobrezaImposto
    {
        internal abstract void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao);
    }
}
