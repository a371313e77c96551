// Stand-in for the licence library the Licensing assembly calls (FlexLM, FeatureInfo, FeatureLicensedResult).
// It reads the FEATURE/INCREMENT lines of the *.lic files in a folder for display, and refuses every
// licence check: the vendor signature (SIGN=) of a licence line cannot be verified without the vendor's keys.
using System;
using System.Collections;
using System.IO;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// One feature line of a licence file.
	/// </summary>
	public class FeatureInfo
	{
		public string Feature;
		public string Version;
		public string ExpDate;
		/// <summary>The BASEBANDID the line is locked to, or null.</summary>
		public string ID;
		public string FeatureLine;
		public string VendorInfo;
	}

	/// <summary>
	/// The answer of a licence check.
	/// </summary>
	public class FeatureLicensedResult
	{
		public int Result;
		public int DaysRemain;
	}

	/// <summary>
	/// Licence file reader; every check is refused.
	/// </summary>
	public class FlexLM
	{
		public const int NO_ERROR = 0;
		public const int NO_LICENSE_FILE = 1;
		public const int NO_SUCH_FEATURE = 2;
		public const int SIGNATURE_NOT_VERIFIED = 3;

		public static readonly string LicenseDirectoryBase = @"C:\Program Files\Agilent\Baseband Studio\LicenseFiles";
		public static readonly string DemoLicenseDirectory = Path.Combine(LicenseDirectoryBase, "Demo");
		public static readonly string DropLicenseDirectory = Path.Combine(LicenseDirectoryBase, "Drop");

		public static readonly FlexLM Instance = new FlexLM();

		private FlexLM()
		{
		}

		/// <summary>
		/// Checks a feature for a baseband ID against the licence files in licPath. Never grants it.
		/// </summary>
		public FeatureLicensedResult IsFeatureLicensed(string basebandID, string feature, string version, string licPath)
		{
			FeatureLicensedResult result = new FeatureLicensedResult();
			FeatureInfo[] lines = GetFeatureInfo(licPath, new string[] { feature });
			if (lines == null || Directory.GetFiles(licPath, "*.lic").Length == 0)
				result.Result = NO_LICENSE_FILE;
			else
			{
				result.Result = NO_SUCH_FEATURE;
				foreach (FeatureInfo line in lines)
					if (line.Version == version && line.ID == basebandID)
						result.Result = SIGNATURE_NOT_VERIFIED;
			}
			return result;
		}

		public string GetErrorString(int error)
		{
			switch (error)
			{
				case NO_ERROR: return "No error.";
				case NO_LICENSE_FILE: return "No license file found.";
				case NO_SUCH_FEATURE: return "No such feature exists in the license files.";
				case SIGNATURE_NOT_VERIFIED: return "The license signature cannot be verified.";
				default: return "Unknown license error " + error + ".";
			}
		}

		/// <summary>
		/// Reads every feature line of the *.lic files in a folder; null if the folder does not exist.
		/// </summary>
		public FeatureInfo[] GetFeatureInfo(string dir)
		{
			return GetFeatureInfo(dir, null);
		}

		/// <summary>
		/// Reads the feature lines of the *.lic files in a folder whose feature is one of features (all if null).
		/// </summary>
		public FeatureInfo[] GetFeatureInfo(string dir, string[] features)
		{
			if (dir == null || !Directory.Exists(dir))
				return null;
			ArrayList list = new ArrayList();
			foreach (string file in Directory.GetFiles(dir, "*.lic"))
			{
				string line = "";
				foreach (string part in File.ReadAllLines(file))
				{
					// A line ending in a backslash goes on in the next line.
					line += part.TrimEnd();
					if (line.EndsWith("\\"))
					{
						line = line.Substring(0, line.Length - 1) + " ";
						continue;
					}
					FeatureInfo info = ParseFeatureLine(line.Trim());
					line = "";
					if (info != null && (features == null || Array.IndexOf(features, info.Feature) >= 0))
						list.Add(info);
				}
			}
			return (FeatureInfo[])list.ToArray(typeof(FeatureInfo));
		}

		// FEATURE|INCREMENT feature vendor version expiry count [NAME=value | NAME="value"]...
		private static FeatureInfo ParseFeatureLine(string line)
		{
			ArrayList tokens = new ArrayList();
			int i = 0;
			while (i < line.Length)
			{
				if (line[i] == ' ' || line[i] == '\t') { i++; continue; }
				int start = i;
				bool quoted = false;
				while (i < line.Length && (quoted || (line[i] != ' ' && line[i] != '\t')))
				{
					if (line[i] == '"') quoted = !quoted;
					i++;
				}
				tokens.Add(line.Substring(start, i - start));
			}
			if (tokens.Count < 6)
				return null;
			string keyword = ((string)tokens[0]).ToUpper();
			if (keyword != "FEATURE" && keyword != "INCREMENT")
				return null;
			FeatureInfo info = new FeatureInfo();
			info.Feature = (string)tokens[1];
			info.Version = (string)tokens[3];
			info.ExpDate = (string)tokens[4];
			info.FeatureLine = line;
			for (int t = 6; t < tokens.Count; t++)
			{
				string token = (string)tokens[t];
				int eq = token.IndexOf('=');
				if (eq < 0)
					continue;
				string name = token.Substring(0, eq).ToUpper();
				string value = token.Substring(eq + 1).Trim('"');
				if (name == "BASEBANDID")
					info.ID = value;
				else if (name == "VENDOR_STRING")
					info.VendorInfo = value;
			}
			return info;
		}
	}
}
