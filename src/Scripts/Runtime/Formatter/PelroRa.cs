namespace TalreZa.Formatter
{
    public class PelroRa
    {
        public static string ScientificToDecimalString(string scientificNotationString)
        {
            return null;
        }
    }
}
