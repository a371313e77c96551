//---------------------------------------------------------------------
//
// File: "CommonAppDataRegistry.cs"
//
// Description:
//	  Baseband Studio Registry interface.
//
//---------------------------------------------------------------------

using System;
using System.Reflection;
using Microsoft.Win32;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Manages the Registry value string for this fading studio application.
	/// </summary>
	/// <remarks>
	/// This is an internal class that is used in the Fading Studio
	/// User Interface application only.
	/// </remarks>
	internal sealed class CommonAppDataRegistry
	{
		#region Private Fields

		private static readonly string subKeyName;

		private static readonly RegistryKey subKey;
		#endregion // Private Fields

		#region Life Cycle

		static CommonAppDataRegistry()
		{
			subKeyName = @"Software\Agilent\Baseband Studio for Fading\";
            Version applicationVersion =
               Assembly.GetExecutingAssembly().GetName().Version;
			subKeyName += applicationVersion.ToString(2);	// "2.0";
			// The key is opened once in the static constructor and shared for the life of the
			// process; without write access it is opened read-only, and a missing key reads as empty.
			try {
				subKey = CommonAppDataRegistry.GetRegistryKey();
			}
			catch (UnauthorizedAccessException) {
				subKey = Registry.LocalMachine.OpenSubKey(subKeyName);
			}
			catch (System.Security.SecurityException) {
				subKey = Registry.LocalMachine.OpenSubKey(subKeyName);
			}
		}

		private CommonAppDataRegistry()
		{
		}

		#endregion // Life Cycle

		#region Methods

		/// <summary>
		/// Gets the subkey name specific to fading studio that will contain the
		/// individual values.
		/// </summary>
		public static RegistryKey GetRegistryKey()
		{
			// CreateSubKey opens the key if it exists and creates it otherwise; under LocalMachine
			// this needs write access.
			return Registry.LocalMachine.CreateSubKey(subKeyName);
		}

		/// <summary>
		/// Reads a boolean type registry value under the specified subkey name.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <returns>result</returns>
		public static bool GetBoolean(string name)
		{
			return CommonAppDataRegistry.GetBoolean(name, false);
		}

		/// <summary>
		/// Reads a boolean type registry value under the specified subkey name.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <param name="defaultValue">default value</param>
		/// <returns>result</returns>
		public static bool GetBoolean(string name, bool defaultValue)
		{
			object o = CommonAppDataRegistry.GetValue(name);
			// Booleans are stored as strings; any string other than exactly "True"
			// (case-sensitive) reads as false, and a non-string or missing value gives the
			// default.
			if (o is string) {
				return bool.TrueString.Equals(o);
			}
			return defaultValue;
		}

		/// <summary>
		/// Reads a 32-bit integer under the specified subkey name.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <returns>result</returns>
		public static Int32 GetInt32(string name)
		{
			return CommonAppDataRegistry.GetInt32(name, 0);
		}

		/// <summary>
		/// Reads a 32-bit integer under the specified subkey name.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <param name="defaultValue">default value</param>
		/// <returns>result</returns>
		public static Int32 GetInt32(string name, Int32 defaultValue)
		{
			 Int32 val = defaultValue;
			// A non-numeric or out-of-range string is swallowed and the default is returned.
			try {
				object o = CommonAppDataRegistry.GetValue(name);
				if (o is string) {
					val = Int32.Parse((string) o);
				}
			}
			catch {}
			return val;
		}

		/// <summary>
		/// Reads a string value under the specified subkey name.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <returns>result</returns>
		public static string GetString(string name)
		{
			return CommonAppDataRegistry.GetString(name, null);
		}

		/// <summary>
		/// Reads a string value under the specified subkey name.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <param name="defaultValue">default value</param>
		/// <returns>result</returns>
		public static string GetString(string name, string defaultValue)
		{
			object o = CommonAppDataRegistry.GetValue(name);
			if (o is string) {
				return (string) o;
			}
			return defaultValue;
		}

		/// <summary>
		/// Reads a registry value under the specified subkey.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <returns>result</returns>
		public static object GetValue(string name)
		{
			return CommonAppDataRegistry.subKey == null ? null : CommonAppDataRegistry.subKey.GetValue(name);
		}

		/// <summary>
		/// Reads a registry value under the specified subkey.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <param name="defaultValue">default value</param>
		/// <returns>result</returns>
		public static object GetValue(string name, object defaultValue)
		{
			return CommonAppDataRegistry.subKey == null ? defaultValue : CommonAppDataRegistry.subKey.GetValue(name, defaultValue);
		}

		/// <summary>
		/// Writes a boolean type registry value under the specified subkey name.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <param name="value">value to write</param>
		public static void SetValue(string name, bool value)
		{
			CommonAppDataRegistry.subKey.SetValue(name, value.ToString());
			// Each write is flushed at once so the value is persisted without waiting for the key
			// to close.
			CommonAppDataRegistry.subKey.Flush();
		}

		/// <summary>
		/// Writes a 32-bit integer under the specified subkey name.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <param name="value">value to write</param>
		public static void SetValue(string name, Int32 value)
		{
			// Written as a plain decimal string so that GetInt32 can parse it back.
			CommonAppDataRegistry.subKey.SetValue(name, value.ToString("D"));
			CommonAppDataRegistry.subKey.Flush();
		}

		/// <summary>
		/// Writes a registry value under the specified subkey.
		/// </summary>
		/// <param name="name">Registry value name: allows sub-paths.</param>
		/// <param name="value">value to write</param>
		public static void SetValue(string name, object value)
		{
			CommonAppDataRegistry.subKey.SetValue(name, value);
			CommonAppDataRegistry.subKey.Flush();
		}

		#endregion // Methods
	}
}
