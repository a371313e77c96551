/*
 * Copies an instrument's license file to the PC, merges the PC licenses for that instrument into
 * one file, and uploads the merged file back, once per instrument ID per process. SyncLicenseInfo
 * runs ActivatePC before ActivateInstrument, so the upload uses the file the merge step just
 * wrote. Each instrument file command is wrapped in unlock and lock writes, and on failure the
 * lock is resent before the exception is rethrown. The visited list is static and shared by all
 * instances.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Summary description for AgtSG_LicenseProvider.
	/// </summary>
	public class AgtSgLicenseProvider : BasebandInstrumentLicenseProvider
	{
		/// <summary>
		/// Creates a new <see cref="AgtSgLicenseProvider"/>.
		/// </summary>
		public AgtSgLicenseProvider()
		{
		}

		/// <summary>
		/// Activates all the license items on the PC and the instrument.
		/// </summary>
		protected override void SyncLicenseInfo()
		{
			string basebandID = CreateBasebandID();
			if (_vistedInstruments.Contains(basebandID))//The SG was already activated. This involves write instrument immidately.
				return;
			ActivatePC();
			ActivateInstrument();
			// The ID is recorded only after both steps succeed, so a failed sync is retried on the
			// next license request.
			_vistedInstruments.Add(basebandID);
		}

		private void ActivatePC()
		{
			try
			{
				_io.WriteLine(_unlock);
				string resp = _io.Query(_SgLicFileExistQueryCmd);
				_io.WriteLine(_lock);
				bool fileExisted = true;
				if (resp == null)
					fileExisted = false;
				else
				{
					resp = resp.ToUpper();
					// The reply is uppercased to match the uppercase file name constant; a null
					// reply or one not naming the file skips the download.
					if (resp.IndexOf(_SgLicFileName) <0)
						fileExisted = false;
				}
				string licDir = LicenseFile.GetLicenseFileDirectory(this.BasebandID);
				if (!Directory.Exists(licDir))
					Directory.CreateDirectory(licDir);
				if (fileExisted)
				{
					_io.WriteLine(_unlock);
					char[] data = null;
					_io.ReadIEEEBlock(_SgLicFileQueryCmd, out data);
					_io.WriteLine(_lock);		
					//copy over data to PC license file
					if (data != null && data.Length >0)
					{
						TextWriter writer = File.CreateText(Path.Combine(licDir, _SgLicFileNameOnPC));
						writer.Write(data);
						writer.Close();

					}
				}
				// Feature info is read before the .lic files are deleted, so the merge can rebuild
				// from memory; if it is null, no merged file is written and ActivateInstrument
				// returns early.
				FeatureInfo[] finfo = LM.GetFeatureInfo(licDir);
				//Delete all the license files in the directory
				string[] paths = Directory.GetFiles(licDir, "*.lic");
				foreach (string lic in paths)
				{
					try
					{
						File.Delete(lic);
					}
					catch{}
				}
				LicenseFile.CreateMergedLicFile(this.BasebandID, finfo);
			}
			catch
			{
				_io.WriteLine(_lock);
				throw;
			}
		}

		private void ActivateInstrument()
		{
			string mergedPathName = LicenseFile.GetMergedLicenseFilePath(this.BasebandID);
			if (!File.Exists(mergedPathName))
				return;
			TextReader reader = File.OpenText(mergedPathName);
			try
			{
				string lics = reader.ReadToEnd();
				reader.Close();
				reader = null;
				// The merged text is sent as ASCII bytes in one block write.
				byte[] bytes = Encoding.ASCII.GetBytes(lics);
				_io.WriteLine(_unlock);
				_io.WriteBlock(_SgLicFileSaveCmd, bytes);
				_io.WriteLine(_lock);
			}
			catch
			{
				if (reader != null)
					reader.Close();
				_io.WriteLine(_lock);
				throw;
			}
		}

		/// <summary>
		/// Creates a baseband ID for the license.
		/// </summary>
		/// <returns>The baseband ID.</returns>
		protected override string CreateBasebandID()
		{
			string sn = _io.Query(_diagSN);
			string model = _io.Query(_idn);
			// The model is the trimmed text between the first and second commas of the *IDN?
			// reply, so "A, B ,C" gives "B"; the reply needs at least two commas or Substring
			// throws.
			int commaPos = model.IndexOf(",");
			int commaPos2 = model.IndexOf(",", commaPos+1);
			model = model.Substring(commaPos + 1, commaPos2 - commaPos -1).Trim();
			return Licensing.BasebandID.MakeBasebandID(model, sn);
		}
		#region private fields
        private static ArrayList _vistedInstruments = new ArrayList();
		private const string _unlock = "DIAG:FILE:UNLOCK MSUS_TRUE";
		private const string _lock = "DIAG:FILE:UNLOCK MSUS_FALSE";
		private const string _SgLicFileName = "AUX_LICENSE.TXT";
		private const string _SgLicFilePath = "/SYS/AUX_LICENSE.TXT\\";
		private const string _SgLicFileSaveCmd = ":MEMory:DATA \"/SYS/AUX_LICENSE.TXT\", ";//4_byte_length<char[4_byte_length]>
		private const string _SgLicFileQueryCmd = "MEM:DATA? \"/SYS/AUX_LICENSE.TXT\"";
		private const string _SgLicFileExistQueryCmd = "MMEM:CAT? \"/SYS/AUX_LICENSE.TXT\"";
		private const string _SgLicFileNameOnPC = "Sg.Lic";
		private const string _diagSN = "Diag:SN?";
		private const string _idn = "*IDN?";
		#endregion

	}
}
