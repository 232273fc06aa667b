/*
 * Holds a status string together with the raw JToken kept as originalJson.
 */
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

public class AuthRecover : IAuthRecover, IResultDatum
{
    public string status { get; set; }

    public JToken originalJson { get; set; }
}
