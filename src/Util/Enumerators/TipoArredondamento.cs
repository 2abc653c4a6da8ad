using System.ComponentModel;

namespace DFe.Util.Enumerators
{
    /// <summary>
    /// Lists the rounding kinds passed to applyDescontoPerc. IcmsNormal and the own-ICMS part of
    /// IcmsSt use Padrao, and the ST base reduction uses Abnt.
    /// </summary>
    internal enum TipoArredondamento
    {
        [Description("Padrão")] Padrao = 0,
        [Description("Arredondar para cima")] ParaCima = 1,
        [Description("Arredondar para baixo")] ParaBaixoOuTruncar = 2,
        /// <summary>
        /// Abnt is numbered 4, so the values are not contiguous. Code that relies on the numbers
        /// must not assume a sequence.
        /// </summary>
        [Description("Regra ABNT")] Abnt = 4
    }
}
