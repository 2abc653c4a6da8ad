using DFe.Entity;

namespace DFe.Tests
{
    /// <summary>
    /// An item and a tax class with every operation switch on, as a caller fills them.
    /// </summary>
    internal static class Itens
    {
        internal static MovimentoProdutoDFe novoItem(decimal valorTotal, decimal qtde = 1)
        {
            return new MovimentoProdutoDFe { Valor_Total = valorTotal, Valor_Final = valorTotal, Qtde = qtde };
        }

        internal static ClasseImpostoOperacaoDFe novaClasse(string icmsCst)
        {
            var classe = new ClasseImpostoOperacaoDFe { IcmsCst = icmsCst, TipoBC = 3 };
            classe.Operacao.CalculaICMS = classe.Operacao.CalculaIPI = classe.Operacao.CalculaPIS =
                classe.Operacao.CalculaCOFINS = classe.Operacao.CalculaISS = true;
            return classe;
        }
    }
}
