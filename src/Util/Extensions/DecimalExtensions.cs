using System;
using DFe.Util.Enumerators;

namespace DFe.Util.Extensions
{
    public static class DecimalExtensions
    {
        public static bool isZero(this decimal valor)
        {
            return valor == decimal.Zero;
        }

        public static bool isNotZero(this decimal valor)
        {
            return valor != decimal.Zero;
        }

        public static bool isGreaterThanZero(this decimal valor)
        {
            return valor > decimal.Zero;
        }

        public static bool isLessThanEqualToZero(this decimal valor)
        {
            return valor <= decimal.Zero;
        }

        public static decimal toPercent(this decimal valor)
        {
            return valor / 100;
        }

        /// <summary>
        /// The value where positive, else zero.
        /// </summary>
        public static decimal toPositiveValue(this decimal valor)
        {
            return valor > decimal.Zero ? valor : decimal.Zero;
        }

        /// <summary>
        /// Padrao rounds half away from zero, ParaCima up, ParaBaixoOuTruncar truncates. Abnt is
        /// the NBR 5891 rule, which for an exact decimal is half to even: 0.125 gives 0.12, 0.135
        /// gives 0.14, 0.1251 gives 0.13.
        /// </summary>
        internal static decimal getRound(this decimal valor, int casas = 2, TipoArredondamento tipo = TipoArredondamento.Padrao)
        {
            var fator = (decimal)Math.Pow(10, casas);
            switch (tipo)
            {
                case TipoArredondamento.ParaCima:
                    return Math.Ceiling(valor * fator) / fator;
                case TipoArredondamento.ParaBaixoOuTruncar:
                    return Math.Truncate(valor * fator) / fator;
                case TipoArredondamento.Abnt:
                    return Math.Round(valor, casas, MidpointRounding.ToEven);
                default:
                    return Math.Round(valor, casas, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// The given percentage of the value, rounded.
        /// </summary>
        internal static decimal calcSomaPercValor(this decimal valor, decimal perc, int casas = 2, TipoArredondamento tipo = TipoArredondamento.Padrao)
        {
            return (valor * perc.toPercent()).getRound(casas, tipo);
        }

        /// <summary>
        /// The value plus the given percentage of it, rounded: 100 with 2% gives 102.00.
        /// </summary>
        internal static decimal calcSomaPercFinal(this decimal valor, decimal perc, int casas = 2, TipoArredondamento tipo = TipoArredondamento.Padrao)
        {
            return (valor + valor * perc.toPercent()).getRound(casas, tipo);
        }

        /// <summary>
        /// The value less the given percentage of it, rounded: 200 with 10% gives 180.
        /// </summary>
        internal static decimal applyDescontoPerc(this decimal valor, decimal perc, int casas, TipoArredondamento tipo)
        {
            return (valor - valor * perc.toPercent()).getRound(casas, tipo);
        }
    }
}
