/*
 * Small helpers for zero ints, empty GUIDs and enums; the enum text helper reads a member's
 * DescriptionAttribute by reflection.
 */
using System;
using System.ComponentModel;

namespace DFe.Util.Extensions
{
    public static class ValueExtensions
    {
        public static bool isNotZero(this int valor)
        {
            return valor != 0;
        }

        public static bool isEmpty(this Guid valor)
        {
            return valor == Guid.Empty;
        }

        public static bool isNotEmpty(this Guid valor)
        {
            return valor != Guid.Empty;
        }

        public static int toInt(this Enum valor)
        {
            return Convert.ToInt32(valor);
        }

        /// <summary>
        /// The member's [Description] text, else its name.
        /// </summary>
        public static string toStringDescription(this Enum valor)
        {
            // GetField finds nothing when ToString yields no single member name, as for an
            // undefined number or combined flags, and the name is returned then.
            var campo = valor.GetType().GetField(valor.ToString());
            var descricao = campo == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(DescriptionAttribute));
            return descricao == null ? valor.ToString() : descricao.Description;
        }
    }
}
