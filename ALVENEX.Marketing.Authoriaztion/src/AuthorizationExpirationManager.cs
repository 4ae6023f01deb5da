using System;
using System.Security.Cryptography;
using System.Text;

namespace ALVENEX.Marketing.Authoriaztion
{
    /// <summary>
    /// The rules of the authorization expiry. Each of the five expiry dates stays in force until it
    /// is authorized. The prompt is due, while the check is enabled, from RemindDays before the
    /// earliest unauthorized date; once that date is reached the prompt needs the authorization
    /// code and can no longer be ignored.
    /// </summary>
    public class AuthorizationExpirationManager
    {
        /// <summary>
        /// Days before an unauthorized date from which the reminder appears at start-up.
        /// </summary>
        public const int RemindDays = 7;

        private static AuthorizationExpirationManager entity = null;
        public static AuthorizationExpirationManager Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new AuthorizationExpirationManager(AuthorizationExpirationSettingConfig.Entity);
                }
                return entity;
            }
        }

        private readonly AuthorizationExpirationSettingConfig config;

        public AuthorizationExpirationManager(AuthorizationExpirationSettingConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// The earliest date that is set and not authorized; DateTime.MinValue when there is none.
        /// </summary>
        public DateTime MinUnauthorized
        {
            get
            {
                DateTime min = DateTime.MinValue;
                for (int i = 0; i < AuthorizationExpirationSettingConfig.DateCount; i++)
                {
                    DateTime date = this.config.GetDate(i);
                    if (!IsInvalidDateTime(date) && !this.config.GetAuthorized(i) && (IsInvalidDateTime(min) || date < min))
                    {
                        min = date;
                    }
                }
                return min;
            }
        }

        /// <summary>
        /// Whole days from today to the earliest unauthorized date (0 or less once it is reached).
        /// </summary>
        public int MinUnauthorizedToPrompt
        {
            get { return (int)(this.MinUnauthorized.Date - DateTime.Today).TotalDays; }
        }

        public bool isNeedPrompt
        {
            get
            {
                return this.config.Enable && !IsInvalidDateTime(this.MinUnauthorized) && this.MinUnauthorizedToPrompt <= RemindDays;
            }
        }

        /// <summary>
        /// True once the earliest unauthorized date is reached: the prompt then asks for the code.
        /// </summary>
        public bool IsNeedPassword
        {
            get { return this.isNeedPrompt && this.MinUnauthorizedToPrompt <= 0; }
        }

        public bool IsInvalidDateTime(DateTime date)
        {
            return date == DateTime.MinValue;
        }

        public DateTime GetDateByNumber(int number)
        {
            return this.config.GetDate(number);
        }

        public DateTime GetOldDateByNumber(int number)
        {
            return this.config.GetOldDate(number);
        }

        public bool GetDateAuthorizedState(int number)
        {
            return this.config.GetAuthorized(number);
        }

        /// <summary>
        /// A new date replaces the current one, which is kept as the old date, and is unauthorized.
        /// </summary>
        public void SetDateByNumber(int number, DateTime date)
        {
            this.config.SetDate(number, date.Date, this.config.GetDate(number), false);
        }

        public void ResetSingleDate(int number)
        {
            this.config.SetDate(number, DateTime.MinValue, DateTime.MinValue, false);
        }

        /// <summary>
        /// Authorizes every unauthorized date that is within the reminder period, expired ones
        /// included.
        /// </summary>
        public void AuthorizeRemindDate()
        {
            DateTime limit = DateTime.Today.AddDays(RemindDays);
            for (int i = 0; i < AuthorizationExpirationSettingConfig.DateCount; i++)
            {
                DateTime date = this.config.GetDate(i);
                if (!IsInvalidDateTime(date) && !this.config.GetAuthorized(i) && date <= limit)
                {
                    this.config.SetDate(i, date, this.config.GetOldDate(i), true);
                }
            }
        }

        /// <summary>
        /// Authorizes every unauthorized date equal to the given one.
        /// </summary>
        public void AuthorizeSameDate(DateTime date)
        {
            for (int i = 0; i < AuthorizationExpirationSettingConfig.DateCount; i++)
            {
                if (!IsInvalidDateTime(date) && !this.config.GetAuthorized(i) && this.config.GetDate(i) == date)
                {
                    this.config.SetDate(i, date, this.config.GetOldDate(i), true);
                }
            }
        }

        /// <summary>
        /// The identification code the prompt shows: eight digits taken from the instrument's
        /// serial number and model, the date due and whether it has expired.
        /// </summary>
        public string GetIDCode(bool isExpire, string serialNumber, string model)
        {
            string text = string.Format("{0}|{1}|{2:yyyyMMdd}|{3}", serialNumber, model, this.MinUnauthorized, isExpire ? 1 : 0);
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                uint value = BitConverter.ToUInt32(hash, 0) % 100000000u;
                return value.ToString("D8");
            }
        }

        /// <summary>
        /// The authorization code for an ID code is issued by the maker; its rule is not part of
        /// these files, so there is no code to compare with and no entry passes the prompt.
        /// </summary>
        public string GetAuthorizationCode(string idCode)
        {
            return null;
        }
    }
}
