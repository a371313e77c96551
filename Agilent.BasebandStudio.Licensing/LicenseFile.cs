using System;
using System.Collections;
using System.IO;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// This class is used to manage the local license files, such as
	/// accepting license from a special directory, finding all the
	/// features supproted, and reducing all the license files to one.
	/// </summary>
	internal class LicenseFile
	{
		/// <summary>
		/// Private constructor to avoid instanciating this class.
		/// </summary>
		private LicenseFile()
		{}

		#region Public method
		/// <summary>
		/// Initializes the license directory for Agilent Baseband Studio.
		/// </summary>
		public static void InitDirectory()
		{
			if (!Directory.Exists(DropLicenseDirectory))
				Directory.CreateDirectory(DropLicenseDirectory);
			if (!Directory.Exists(DemoLicenseDirectory))
				Directory.CreateDirectory(DemoLicenseDirectory);
			if (!Directory.Exists(DropHistoryDirectory))
				Directory.CreateDirectory(DropHistoryDirectory);
		}

		/// <summary>
		/// Gets the real path of the licenca file based on the model number and the
		/// serial number of the instrument instance.
		/// </summary>
		/// <param name="model">The model number of the licencing instrument instance.</param>
		/// <param name="serialNumber">The serial number of the licencing instrument instance.</param>
		/// <returns>The directory of the licence file for the instrument instance.</returns>
		public static string GetLicenseFileDirectory(string model, string serialNumber)
		{
			// Device folders are named model-serial. For example, model M and serial S give the
			// folder "M-S".
			return Path.Combine(LicenseDirectoryBase, BasebandID.MakeBasebandID(model, serialNumber));
		}
		/// <summary>
		/// Gets the real path of the licenca file based on the baseband ID.
		/// </summary>
		/// <param name="basebandID">The baseband ID of the licencing instrument instance.</param>
		/// <returns>The directory of the licence file for the baseband instance.</returns>
		public static string GetLicenseFileDirectory(string basebandID)
		{
			// A null ID maps to the licence root folder itself.
			if (basebandID == null)
				basebandID = "";
			return Path.Combine(LicenseDirectoryBase, basebandID);
		}
		/// <summary>
		/// Gets the file name of the merged license file.
		/// </summary>
		/// <param name="basebandID">The baseband ID of the target instrument.</param>
		/// <returns>The name of the file, not including its path.</returns>
		public static string GetMergedLicenseFileName(string basebandID)
		{
			// For example, the ID "M-S" gives "M-S.lic".
			return basebandID + ".lic";
		}
		/// <summary>
		/// Gets the path of merged license file.
		/// </summary>
		/// <param name="basebandID">The baseband ID of the target instrument.</param>
		/// <returns>The path of the file.</returns>
		public static string GetMergedLicenseFilePath(string basebandID)
		{
			return Path.Combine(GetLicenseFileDirectory(basebandID), GetMergedLicenseFileName(basebandID));
		}
		/// <summary>
		/// Creates the merged license file for the specified instrument instance based
		/// on the features supported.
		/// </summary>
		/// <param name="basebandID">The baseband ID of the target instrument.</param>
		/// <param name="featureinfo">An array of the features supported by the instrument.</param>
		public static void CreateMergedLicFile(string basebandID, FeatureInfo[] featureinfo)
		{
			// With a null array, any existing merged file is left untouched.
			if (featureinfo == null)
				return;
			string licPath = GetLicenseFileDirectory(basebandID);
			string mergedFilePath = Path.Combine(licPath, GetMergedLicenseFileName(basebandID));
			string[] pathnames = Directory.GetFiles(licPath, "*.lic");
			// Any existing merged file is overwritten, and only the given feature lines are
			// written.
			TextWriter writer = File.CreateText(mergedFilePath);
			foreach(FeatureInfo feature in featureinfo)
			{
				writer.WriteLine(feature.FeatureLine);
			}
			writer.Close();
		}
		/// <summary>
		/// Checks the LM server for the supported features and recreates the merged
		/// license file using current licensing features.
		/// </summary>
		/// <param name="lm">The license verification tool.</param>
		public static void ProcessDropLicenses(FlexLM lm)
		{
			if (!Directory.Exists(DropLicenseDirectory))
				Directory.CreateDirectory(DropLicenseDirectory);
			// If the library returns null, the drop files stay in place and are not moved to
			// history.
			FeatureInfo[] fti = lm.GetFeatureInfo(DropLicenseDirectory);
			if (fti == null)
				return;
			foreach(FeatureInfo f in fti)
			{
				// Features without an ID get no per-device file, but their drop files are still
				// moved to history below.
				if (f.ID == null)
					continue;
				// For example, feature F, version 1.2, expiry E and ID M-S give "F-1-2-E-M-S.lic".
				// Same-named files are overwritten.
				string licFileName = f.Feature + "-" + f.Version.Replace(".", "-") + "-" 
					+ f.ExpDate + "-" + f.ID + ".lic";
				string licPath = GetLicenseFileDirectory(f.ID);
				if (!Directory.Exists(licPath))
					Directory.CreateDirectory(licPath);
				string licFullPath = Path.Combine(licPath, licFileName);
				TextWriter writer = File.CreateText(licFullPath);
				writer.WriteLine(f.FeatureLine);
				writer.Close();
			}
			// Every drop file is moved to history only after all the per-device copies are
			// written. A history file with the same name is replaced.
			string[] paths = Directory.GetFiles(DropLicenseDirectory, "*.lic");
			if (!Directory.Exists(DropHistoryDirectory))
				Directory.CreateDirectory(DropHistoryDirectory);
			foreach(string path in paths)
			{
				string fileName = Path.GetFileName(path);
				string newPath = Path.Combine(DropHistoryDirectory, fileName);
				if (File.Exists(newPath))
					File.Delete(newPath);
				File.Move(path, Path.Combine(DropHistoryDirectory, fileName));
			}
		}

		#endregion

		#region Private method
		private static void SaveFeatureToFile(string featureItem)
		{
			string feature;
			string version;
			string basebandID;
			Parse(featureItem, out feature, out version, out basebandID);
			string dir = GetLicenseFileDirectory(basebandID);
			// Dots are removed here rather than replaced, so version "1.2" becomes "12". This
			// differs from the naming in ProcessDropLicenses.
			string filename = feature + "-" + version.Replace(".", "") + "-" + basebandID + ".lic";
			Directory.CreateDirectory(dir);
			TextWriter writer = File.CreateText(Path.Combine(dir, filename));
			writer.WriteLine(featureItem);
			writer.Close();
		}

		private static bool Parse(string featureItem, out string feature, out string version, out string basebandID)
		{
			// The text is uppercased so the keyword searches match. Feature and version are
			// returned in uppercase as well.
			featureItem = featureItem.Trim();
			featureItem = featureItem.ToUpper();
			string[] items = featureItem.Split(new char[]{' ', '\\'});
			ArrayList al = new ArrayList();
			foreach(string item in items)
			{
				if (item.Length > 0)
				al.Add(item);
			}
			// This takes the second and fourth non-empty tokens. A line with fewer than four
			// tokens throws.
			feature = al[1] as string;
			version = al[3] as string;
			basebandID = "";
			int startPos = featureItem.IndexOf("BASEBANDID");
			int endPos = featureItem.IndexOf("SIGN");
			if (startPos < 0 || endPos < 0)
				return false;
			// The ID is the text after "BASEBANDID" and one separator character, up to "SIGN",
			// then trimmed. For example, "BASEBANDID=M-S SIGN" gives "M-S".
			basebandID = featureItem.Substring(startPos + "BASEBANDID".Length + 1, endPos - startPos - "BASEBANDID".Length - 1);
			basebandID = basebandID.Trim();
			return true;
		}

		#endregion

		#region Public fields
		/// <summary>
		/// The root directory of the license files.
		/// </summary>
		public static readonly string LicenseDirectoryBase = FlexLM.LicenseDirectoryBase;

		/// <summary>
		/// The root directory of the demo license files.
		/// </summary>
		public static readonly string DemoLicenseDirectory = FlexLM.DemoLicenseDirectory;

		/// <summary>
		/// The directory for the license files to be accepted.
		/// </summary>
		public static readonly string DropLicenseDirectory = FlexLM.DropLicenseDirectory;

		/// <summary>
		/// The directory to hold the license files already accepted.
		/// </summary>
		public static readonly string DropHistoryDirectory = Path.Combine(FlexLM.DropLicenseDirectory, "History");

		#endregion
	}
}
