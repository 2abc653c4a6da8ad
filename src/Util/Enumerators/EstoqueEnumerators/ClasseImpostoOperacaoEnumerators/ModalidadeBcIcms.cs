/*
 * Lists the ICMS base modes that IcmsNormal compares, through toInt, against TipoBC.
 */
namespace DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    internal enum ModalidadeBcIcms
    {
        Mva = 0,
        Pauta = 1,
        PrecoTabelado = 2,
        ValorOperacao = 3
    }
}
