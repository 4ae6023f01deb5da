/*
 * Keeps a set of fixed role passwords, passes the data-security switches and the data password
 * through to Settings.SystemSettings, and checks typed text against plain passwords or an MD5 hex
 * digest. GetPasswordMD5 and ComparePassword work as a pair: a caller passes the stored digest,
 * such as DataPassword, plus any plain passwords that should also be accepted.
 */
using System;
using System.Text;
using System.Security.Permissions;
using System.Security.Cryptography;

namespace ALVENEX.Core
{
    /// <summary>
    /// 权限管理类
    /// </summary>
    public static class AuthorityManager
    {        
        /// <summary>
        /// Plain-text values; ComparePassword matches them with exact, case-sensitive string
        /// equality when they are passed in its params list.
        /// </summary>
        public static readonly string FacturerAdminPassword = "<FACTURER_ADMIN_PASSWORD>";
        public static readonly string UserAdminPassword = "<USER_ADMIN_PASSWORD>";
        public static readonly string SuperManagePassword = "<SUPER_MANAGE_PASSWORD>";
        public static readonly string EngineerPassword = "<ENGINEER_PASSWORD>";//工程师密码
        public static readonly string BootUpPassword = "<BOOT_UP_PASSWORD>";
                
        public static bool EnabledTaskDataSecurity
        {
            get { return Settings.SystemSettings.EnabledTaskDataSecurity; }
            set { Settings.SystemSettings.EnabledTaskDataSecurity = value; }
        }

        public static bool EnabledSensorDataSecurity
        {
            get { return Settings.SystemSettings.EnabledSensorDataSecurity; }
            set { Settings.SystemSettings.EnabledSensorDataSecurity = value; }
        }

        public static bool EnabledBlockDataSecurity
        {
            get { return Settings.SystemSettings.EnabledBlockDataSecurity; }
            set { Settings.SystemSettings.EnabledBlockDataSecurity = value; }
        }
                        
        public static string DataPassword
        {
            get { return Settings.SystemSettings.DataPassword; }            
        }

        /// <summary>
        /// Returns false instead of throwing if the settings store rejects the value.
        /// ComparePassword treats its second argument as a digest, so a password meant for that
        /// check has to be stored as GetPasswordMD5 output.
        /// </summary>
        public static bool SetAuthorityDataPassword(string userDataPassword)
        {
            try
            {
                Settings.SystemSettings.DataPassword = userDataPassword;
                return true;
            }
            catch
            {
                return false;
            }          
        }

        /// <summary>
        /// ASCII encoding maps every non-ASCII character to '?' before hashing. Removing
        /// BitConverter's dashes leaves 32 uppercase hex digits.
        /// </summary>
        public static string GetPasswordMD5(string password)
        {
            HashAlgorithm hash = new MD5CryptoServiceProvider();
            var bytes = Encoding.ASCII.GetBytes(password);
            hash.TransformFinalBlock(bytes, 0, bytes.Length);
            string result = BitConverter.ToString(hash.Hash).Replace("-", "");

            return result;
        }

        /// <summary>
        /// An exact plain match returns true first. Otherwise the input is hashed and compared
        /// case-sensitively, so a stored digest in lowercase never matches. A null inputText
        /// throws.
        /// </summary>
        public static bool ComparePassword(string inputText, string dataPasswordInMD5, params string[] passwords)
        {
            if(passwords != null && passwords.Length > 0)
            {
                foreach(var pw in passwords)
                {
                    if (inputText.Equals(pw))
                        return true;
                }
            }
            return GetPasswordMD5(inputText).Equals(dataPasswordInMD5);
        }

    }
}
