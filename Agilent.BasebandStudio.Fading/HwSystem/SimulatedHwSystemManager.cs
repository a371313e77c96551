using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Static holder of the current simulated hardware system, stored as XML in the directory given
	/// to Initialize. Save, Backup and RestoreFromBackup throw InvalidOperationException until
	/// Initialize has run.
	/// </summary>
	internal sealed class SimulatedHwSystemManager
	{
		private static readonly string fileName;
		private static readonly string backupFileName;
		private static bool initialized;
		private static string directoryName;
		private static XmlSerializer xmlSerializer;
		private static Base_HwSystem currentSimulatedHwSystem;

		/// <summary>
		/// The current simulated hardware.
		/// </summary>
		public static Base_HwSystem CurrentSimulatedHwSystem
		{
			get { return currentSimulatedHwSystem; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException("CurrentSimulatedHwSystem");
				currentSimulatedHwSystem = value;
				// Every assignment writes the file at once. Before Initialize, this throws
				// InvalidOperationException, but the new value has already been stored.
				Save();
			}
		}

		/// <summary>
		/// Static constructor.
		/// </summary>
		static SimulatedHwSystemManager()
		{
			// the default file names where the simulated hardware is stored
			fileName = "SimulatedHwSystem.config";
			backupFileName = "SimulatedHwSystem.backup";

			// this manager class starts off uninitialized
			initialized = false;

			// the default simulated hardware is an N5101A
			currentSimulatedHwSystem = new N5101A_SigGen_HwSystem();
		}

		private SimulatedHwSystemManager()
		{
		}

		/// <summary>
		/// Initializes the XML serializer and loads the current simulated hardware system.
		/// </summary>
		public static void Initialize(string directoryName, Type[] types)
		{
			if (directoryName == null)
				throw new ArgumentNullException("directoryName");
			if (types == null)
				throw new ArgumentNullException("types");

			SimulatedHwSystemManager.directoryName = directoryName;
			// The extra types let the serializer handle concrete subclasses of Base_HwSystem. A
			// subclass not listed here cannot be written or read.
			xmlSerializer = new XmlSerializer(typeof(Base_HwSystem), types);
			initialized = true;

			// open the file and deserialize the current simulated hw system
			string path = System.IO.Path.Combine(directoryName, fileName);
			// With no file, or one that fails to load, the system from the static constructor or
			// an earlier assignment stays current.
			if (File.Exists(path))
			{
				try
				{
					DeserializeCurrentSimulatedHardwareSystem(path);
				}
				catch
				{
					// thrown if the deserialization failed
					// do nothing, since this method has no access to the message queue
				}
			}
		}

		/// <summary>
		/// Saves the state of the hardware system to a backup file.
		/// </summary>
		public static void Backup()
		{
			if (!initialized)
			{
				string msg = "The SimulatedHwSystemManager class has not been initialized.";
				throw new InvalidOperationException(msg);
			}

			// save the hardware system first, to make sure that it is up to date
			Save();

			// Copies the file that Save has just written, so the backup matches the in-memory
			// system. Any previous backup is overwritten.
			string path = System.IO.Path.Combine(directoryName, fileName);
			string backPath = System.IO.Path.Combine(directoryName, backupFileName);
			if (File.Exists(path))
			{
				File.Copy(path, backPath, true);
			}
		}

		/// <summary>
		/// Loads the hardware system from the backup file.
		/// </summary>
		public static bool RestoreFromBackup()
		{
			if (!initialized)
			{
				string msg = "The SimulatedHwSystemManager class has not been initialized.";
				throw new InvalidOperationException(msg);
			}

			bool success = false;

			// open the backup file and deserialize the current simulated hw system
			string path = System.IO.Path.Combine(directoryName, backupFileName);
			// If the backup is missing or fails to load, the current system is unchanged and false
			// is returned.
			if (File.Exists(path))
			{
				try
				{
					DeserializeCurrentSimulatedHardwareSystem(path);
					success = true;
				}
				catch
				{
					// thrown if the deserialization failed
					// do nothing, since this method has no access to the message queue
				}
			}

			// always save the simulated hw system, even for a failed restore,
			// to make sure that it is back in a valid state
			Save();

			return success;
		}

		/// <summary>
		/// Saves the current state of the hardware system. 
		/// </summary>
		public static void Save()
		{
			if (!initialized)
			{
				string msg = "The SimulatedHwSystemManager class has not been initialized.";
				throw new InvalidOperationException(msg);
			}

			string path = System.IO.Path.Combine(directoryName, fileName);
			
			// create the directory if it doesn't already exist
			if (!Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
			
			// File.CreateText replaces any existing content of the file.
			SerializeCurrentSimulatedHardwareSystem(path);
		}

		private static void SerializeCurrentSimulatedHardwareSystem(string path)
		{
			using (StreamWriter sw = File.CreateText(path))
			{
				// create the XML writer, using default XML formatting options
				XmlTextWriter xtw = new XmlTextWriter(sw);
				xtw.Formatting = System.Xml.Formatting.Indented;
				xtw.Indentation = 4;
			
				xmlSerializer.Serialize(xtw, currentSimulatedHwSystem);
			}
		}
		
		private static void DeserializeCurrentSimulatedHardwareSystem(string path)
		{
			using (Stream stream = File.OpenRead(path))
			{
				XmlTextReader xtr = new XmlTextReader(stream);
				// DTDs are rejected and no external resources are resolved while reading.
				xtr.DtdProcessing = DtdProcessing.Prohibit;
				xtr.XmlResolver = null;
				object simulatedHwSystem = xmlSerializer.Deserialize(xtr);
				// The current system is replaced only after deserialization succeeds. An exception
				// leaves the previous value in place.
				currentSimulatedHwSystem = (Base_HwSystem)simulatedHwSystem;
			}
		}
	}
}
