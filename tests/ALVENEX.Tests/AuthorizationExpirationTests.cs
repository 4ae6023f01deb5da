/*
 * Drives an authorization-expiration manager through its reminder, expiry and persistence rules,
 * using a settings file unique to each run. The manager keeps the settings object it is given and
 * stores the dates it receives in that file, so a second manager built on the same path sees them.
 * Dispose removes the file after each test.
 */
using System;
using System.IO;
using ALVENEX.Core;
using ALVENEX.Marketing.Authoriaztion;
using Xunit;

namespace ALVENEX.Tests
{
    public class AuthorizationExpirationTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "auth-" + Guid.NewGuid().ToString("N") + ".Config");

        public void Dispose()
        {
            if (File.Exists(file))
                File.Delete(file);
        }

        [Fact]
        public void PromptIsDueWithinRemindDaysAndNeedsTheCodeOnceExpired()
        {
            AuthorizationExpirationSettingConfig config = new AuthorizationExpirationSettingConfig(file);
            config.Enable = true;
            AuthorizationExpirationManager manager = new AuthorizationExpirationManager(config);
            // Eight days ahead lies outside the reminder window and seven days ahead lies inside
            // it, so the boundary falls between these two calls.
            manager.SetDateByNumber(0, DateTime.Today.AddDays(8));
            Assert.False(manager.isNeedPrompt);

            manager.SetDateByNumber(1, DateTime.Today.AddDays(7));
            Assert.True(manager.isNeedPrompt);
            Assert.False(manager.IsNeedPassword);
            // Authorizing the earliest unauthorized date clears the prompt that the seven-day date
            // raised.
            manager.AuthorizeSameDate(manager.MinUnauthorized);
            Assert.False(manager.isNeedPrompt);

            manager.SetDateByNumber(2, DateTime.Today.AddDays(-1));
            // What was set is read back by the program at its next start.
            AuthorizationExpirationManager restarted = new AuthorizationExpirationManager(new AuthorizationExpirationSettingConfig(file));
            Assert.True(restarted.IsNeedPassword);
            Assert.Equal(DateTime.Today.AddDays(-1), restarted.MinUnauthorized);

            // The prompt's keypad takes what AuthorizationExpirationForm offers it: a made-up code is refused.
            string id = restarted.GetIDCode(true, "SN0001", "ALVENEX");
            string[] passwords = { restarted.GetAuthorizationCode(id), AuthorityManager.BootUpPassword + id };
            Assert.False(AuthorityManager.ComparePassword("12345678", null, passwords));
            Assert.False(AuthorityManager.ComparePassword(id, null, passwords));

            // The first manager still holds this config object, so switching it off silences the
            // prompt even though a date has already passed.
            config.Enable = false;
            Assert.False(manager.isNeedPrompt);
        }
    }
}
