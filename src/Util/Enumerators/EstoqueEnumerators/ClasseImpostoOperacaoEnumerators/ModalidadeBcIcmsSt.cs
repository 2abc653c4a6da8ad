/*
 * Seven modes numbered implicitly by position, zero for Tabelado through six for ValorOperacao.
 */
namespace DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    enum ModalidadeBcIcmsSt
    {
        Tabelado,
        ListaNegativa,
        ListaPositiva,
        ListaNeutra,
        Mva,
        Pauta,
        ValorOperacao
    }
}
