/*
 * Holds one movement and one tax class item and passes both to each FCP part it is given. A series
 * of parts therefore all write onto the same movement, in the order of the calls.
 */
namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaCalculadora
    {
        private ClasseImpostoOperacaoDFe ClasseImpostoOperacaoItem { get; set; }

        private MovimentoProdutoDFe MovimentoProduto { get; set; }

        public FundoCombatePobrezaCalculadora(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            ClasseImpostoOperacaoItem = classeImpostoOperacao;
            MovimentoProduto = movimentoProduto;
        }

        public void calcular(FundoCombatePobrezaImposto fundoCombatePobrezaImposto)
        {
            fundoCombatePobrezaImposto.calcularFundoCombatePobreza(MovimentoProduto, ClasseImpostoOperacaoItem);
        }
    }
}
