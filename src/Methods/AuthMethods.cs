/*
 * Wraps the inherited auth store and logger with sign-up, login, account recovery and status
 * lookup. Each method runs its checks and store calls inside a try block. Any exception is logged
 * at Error level, tagged with the method name, and passed to ExceptionHandler.Throw together with
 * the class name. The fallback empty object returned after that call only satisfies the method's
 * return type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TalreZa.Contracts;
using TalreZa.Responses;
using TalreZa.Models;
using System.Security.Cryptography;

namespace TalreZa.Methods
{
    public class AuthMethods : MethodsBase
    {
        public AuthMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// The address is checked for uniqueness before its format, so an already-used address is
        /// reported as an overlap even when it is malformed.
        /// </summary>
        public async Task<IAuth> SignUp(string email, string password)
        {
            try
            {
                var usersWithSameEmail = await this.auth.GetAuthsByEmail(email);

                if (usersWithSameEmail.Length > 0)
                    ExceptionHandler.Throw(this.GetType().Name, Responses.AuthRequestStatus.UserEmailOverlap);

                // The format test is loose: any string containing both an at sign and a dot
                // passes, for example "a.b@c".
                if (!(email.Contains("@") && email.Contains(".")))
                    ExceptionHandler.Throw(this.GetType().Name, Responses.AuthRequestStatus.NotEmailFormat);

                // Together with the next check, only passwords of 8 to 32 characters inclusive are
                // accepted.
                if (password.Length < 8)
                    ExceptionHandler.Throw(this.GetType().Name, Responses.AuthRequestStatus.PasswordNotEnough);

                if (password.Length > 32)
                    ExceptionHandler.Throw(this.GetType().Name, Responses.AuthRequestStatus.PasswordTooMuch);

                // The token stays valid for 60 days from now and is stored as a Windows file time,
                // which counts 100-nanosecond ticks from 1601 UTC.
                DateTime expireAt = DateTime.UtcNow.AddDays(60);

                // A new account starts with no roles or actions, is not locked (lockedUntil 0) and
                // is not deactivated, and only the hashed password is stored.
                MBAuth auth = new MBAuth
                {
                    email = email,
                    password = HashPassword(password),
                    role = new List<MBValue<IRole>>(),
                    tokenValidUntil = expireAt.ToFileTimeUtc(),
                    lockedUntil = 0,
                    lockedMessage = "",
                    deactivated = false,
                    actions = new List<MBValue<IAuthActions>>()
                };

                // The store returns an array, and the first element is taken as the created
                // account.
                var result = (await this.auth.CreateAuth(auth))[0];

                this.log.Log(TalreZa.Logs.LogLevel.Info, $"Created auth {result.email}.",
                    new { Id = result.id, Role = "<no role>", Email = result.email,
                        TokenValidUntil = result.tokenValidUntil }, $"Method.{nameof(AuthMethods)}.{nameof(SignUp)}");

                return result;
            }
            catch (Exception e)
            {
                this.log.Log(TalreZa.Logs.LogLevel.Error, $"Error while signing up {email}: {e.Message}", new { e.Message }, $"Method.{nameof(AuthMethods)}.{nameof(SignUp)}");
                // If the status throws above land here, they are logged and then passed to the
                // handler a second time.
                ExceptionHandler.Throw(this.GetType().Name, e);
                return new Auth();
            }
        }

        public async Task<IAuth> Login(string email, string password)
        {
            try
            {
                var usersWithSameEmail = await auth.GetAuthsByEmail(email);

                if (usersWithSameEmail.Length == 0)
                    ExceptionHandler.Throw(this.GetType().Name, Responses.AuthRequestStatus.NoUserWithEmail);
                
                // Lengths outside 8 to 32 are rejected before any hash comparison is made.
                if (password.Length < 8)
                    ExceptionHandler.Throw(this.GetType().Name, Responses.AuthRequestStatus.PasswordNotEnough);

                if (password.Length > 32)
                    ExceptionHandler.Throw(this.GetType().Name, Responses.AuthRequestStatus.PasswordTooMuch);

                // If several accounts share the address, only the first returned one is checked.
                var user = usersWithSameEmail[0];

                if (!VerifyPassword(password, user.password))
                    ExceptionHandler.Throw(this.GetType().Name, Responses.AuthRequestStatus.NotRightPassword);

                return user;
            }
            catch (Exception e)
            {
                this.log.Log(TalreZa.Logs.LogLevel.Error, $"Error while logging in {email}: {e.Message}", new { e.Message }, $"Method.{nameof(AuthMethods)}.{nameof(Login)}");
                ExceptionHandler.Throw(this.GetType().Name, e);
                return new Auth();
            }
        }

        public async Task<IAuthRecover> RecoverAccount(string email)
        {
            try
            {
                // The store returns an array, and only its first element is returned. An empty
                // array raises an index exception, which is logged below.
                return (await auth.RecoverAuth(email))[0];
            }
            catch (Exception e)
            {
                this.log.Log(TalreZa.Logs.LogLevel.Error, $"Error while recovering account {email}: {e.Message}", new { e.Message }, $"Method.{nameof(AuthMethods)}.{nameof(RecoverAccount)}");
                ExceptionHandler.Throw(this.GetType().Name, e);
                return new AuthRecover();
            }
        }

        public async Task<IAuthStatus> GetAuthStatus()
        {
            try
            {
                // Takes no arguments. Which account's status comes back depends on the store, not
                // on this method.
                return (await auth.GetAuthStatus())[0];
            }
            catch (Exception e)
            {
                this.log.Log(TalreZa.Logs.LogLevel.Error, $"Error while fetching auth status: {e.Message}", new { e.Message }, $"Method.{nameof(AuthMethods)}.{nameof(GetAuthStatus)}");
                ExceptionHandler.Throw(this.GetType().Name, e);
                return new AuthStatus();
            }
        }
    }
}
