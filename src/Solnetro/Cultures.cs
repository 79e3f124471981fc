using System;
using System.Globalization;

namespace Solnetro
{
    /// <summary>
    /// Defines the primary cultures used by this system.
    /// </summary>
    public class Cultures
    {
        /// <summary>
        /// These cultures are fixed and do not depend on the user's settings. With DeDE, "1,5"
        /// parses as 1.5.
        /// </summary>
        public static readonly IFormatProvider DeDE = new CultureInfo("de-DE");
        public static readonly IFormatProvider EnUS = new CultureInfo("en-US");
    }
}
