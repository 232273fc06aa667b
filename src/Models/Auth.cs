/*
 * Holds an account id, email and token, together with the raw JSON kept as originalJson.
 */
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

public class Auth : IAuth, IResultDatum
{
    public string accountId { get; set; }

    public string email { get; set; }

    public string token { get; set; }

    public JToken originalJson { get; set; }
}
