/*
 * Static accessors for user options stored as values under an Options subkey of the per-user
 * application registry key. The key is opened once in the static constructor and shared by every
 * read and write. Booleans are stored as the strings "True" and "False" and integers as registry
 * integers, and each write is flushed at once. Reads fall back to defaults when a value is missing
 * or has the wrong type.
 */
using System;
using Microsoft.Win32;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Options are entries stored in the registry under the user's application
	/// data.
	/// </summary>
	internal sealed class Options
	{
		#region Private fields

		private const string DontShowStartupDialogName
			= "DontShowStartupDialog";

		private const string RecentFilesDisplayCountName
			= "RecentFilesDisplayCount";

		private static readonly RegistryKey optionsRegistryKey;
		#endregion

		#region Construction

		static Options()
		{
			RegistryKey key = UserAppDataRegistry.GetRegistryKey();
			// CreateSubKey opens the subkey if it exists and creates it otherwise; the key is then
			// held in the static field.
			optionsRegistryKey = key.CreateSubKey("Options");
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets a value indicating whether not to show the startup dialog
		/// when the application is launched.
		/// </summary>
		internal static bool DontShowStartupDialog
		{
			get { return Options.GetBoolean(Options.DontShowStartupDialogName, false); }
			set
			{
				SetValue(DontShowStartupDialogName, value);
			}
		}

		/// <summary>
		/// Gets or sets the number of recent files to show in the File menu.
		/// </summary>
		internal static int RecentFilesDisplayCount
		{
			get
			{
				// Correct out of bounds values.

				int count = Options.GetInt32(Options.RecentFilesDisplayCountName, 4);
				// A missing or non-integer entry gives 4. Stored values are clamped, so -3 reads
				// as 0 and anything above RecentFiles.MaxCount reads as that maximum.
				count = Math.Max(0, count);
				count = Math.Min(count, RecentFiles.MaxCount);
				return count;
			}
			set
			{
				if (value < 0 || value > RecentFiles.MaxCount)
				{
					string msg = "RecentFilesDisplayCount must be greater than or" +
						" equal to zero and less than or equal to" +
						" RecentFiles.MaxCount.";
					throw new ArgumentOutOfRangeException("value", value, msg);
				}

				SetValue(RecentFilesDisplayCountName, value);
			}
		}
		#endregion

		#region Private methods

		private static bool GetBoolean(string name)
		{
			return Options.GetBoolean(name, false);
		}

		private static bool GetBoolean(string name, bool defaultValue)
		{
			object obj = GetValue(name);
			if (obj is string)
			{
				// The comparison is exact and case-sensitive, so only "True" reads as true; any
				// other string gives false, not the default.
				return bool.TrueString.Equals(obj);
			}
			return defaultValue;
		}

		private static int GetInt32(string name)
		{
			return Options.GetInt32(name, 0);
		}

		private static int GetInt32(string name, int defaultValue)
		{
			int n = defaultValue;
			// Any exception during the read is caught and ignored, which leaves the default in n.
			try
			{
				object obj = GetValue(name);
				if (obj is int)
				{
					n = (int)obj;
				}
			}
			catch {}
			return n;
		}

		private static string GetString(string name)
		{
			return Options.GetString(name, null);
		}

		private static string GetString(string name, string defaultValue)
		{
			object obj = GetValue(name);
			if (obj is string)
			{
				return (string)obj;
			}
			return defaultValue;
		}

		private static object GetValue(string name)
		{
			return optionsRegistryKey.GetValue(name);
		}

		private static object GetValue(string name, object defaultValue)
		{
			return optionsRegistryKey.GetValue(name, defaultValue);
		}

		private static void SetValue(string name, bool value)
		{
			// Stored as text, the form GetBoolean expects.
			optionsRegistryKey.SetValue(name, value.ToString());
			optionsRegistryKey.Flush();
		}

		private static void SetValue(string name, object value)
		{
			// An int passed here is written as a registry integer, the type GetInt32 accepts;
			// Flush commits the change at once.
			optionsRegistryKey.SetValue(name, value);
			optionsRegistryKey.Flush();
		}

		/// <summary>
		/// Private so the class is used only through its static members.
		/// </summary>
		private Options()
		{
		}
		#endregion
	}
}
