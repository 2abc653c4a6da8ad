/*
 * Product kinds whose values are character codes, each Description attribute holding the same
 * letter.
 */
using System.ComponentModel;

namespace DFe.Util.Enumerators.EstoqueEnumerators.ProdutoEnumerators
{
    enum TipoProduto
    {
        [Description("T")]
        None = 'T',
        [Description("N")]
        Normal = 'N',
        [Description("G")]
        Grade = 'G',
        /// <summary>
        /// Servico is coded 'R' rather than its initial.
        /// </summary>
        [Description("R")]
        Servico = 'R',
        [Description("V")]
        Variante = 'V'
    }
}
