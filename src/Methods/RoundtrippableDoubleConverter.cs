/*
 * Writes doubles with the round-trip "R" format in invariant culture, so that parsing the text
 * gives back the same double.
 */
using System;
using Newtonsoft.Json;

namespace TalreZa.Methods
{
public class RoundtrippableDoubleConverter : JsonConverter<double>
{
    public override void WriteJson(JsonWriter writer, double value, JsonSerializer serializer)
    {
        writer.WriteRawValue(value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
    }

    public override double ReadJson(JsonReader reader, Type objectType, double existingValue,
        bool hasExistingValue, JsonSerializer serializer)
    {
        return Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// With CanRead false, Json.NET uses its default reading for doubles and does not call
    /// ReadJson.
    /// </summary>
    public override bool CanRead => false;
}
}
