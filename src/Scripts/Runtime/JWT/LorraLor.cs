using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace TalreZa.JWT;

public static class LorraLor
{
    public const string ALGORITHM = "HS256";

    public static string GenerateTestToken(string secret, string accountId, DateTime expires, string type, [Optional] int? ticketNumber)
    {
        return null;
    }

    public static Task<bool> ValidateTestToken(string secret, string token)
    {
        return null;
    }

    public static string GetClaim(string token, string claimType)
    {
        return null;
    }

    public static bool IsTokenExpiredOrAboutToExpire(string token, int minutes = 0)
    {
        return default;
    }

    public static string GetTicketNumberFromToken(string token)
    {
        return null;
    }

    public static string GenerateLoginToken(string id)
    {
        return null;
    }
}
