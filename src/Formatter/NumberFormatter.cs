/*
 * Parses a number written in scientific notation as an invariant-culture decimal and writes it
 * back in plain decimal form.
 */
using System.Globalization;

namespace TalreZa.Formatter
{
    public class NumberFormatter
    {
        public static string ScientificToDecimalString(string scientificNotationString)
        {
            return decimal.Parse(scientificNotationString, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
    }
}
