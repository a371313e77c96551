using System;
using System.IO;
using System.Reflection;


namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// This class encapsulates the support for loading and working with the FPGA image
	/// for the Apps board.
	/// </summary>
	internal class AppsFpgaLoader
	{
		internal AppsFpgaLoader()
		{
		}


		/// <summary>
		/// Load the image for the Apps board FPGA. If the filename passed in is a default value,
		/// the image is read from the resources embedded in this assembly. Otherwise the file
		/// with the name given is simply loaded as if it had a complete absolute path.
		/// </summary>
		internal void Load(N5101ASession session, string appsFpgaImageFilename)
		{
			Stream stream = null;
			// Default names come from embedded resources. Any other name is passed to the session
			// as a file path.
			if (AppsFpgaImage.IsDefaultFilename(appsFpgaImageFilename))
			{
				// For the reset image, a failure whose message is exactly "INIT deasserted" is
				// ignored. Every other exception propagates.
				try
				{
					// use reflection to query the assembly for the resource using the key
					Assembly assembly = Assembly.GetExecutingAssembly();
					stream = assembly.GetManifestResourceStream(appsFpgaImageFilename);

					// use the configuration object to configure the U2B1E100
					session.ConfigureU2(stream, (int)stream.Length);
				}
				catch (Exception e)
				{
					// Deal with the special case of resetting the gasket, since this always throws an error.
					if (appsFpgaImageFilename == AppsFpgaImage.GetDefaultFilename(AppsFpgaImageType.Reset)
						&& e.Message == "INIT deasserted")
					{
						// it's just the reset gasket image, which never works, so ignore the error.
					}
					else
					{
						// rethrow the exception
						throw;
					}
				}
				finally
				{
					// Closes the resource stream on both success and failure.
					stream.Close();
				}
			}
			else
			{
				// use the configuration object to configure the U2B1E100 with filename directly
				session.ConfigureU2(appsFpgaImageFilename);
			}
		}

		
		/// <summary>
		/// Resetting the gasket on the component must be done after the image is loaded.
		/// </summary>
		internal void ResetGasket(N5101ASession session)
		{
			// set the reset bit high and then low to reset the component
			session.AppSignal3ToU2 = true;
			// The bit is driven high and then low, in that order. PerformPrepareAppsFpga calls
			// this only after Load has returned.
			session.AppSignal3ToU2 = false;
		}
	}
}
