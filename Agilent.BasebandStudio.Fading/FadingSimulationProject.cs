using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading
{
#if false // repeat of the delegate in N5101AFaderConstants.cs, which builds
	public delegate void FaderErrorEventHandler(object sender,	FaderErrorEventArgs e);
#endif

	public sealed class FadingSimulationProject : IFaderErrorListener
	{
        public const string DefaultFileExtension = "fdr";
		const int ErrorQueueMaxCount  = 1000;


		private static readonly BinaryFormatter binaryFormatter;


		#region Class fields
		readonly SystemConfiguration                systemConfiguration;
		readonly Agilent.BasebandStudio.Fading.Hardware.HardwareOrchestrator hardwareOrchestrator;
		#endregion
		#region Fields
		bool                                     applyNeeded    = false;
		FadingSimulation                         simulation     = null;
		string                                   fileName       = null;
		bool                                     simulationFileExists = false;
		bool                                     needsSave      = false;
		int                                      newCount       = 0;
		readonly Queue                           errorQueue     = new Queue(ErrorQueueMaxCount);
		#endregion
		#region Event declarations
		public event System.EventHandler  ApplyNeededChanged;
		public event FaderErrorEventHandler    Error;
		public event System.EventHandler  FaderEnabledChanged;
		public event System.EventHandler  SimulationChanged;
		internal  event System.EventHandler  HardwareUpdateConcluded;
		public event System.EventHandler  SerializationStateChanged;
		public event System.EventHandler  FileNameChanged;
		public event System.EventHandler  NeedsSaveChanged;
		#endregion
        static FadingSimulationProject()
        {
			binaryFormatter                 = new BinaryFormatter();
			binaryFormatter.AssemblyFormat  = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			binaryFormatter.Binder          = new SimulationBinder();
        }


		/// <summary>
		/// Binds only the types a saved simulation holds, this assembly's own and the ArrayList of
		/// its collections, so that a project file cannot create an object of any other type.
		/// </summary>
		private sealed class SimulationBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				System.Reflection.Assembly assembly = typeof(FadingSimulation).Assembly;
				Type type = null;
				if (new System.Reflection.AssemblyName(assemblyName).Name == assembly.GetName().Name)
					type = assembly.GetType(typeName);
				else if (typeName == typeof(ArrayList).FullName)
					type = typeof(ArrayList);

				if (type == null)
					throw new System.Runtime.Serialization.SerializationException("A fading simulation file holds no type " + typeName + ".");
				return type;
			}
		}

        public FadingSimulationProject()
		{
			systemConfiguration   = new SystemConfiguration();

			try { SystemConfigurationManager.LoadCurrentUserSystemConfiguration(systemConfiguration); }
			catch {}

      hardwareOrchestrator  = new Agilent.BasebandStudio.Fading.Hardware.HardwareOrchestrator(this);
      hardwareOrchestrator.FaderEnabledChanged += new EventHandler(HardwareOrchestrator_FaderEnabledChanged);
		}


		public FadingSimulationProject(string path) : this() { Open(path); }


		public bool ApplyNeeded { get { return applyNeeded; } }


		public bool FaderEnabled
		{
			get { return HardwareOrchestrator.FaderEnabled;  }

			set
			{
				if (value) EnableFader();
				else       DisableFader();
			}
		}

		public FadingSimulation Simulation { get { return simulation; }        }
		public string           FileName   { get { return fileName;   }        }
		public bool SimulationFileExists   { get { return simulationFileExists; } }
        public bool NeedsSave{ get { return needsSave; } set { if (value != needsSave) {needsSave = value;RaiseNeedsSaveChanged();} } }


		public SystemConfiguration SystemConfiguration { get { return systemConfiguration;  } }
		public SystemConfiguration.ChannelResourceCollection Resources { get { return systemConfiguration.Resources; } }
		internal Agilent.BasebandStudio.Fading.Hardware.HardwareOrchestrator HardwareOrchestrator { get { return hardwareOrchestrator;  } }


		public void EnableFader()
		{
			try
			{

				HardwareOrchestrator.SetupHardware(true);
				SetApplyNeeded(false);

			}
			catch
			{
				throw;
			}
			finally
			{
				RaiseHardwareUpdateConcluded();
			}
		}


		public void DisableFader()
		{
			try
			{
				HardwareOrchestrator.SetupHardware(false);
				SetApplyNeeded(false);
			}
			catch { throw;       }
			finally {  RaiseHardwareUpdateConcluded();      }
		}


		public void Apply()
		{
			try
			{
				if (!FaderEnabled) throw new InvalidOperationException("The Apply method is not valid unless the fader is enabled.");
				HardwareOrchestrator.SetupHardware(true);
				SetApplyNeeded(false);
			}
			finally { RaiseHardwareUpdateConcluded();  }
		}


		public void SetRuntimeOutputMode(int channelIndex, OutputMode outputMode)
		{
			HardwareOrchestrator.SetRuntimeOutputMode(channelIndex, outputMode);
		}


		public FaderError[] GetErrors()
		{
			object[] items = errorQueue.ToArray();
			errorQueue.Clear();

			FaderError[] errors = new FaderError[items.Length];
			Array.Copy(items, errors, errors.Length);

			return errors;
		}


		public ChannelResource GetResource(Channel channel)
		{
			ChannelResource resource = null;

			if (Simulation != null)
			{
				int index = Simulation.Channels.IndexOf(channel);
				if (index >= 0 && index < Resources.Count)
					resource = Resources[index];
			}

			return resource;
		}


        public void New()
        {
			newCount++;
			FadingSimulation newSimulation = new FadingSimulation();

			for (int i = 0; i < Resources.Count; i++)
			{
				Channel channel = StandardChannels.Default;
				ChannelResource resource = Resources[i];
				if (resource != null && resource.Source is Agilent.BasebandStudio.Fading.Hardware.E5515C)
				{
					channel.EnableFrequencyChannels();
				}
				newSimulation.Channels.Add(channel);
			}

			if (newSimulation.Channels.Count == 0)
				newSimulation.Channels.Add(StandardChannels.Default);

			string newFileName = string.Format("Fader{0}.{1}", newCount, DefaultFileExtension);

			SetSimulation(newSimulation, newFileName);
			simulationFileExists = false;
        }


		public void Open(string path)
		{
			try
			{
				using (FileStream fileStream = File.OpenRead(path))
				{
					SetSimulation((FadingSimulation) binaryFormatter.Deserialize(fileStream), path);

					RecentFiles.Insert(System.IO.Path.GetFullPath(path));
				}
			}
			catch
			{
				RecentFiles.Remove(System.IO.Path.GetFullPath(path));
				throw;
			}
		}


		public void Close()
		{
			SetSimulation(null, null);

			// restore the default u2 system configuration if the fader is not enabled
            if (!this.FaderEnabled)
            {
                this.SystemConfiguration.LoadU2ImageForReset();
            }

            foreach (ChannelResource r in Resources)
            {
                if (r != null)
                {
                    try { r.Source.Disconnect(); }
                    catch { }
                    try { r.Unlock(); }
                    catch { }
                }
            }
		}


		public void Save()
		{
			if (Simulation == null)
			{
				string message = "Simulation is null. Cannot save null fading simulation.";
				throw new InvalidOperationException(message);
			}
			if (!SimulationFileExists)
			{
				string message = "Simulation file does not yet exist. Use SaveAs.";
				throw new InvalidOperationException(message);
			}

			SaveAs(FileName);
		}


		public void SaveAs(string path)
		{
			if (path == null)
			{
				string message = "Cannot save fading simulation to a null path.";
				throw new ArgumentNullException("path", message);
			}
			if (Simulation == null)
			{
				string message = "Simulation is null. Cannot save null fading simulation.";
				throw new InvalidOperationException(message);
			}


			FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
			binaryFormatter.Serialize(fileStream, Simulation);
			fileStream.Close();

			SetSimulation(Simulation, path);
			RecentFiles.Insert(System.IO.Path.GetFullPath(path));
		}


		/// <summary>Uploads the settings from the source corresponding to the specified channel and applies them to the specified channel.</summary>
		/// <param name="channel">The Channel object that receives the settings uploaded from the channel resource.</param>
		void UploadChannelSettings(Channel channel)
		{
			if (Simulation == null || !Simulation.Channels.Contains(channel))
			{
				string message = "The current fading simulation does not contain the specified channel.";
				throw new ArgumentException(message, "channel");
			}

			ChannelResource resource = GetResource(channel);
			if (resource == null) return;

            bool newDualMode = resource.HwSystem.GetType().Equals(typeof(Agilent.BasebandStudio.Fading.HwSystem.DualN5101A_SigGen_HwSystem));
            channel.FaderBandwidthTable.DualN5101AModeEnabled = newDualMode;

			if (!resource.Source.IsConnected && resource.Source.VisaResourceName != null)
				resource.Source.Connect();

			try
			{
				resource.Source.GetIdentification();
				ChannelSettings channelSettings = new ChannelSettings();
				((ISourceOrchestrator) resource.Source).UploadChannelSettings(channelSettings);
				channelSettings.Apply(channel);
			}
			catch (IOException)
			{
				resource.Source.Disconnect();
				throw;
			}
		}


		/// <summary>Uploads the source settings from the channel resource associated with the specified channel, applies the uploaded settings to the channel itself, then returns a ChannelSourceSettings object.</summary>
		/// <param name="channel">The Fader Channel object whose associated channel resource supplies the settings.</param>
		/// <returns>The ChannelSourceSettings object containing the settings gathered from the sources.</returns>
		public ChannelSourceSettings UploadSourceSettings(Channel channel)
		{
			ChannelResource resource = GetResource(channel);
			if (resource == null)
			{
				string message = "No hardware resource defined for the specified channel.";
				throw new InvalidOperationException(message);
			}

			UploadChannelSettings(channel);
			return new ChannelSourceSettings(channel);
		}


		/// <summary>Applies the specified ChannelSourceSettings object to the specified channel.</summary>
		/// <param name="settings">A ChannelSourceSettings containing information about the settings from each sim-cable and path.</param>
		/// <param name="channel">The target fading channel.</param>
		public void ApplySourceSettings(ChannelSourceSettings settings, Channel channel)
		{
			if (settings == null) throw new ArgumentNullException("settings");
			if (channel  == null) throw new ArgumentNullException("channel");

			settings.Apply(channel);
		}


		void SetApplyNeeded(bool value)
		{
			if (value != applyNeeded)
			{
				applyNeeded = value;
				RaiseApplyNeededChanged();
			}
		}


		void SetSimulation(FadingSimulation fadingSimulation, string fileName)
		{
			if (simulation != fadingSimulation)
			{
				if (simulation != null) simulation.Modified -= new EventHandler(Simulation_Modified);
				simulation = fadingSimulation;
				if (simulation != null) simulation.Modified += new EventHandler(Simulation_Modified);

				RaiseSimulationChanged();

				if (FaderEnabled) SetApplyNeeded(true);
			}

			if (this.fileName != fileName)
			{
				this.fileName = fileName;
				RaiseFileNameChanged();
			}

			simulationFileExists = false;
			if (File.Exists(fileName)) simulationFileExists = true;

			NeedsSave = false;
		}

		void RaiseApplyNeededChanged() { if (ApplyNeededChanged != null) ApplyNeededChanged(this, EventArgs.Empty); }


		internal void RaiseError(FaderError faderError)
		{
			if (faderError == null) return;

			if (Error != null) Error(this, new FaderErrorEventArgs(faderError));
			while (errorQueue.Count >= ErrorQueueMaxCount) errorQueue.Dequeue();
			errorQueue.Enqueue(faderError);
		}
		void IFaderErrorListener.ErrorOccurred(FaderError e) { RaiseError(e); }

		void RaiseFaderEnabledChanged() { if (FaderEnabledChanged != null) FaderEnabledChanged(this, EventArgs.Empty); }
		void RaiseSimulationChanged()   { if (SimulationChanged   != null) SimulationChanged(this, EventArgs.Empty);   }
		void RaiseHardwareUpdateConcluded() { if (HardwareUpdateConcluded != null) HardwareUpdateConcluded(this, EventArgs.Empty);   }
		void RaiseFileNameChanged()       { if (FileNameChanged    != null) FileNameChanged(this, EventArgs.Empty);    }
		void RaiseNeedsSaveChanged()      { if (NeedsSaveChanged   != null) NeedsSaveChanged(this, EventArgs.Empty);   }
		void RaiseSerializationStateChanged() { if (SerializationStateChanged != null) SerializationStateChanged(this, EventArgs.Empty); }

		void HardwareOrchestrator_FaderEnabledChanged(object sender, EventArgs e)
		{
			RaiseFaderEnabledChanged();
			if (!FaderEnabled) SetApplyNeeded(false);
		}

		void Simulation_Modified(object sender, EventArgs e)
		{
			NeedsSave = true;
			RaiseSerializationStateChanged();
			if (FaderEnabled) SetApplyNeeded(true);
		}
	}
}
