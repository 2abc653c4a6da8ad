namespace DFe.Entity.ImpostoDFe
{
    /// <summary>
    /// One tax of an item. Each tax writes its results straight into the item.
    /// </summary>
    public abstract class Imposto
    {
        public abstract void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem);
    }
}
