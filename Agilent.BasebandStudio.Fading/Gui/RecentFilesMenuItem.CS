using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// A menu item that tracks a file that has been opened recently.
	/// </summary>
	internal class RecentFilesMenuItem : MenuItem
	{
		private static readonly char AltDirectorySeparatorChar = System.IO.Path.AltDirectorySeparatorChar;
		private static readonly char DirectorySeparatorChar = System.IO.Path.DirectorySeparatorChar;

		private readonly string fileName;

		#region Properties
		public string FileName
		{
			get
			{
				return this.fileName;
			}
		}
		#endregion Properties

		#region Methods
		public RecentFilesMenuItem(int fileNumber, string fileName)
		{
			if (fileNumber < 1 || fileNumber > RecentFiles.MaxCount) 
			{
				string message = string.Format("File number must be greater than or equal to one and less than or equal to {0}.", RecentFiles.MaxCount);

				throw new ArgumentOutOfRangeException("fileNumber", fileNumber, message);
			}

			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			this.fileName = fileName;
			this.Text = "&" + fileNumber.ToString("D") + " " + RecentFilesMenuItem.GetAbbreviatedFileName(fileName);
		}
		#endregion Methods

		#region Methods (Static Private)
		private static string GetAbbreviatedFileName(string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			string ellipsis = "…";

			fileName = fileName.Replace(RecentFilesMenuItem.AltDirectorySeparatorChar, RecentFilesMenuItem.DirectorySeparatorChar);

			StringCollection strings = new StringCollection();
			strings.AddRange(fileName.Split(RecentFilesMenuItem.DirectorySeparatorChar));
		
			bool ellipsisWasInserted = false;
			for (int i = 1; i < strings.Count - 1 && RecentFilesMenuItem.GetCharCount(strings) > 40; ) 
			{
				if (ellipsisWasInserted) 
				{
					strings.RemoveAt(i);
				}
				else 
				{
					if (strings[i].Length > 0) 
					{
						strings[i] = ellipsis;
						ellipsisWasInserted = true;
					}

					i++;
				}
			}

			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(RecentFilesMenuItem.GetCharCount(strings));
			foreach (string s in strings) 
			{
				stringBuilder.Append(s);
				stringBuilder.Append(RecentFilesMenuItem.DirectorySeparatorChar);
			}

			stringBuilder.Remove(stringBuilder.Length - 1, 1);

			return stringBuilder.ToString();
		}

		private static int GetCharCount(StringCollection strings)
		{
			int charCount = strings.Count - 1;

			foreach (string s in strings)
			{
				charCount += s.Length;
			}

			return charCount;
		}
		#endregion Methods (Static Private)
	}
}
