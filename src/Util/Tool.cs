using System;

namespace DFe.Util
{
    public static class Tool
    {
        /// <summary>
        /// The "no date" value: 1900-01-01.
        /// </summary>
        public static DateTime getDefaultDateTime()
        {
            return new DateTime(1900, 1, 1);
        }
    }
}
