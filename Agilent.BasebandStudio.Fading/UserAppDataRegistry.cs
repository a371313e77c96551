/*
 * Reads and writes named values under a per-user, per-version registry key that stays open for the
 * life of the process. Booleans and integers are written as strings and parsed back, a default is
 * returned when a value is missing or unreadable, and each write is flushed at once.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Reflection;


namespace Agilent.BasebandStudio.Fading
{
    internal sealed class UserAppDataRegistry
    {
        private static readonly string subKeyName;
        private static readonly RegistryKey subKey;

        static UserAppDataRegistry()
        {
            subKeyName = @"Software\Agilent\Baseband Studio for Fading\";
            Version v = Assembly.GetExecutingAssembly().GetName().Version;
            subKeyName += v.ToString(2);
            subKey = GetRegistryKey();
        }

        private UserAppDataRegistry()
        {
        }

        /// <summary>
        /// CreateSubKey opens the key, or creates it if absent. Each call returns a new RegistryKey
        /// that the caller owns.
        /// </summary>
        public static RegistryKey GetRegistryKey()
        {
            return Registry.CurrentUser.CreateSubKey(subKeyName);
        }

        public static bool GetBoolean(string name)
        {
            return GetBoolean(name, false);
        }

        public static bool GetBoolean(string name, bool defaultValue)
        {
            object o = GetValue(name);
            if(o is string)
            {
                // The comparison is exact and case-sensitive, so only "True", as written by
                // SetValue(bool), reads as true. "true" reads as false, and a non-string value
                // returns defaultValue.
                return bool.TrueString.Equals(o);
            }
            return defaultValue;
        }

        public static int GetInt32(string name)
        {
            return GetInt32(name, 0);
        }

        public static int GetInt32(string name, int defaultValue)
        {
            int value = defaultValue;
            try
            {
                object o = GetValue(name);
                if(o is string)
                    value = Int32.Parse((string)o);
            }
            catch { }
            return value;
        }

        public static string GetString(string name)
        {
            return GetString(name, null);
        }

        public static string GetString(string name, string defaultValue)
        {
            object o = GetValue(name);
            if(o is string)
                return (string)o;
            return defaultValue;
        }

        public static object GetValue(string name)
        {
            return subKey.GetValue(name);
        }

        public static object GetValue(string name, object defaultValue)
        {
            return subKey.GetValue(name, defaultValue);
        }

        public static void SetValue(string name, bool value)
        {
            subKey.SetValue(name, value.ToString());
            subKey.Flush();
        }

        public static void SetValue(string name, int value)
        {
            subKey.SetValue(name, value.ToString("D")); // make Int32 look like a decimal number
            subKey.Flush();
        }

        public static void SetValue(string name, object value)
        {
            // The registry kind is chosen from the runtime type, so a boxed int is stored as a
            // DWORD that GetInt32 and GetString do not read.
            subKey.SetValue(name, value);
            subKey.Flush();
        }

    }
}
