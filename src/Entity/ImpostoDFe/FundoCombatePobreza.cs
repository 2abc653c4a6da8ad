/*
 * Runs the four poverty fund (FCP) parts on one product movement in a fixed order: normal, then
 * ST, then previously withheld ST, then effective.
 */
namespace DFe.Entity.ImpostoDFe
{
    public class FundoCombatePobreza : Imposto
    {

        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            var fcpCalc = new FundoCombatePobrezaCalculadora(movimentoProduto, classeImpostoOperacao);

            var normal = new FundoCombatePobrezaNormal();
            var st = new FundoCombatePobrezaSt();
            var stRetido = new FundoCombatePobrezaStRetidoAnteriormente();
            var efetivo = new FundoCombatePobrezaEfetivo();

            fcpCalc.calcular(normal);
            fcpCalc.calcular(st);
            fcpCalc.calcular(stRetido);
            // The effective part runs last because it splits the vFCP that the normal part wrote.
            fcpCalc.calcular(efetivo);
        }
    }
}
