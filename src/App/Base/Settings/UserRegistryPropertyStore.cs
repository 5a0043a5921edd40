using Microsoft.Win32;

using System;
using System.Text;

namespace App.Base.Settings
{
    public class UserRegistryPropertyStore
    {
        public T Get<T>(string key, T? Default = default)
        {
            // Values are stored as hex text; the raw text goes through ChangeType, and any
            // conversion failure yields Default.
            return GetValue(Convert.ToString(GetRegistryValue(key, Default)), Default);
        }

        // converts string to object
        private static T GetValue<T>(string? value, T? Default)
        {
            try
            {
                // Throws for types without IConvertible support or unparsable text; the catch
                // turns that into Default.
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch (Exception)
            {
                return Default;
            }
        }

        public void Set<T>(string key, T value)
        {
            SetRegistryValue(key, value);
        }

        #region Registry

        /// <summary>
        /// Opened once per instance under HKCU and kept open with read-write access to the subtree.
        /// </summary>
        private readonly RegistryKey _registryKey = Registry.CurrentUser
            .CreateSubKey(CustomRegistryFolder, RegistryKeyPermissionCheck.ReadWriteSubTree)!;

        private static string CustomRegistryFolder = @"Software\Store";

        private void SetRegistryValue(string RegName, object? RegValue)
        {
            // save object to registry as a ToHexString value
            _registryKey.SetValue(RegName, ToHexString(RegValue));
        }

        // find value in the registry key; if it is missing, the default value is returned
        private object? GetRegistryValue(string RegName, object? DefaultValue)
        {
            // get object from registry as a ToHexString value and convert to its original value
            object? obj = _registryKey.GetValue(RegName, DefaultValue);
            // Reference comparison: only a value read from the registry differs from the passed
            // default, so only stored values are hex-decoded.
            if (obj != DefaultValue)
                obj = FromHexString(obj);
            return obj;
        }

        // convert string to ToHexString
        static string ToHexString(object? str)
        {
            StringBuilder sb = new StringBuilder();
            // Each UTF-16 code unit becomes two bytes, four hex digits; "A" is stored as "4100". Null
            // is stored as the empty string.
            byte[] bytes = Encoding.Unicode.GetBytes(str?.ToString() ?? string.Empty);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        static string FromHexString(object? hexStr)
        {
            string temp = hexStr.ToString();
            // Integer division drops a trailing odd hex digit.
            byte[] bytes = new byte[temp.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(temp.Substring(i * 2, 2), 16);
            }
            return Encoding.Unicode.GetString(bytes);
        }

        #endregion Registry
    }
}
