using System.Globalization;

namespace TalreZa.Formatter
{
    public class PelroRa
    {
        public static string ScientificToDecimalString(string scientificNotationString)
        {
            return decimal.Parse(scientificNotationString, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
    }
}
