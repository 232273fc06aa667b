/*
 * Builds, checks and reads JWTs that carry an account id, a type and, optionally, a ticket number.
 * Test tokens are signed with HS256 using a caller-supplied secret. Reading a claim or the expiry
 * only parses the token and does not verify its signature, so these reads also work on the
 * unsigned login token.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;

namespace TalreZa.JWT;

public static class JwtHelper
{
    public const string ALGORITHM = "HS256";

    // The claims the tokens carry.
    private const string ACCOUNT_ID = "accountId", TYPE = "type", TICKET_NUMBER = "ticketNumber";

    private static readonly JwtSecurityTokenHandler handler = new JwtSecurityTokenHandler();

    /// <summary>
    /// Generation and validation must be given the same secret, because its UTF-8 bytes are the
    /// HMAC key.
    /// </summary>
    private static SymmetricSecurityKey Key(string secret) => new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secret));

    private static List<Claim> Claims(string accountId, string type) => new List<Claim> { new Claim(ACCOUNT_ID, accountId), new Claim(TYPE, type) };

    public static string GenerateTestToken(string secret, string accountId, DateTime expires, string type, [Optional] int? ticketNumber)
    {
        var claims = Claims(accountId, type);
        // The ticket-number claim is added only when a number is given, and
        // GetTicketNumberFromToken reads it back as a string. A token without this claim returns
        // null.
        if (ticketNumber != null) claims.Add(new Claim(TICKET_NUMBER, ticketNumber.ToString(), ClaimValueTypes.Integer));
        return handler.WriteToken(new JwtSecurityToken(claims: claims, expires: expires, signingCredentials: new SigningCredentials(Key(secret), ALGORITHM)));
    }

    public static Task<bool> ValidateTestToken(string secret, string token)
    {
        // Issuer and audience are not checked because generated tokens set neither of them. The
        // signature and lifetime are still checked under the default settings.
        var parameters = new TokenValidationParameters { IssuerSigningKey = Key(secret), ValidateIssuer = false, ValidateAudience = false };
        return handler.ValidateTokenAsync(token, parameters).ContinueWith(result => result.Result.IsValid);
    }

    public static string GetClaim(string token, string claimType)
    {
        return handler.ReadJwtToken(token).Claims.FirstOrDefault(claim => claim.Type == claimType)?.Value;
    }

    public static bool IsTokenExpiredOrAboutToExpire(string token, int minutes = 0)
    {
        // Returns true when the expiry falls within the given number of minutes from now. For
        // example, with minutes 5 and expiry in 3 minutes, the result is true. A token without exp
        // has a ValidTo of DateTime.MinValue, so it always counts as expired.
        return handler.ReadJwtToken(token).ValidTo <= DateTime.UtcNow.AddMinutes(minutes);
    }

    public static string GetTicketNumberFromToken(string token)
    {
        return GetClaim(token, TICKET_NUMBER);
    }

    public static string GenerateLoginToken(string id)
    {
        // No secret is known here: the login token is unsigned and carries the id.
        return handler.WriteToken(new JwtSecurityToken(claims: Claims(id, "login")));
    }
}
