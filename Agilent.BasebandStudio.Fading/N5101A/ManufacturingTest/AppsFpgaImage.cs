using System;


namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// This class contains constants and utility methods that relate to the loadable image
	/// for the FPGA on the Apps board.
	/// </summary>
	internal class AppsFpgaImage
	{
		/// <summary>
		/// Each returned name is a manifest resource key. AppsFpgaLoader.Load reads it from this
		/// assembly instead of from disk.
		/// </summary>
		internal static string GetDefaultFilename(AppsFpgaImageType imageType)
		{
			switch(imageType)
			{
				case AppsFpgaImageType.Main :
					return "Agilent.BasebandStudio.N5101A.ManufacturingTest.U2Image.bit";
				case AppsFpgaImageType.SramAndDram512MB :
					return "Agilent.BasebandStudio.N5101A.ManufacturingTest.U2ImageForSRAM.bit";
				case AppsFpgaImageType.Dram1GB :
					return "Agilent.BasebandStudio.N5101A.ManufacturingTest.U2ImageForDRAM.bit";
				case AppsFpgaImageType.Reset :
					return "Agilent.BasebandStudio.N5101A.ManufacturingTest.U2ImageForReset.bit";
			}
			return "";
		}

		/// <summary>
		/// A default filename is one that is compiled into this library.
		/// </summary>
		internal static bool IsDefaultFilename(string filename)
		{
			// Any name with this prefix is treated as a resource key, whether or not such a
			// resource exists. A null name throws.
			return filename.StartsWith(@"Agilent.BasebandStudio.N5101A.ManufacturingTest");
		}
	}
}
