/*
 * Tracks which hardware system the user has selected. It stores the system's name and a simulated
 * flag in the per-user registry store and caches the loaded object after the first read. The
 * static constructor registers six capabilities with HwSystemManager, builds one simulated
 * instance of each, and sets up SimulatedHwSystemManager, both under a per-version local data
 * folder. Callers use it to discover channel resources, fill a SystemConfiguration, save the
 * current system again, and back up and restore the selection together with both managers'
 * catalogs.
 */
using System;
using System.Collections;
using System.IO;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.HwSystem;
using System.Reflection;


namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// This class is intended to manage the Fading FaderControl's hardware system configuration.
    /// </summary>
    internal sealed class SystemConfigurationManager
    {
        private static readonly ArrayList simulatedHwSystems;
        /// <summary>
        /// The six capabilities, wrapped read-only. They are also the source of the type list given
        /// to SimulatedHwSystemManager.
        /// </summary>
        private static readonly ArrayList capabilities;

        private static Base_HwSystem currentUserHwSystem;
        /// <summary>
        /// Guards the lazy load in the getter. Within this class only RestoreBackup clears it, so
        /// that the next read reloads.
        /// </summary>
        private static bool currentUserHwSystemInitialized;
        private static bool disableFlushCurrentUserHwSystem;

        /// <summary>
        /// The selection captured by CreateBackup and written back by RestoreBackup. Before any
        /// backup it is an empty name and false.
        /// </summary>
        private static string backupHwSystemName = "";
        private static bool backupHwSystemIsSimulated;

        internal static Base_HwSystem CurrentUserHwSystem
        {
            get
            {
                // The result is cached even when it is null: a missing stored name, or a system
                // HwSystemManager no longer knows, yields null, and later reads return that null
                // until RestoreBackup clears the flag.
                if(!currentUserHwSystemInitialized)
                {
                    Base_HwSystem hws = null;

                    if(CurrentHwSystemIsSimulated)
                    {
                        // Return the singleton simulated configuration object.
                        hws = SimulatedHwSystemManager.CurrentSimulatedHwSystem;
                    }
                    else
                    {
                        string name = CurrentHwSystemName;
                        if(name != null)
                        {
                            if(HwSystemManager.SystemExists(name))
                            {
                                // Return a new instance of the current hardware system object.
                                hws = HwSystemManager.GetSystem(name);
                            }
                            else
                            {
                                // The current hardware system no longer exists.
                            }
                        }
                    }

                    currentUserHwSystem = hws;
                    currentUserHwSystemInitialized = true;
                }

                return currentUserHwSystem;
            }
            // The setter writes the stored selection but does not set
            // currentUserHwSystemInitialized. If no read has happened yet, the next get reloads
            // from the stored name or simulated flag instead of returning this object.
            set
            {
                currentUserHwSystem = value;

                if(currentUserHwSystem == null)
                {
                    CurrentHwSystemName = "";
                    CurrentHwSystemIsSimulated = false;
                }
                else
                {
                    if(currentUserHwSystem.IsSimulation)
                    {
                        // A simulated system is stored by its flag only. The object itself goes to
                        // SimulatedHwSystemManager, which is where the getter reads it back.
                        CurrentHwSystemName = "";
                        CurrentHwSystemIsSimulated = true;

                        SimulatedHwSystemManager.CurrentSimulatedHwSystem = currentUserHwSystem;
                    }
                    else
                    {
                        CurrentHwSystemName = currentUserHwSystem.Name;
                        CurrentHwSystemIsSimulated = false;

                        // Remove and re-add the changed system to force a flush.
                        HwSystemManager.DeleteSystem(currentUserHwSystem.Name);
                        HwSystemManager.AddSystem(currentUserHwSystem);
                    }
                }
            }
        }

        /// <summary>
        /// Backed by UserAppDataRegistry, so the selection persists per user and per major.minor
        /// version.
        /// </summary>
        private static string CurrentHwSystemName
        {
            get { return UserAppDataRegistry.GetString("CurrentHwSystemName"); }
            set { UserAppDataRegistry.SetValue("CurrentHwSystemName", value); }
        }

        private static bool CurrentHwSystemIsSimulated
        {
            get { return UserAppDataRegistry.GetBoolean("CurrentHwSystemIsSimulated"); }
            set { UserAppDataRegistry.SetValue("CurrentHwSystemIsSimulated", value); }
        }

        /// <summary>
        /// Creates the needed singleton instances upon first access.
        /// </summary>
        static SystemConfigurationManager()
        {
            //
            // Createh the ArrayList of Capability objects.
            //
            ArrayList al;

            //
            // Configure the Agilent.BasebandStudio.HwSystem namespace.
            //
            string p;
            p = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Version v = Assembly.GetExecutingAssembly().GetName().Version;

            p = System.IO.Path.Combine(p, @"Agilent\Baseband Studio\Fading");
            p = System.IO.Path.Combine(p, v.ToString(2));
            string hardwareSystemDataFolder = p;

            //
            // Finally, configure the hardware discovery framework.
            //
            string applicationName = "Agilent.BasebandStudio.Fading";


            // Create the list of hardware system capabilities as defined.
            disableFlushCurrentUserHwSystem = false;

            // The order here sets the order of GetSimulatedHwSystems and of the type array given
            // to SimulatedHwSystemManager.
            al = new ArrayList();
            al.Add(new Capability("ESG/PSG Single Channel", typeof(N5101A_SigGen_HwSystem)));
            al.Add(new Capability("ESG/PSG Single Channel with Digital Input", typeof(DigitalInput_SigGen_HwSystem)));
            al.Add(new Capability("ESG/PSG Single Channel with Digital Output", typeof(DigitalOutput_SigGen_HwSystem)));
            al.Add(new Capability("ESG/PSG Single Channel with Additional Paths/BW", typeof(DualN5101A_SigGen_HwSystem)));
            al.Add(new Capability("ESG/PSG Dual Channel", typeof(DualChannelSigGens_HwSystem)));
            al.Add(new Capability("E5515C Single Channel", typeof(N5101A_E5515C_HwSystem)));

            SystemConfigurationManager.capabilities = ArrayList.ReadOnly(al);


            // Initialize the hardware system framework.
            HwSystemManager.Initialize(
                applicationName,
                hardwareSystemDataFolder,
                (Capability[])SystemConfigurationManager.capabilities.ToArray(typeof(Capability))
                );

            // Create the list of simulated hardware systems as defined.
            simulatedHwSystems = new ArrayList();

            ArrayList systemTypes = new ArrayList();
            foreach(Capability c in SystemConfigurationManager.capabilities)
            {
                Type[] types;
                types = new Type[] { };

                ConstructorInfo ci;
                // Every capability type needs a public parameterless constructor. Otherwise
                // GetConstructor returns null, Invoke throws, and the static constructor fails, so
                // every later use of this class throws TypeInitializationException.
                ci = c.SystemType.GetConstructor(types);

                object[] args;
                args = new object[] { };

                Base_HwSystem hws;
                hws = (Base_HwSystem)ci.Invoke(args);

                simulatedHwSystems.Add(new SimulatedHwSystemInfo(c.Function, hws));
                systemTypes.Add(c.SystemType);
            }
            simulatedHwSystems = ArrayList.ReadOnly(simulatedHwSystems);

            // Initialize the simulated HwSystem framework
            SimulatedHwSystemManager.Initialize(hardwareSystemDataFolder, (Type[])systemTypes.ToArray(typeof(Type)));
        }

        private SystemConfigurationManager()
        {
        }

        /// <summary>
        /// Returns a new array copy on each call, in capability order.
        /// </summary>
        internal static SimulatedHwSystemInfo[] GetSimulatedHwSystems()
        {
            return (SimulatedHwSystemInfo[])simulatedHwSystems.ToArray(typeof(SimulatedHwSystemInfo));
        }

        /// <summary>
        /// A dual-channel system adds one resource per channel and any other system adds one, so
        /// one dual and one single system give three resources. The match is on the exact type,
        /// unlike the is test in LoadSystemConfiguration, so a subclass of the dual system adds
        /// only one resource.
        /// </summary>
        internal static ChannelResource[] GetChannelResources()
        {
            ArrayList al = new ArrayList();

            string[] hwSystems = HwSystemManager.DiscoverSystems();
            foreach(string name in hwSystems)
            {
                Base_HwSystem hws = HwSystemManager.GetSystem(name);

                if(typeof(DualChannelSigGens_HwSystem).Equals(hws.GetType()))
                {
                    DualChannelSigGens_HwSystem hws2 = (DualChannelSigGens_HwSystem)hws;

                    al.Add(ChannelResource.CreateInstance(hws2.Channel1HwSystem));
                    al.Add(ChannelResource.CreateInstance(hws2.Channel2HwSystem));
                }
                else
                {
                    al.Add(ChannelResource.CreateInstance(hws));
                }
            }

            return (ChannelResource[])al.ToArray(typeof(ChannelResource));
        }

        /// <summary>
        /// Looks the system up by name and throws ArgumentException when HwSystemManager returns
        /// null for it.
        /// </summary>
        internal static void LoadSystemConfiguration(SystemConfiguration systemConfiguration, string name)
        {
            if(systemConfiguration == null)
                throw new ArgumentNullException("systemConfiguration");
            if(name == null)
                throw new ArgumentNullException("name");

            Base_HwSystem hws = HwSystemManager.GetSystem(name);
            if(hws == null)
            {
                string msg = string.Format("Hardware system configuration with name '{0}' not found.", name);
                throw new ArgumentException(msg, "name");
            }

            LoadSystemConfiguration(systemConfiguration, hws);
        }

        internal static void LoadCurrentUserSystemConfiguration(SystemConfiguration systemConfiguration)
        {
            if(systemConfiguration == null)
                throw new ArgumentNullException("systemConfiguration");

            if(CurrentUserHwSystem != null)
                LoadSystemConfiguration(systemConfiguration, CurrentUserHwSystem);
        }

        /// <summary>
        /// Clears and refills the collection through its public methods, so every collection rule
        /// applies. A set FaderEnabledLock throws before anything changes, and cleared resources
        /// are disconnected. SystemConfigurationChanged fires once for the clear and once for each
        /// add. If an add is rejected, the collection keeps whatever was added before it.
        /// </summary>
        internal static void LoadSystemConfiguration(SystemConfiguration systemConfiguration, Base_HwSystem hwSystem)
        {
            if(systemConfiguration == null)
                throw new ArgumentNullException("systemConfiguration");
            if(hwSystem == null)
                throw new ArgumentNullException("hwSystem");

            SystemConfiguration.ChannelResourceCollection ch = systemConfiguration.Resources;

            ch.Clear();
            if(hwSystem is DualChannelSigGens_HwSystem)
            {
                DualChannelSigGens_HwSystem hws = (DualChannelSigGens_HwSystem)hwSystem;
                ch.Add(ChannelResource.CreateInstance(hws.Channel1HwSystem));
                ch.Add(ChannelResource.CreateInstance(hws.Channel2HwSystem));
            }
            else
            {
                ch.Add(ChannelResource.CreateInstance(hwSystem));
            }
        }

        internal static void EnableFlushCurrentUserHwSystem()
        {
            disableFlushCurrentUserHwSystem = false;
        }

        internal static void DisableFlushCurrentUserHwSystem()
        {
            disableFlushCurrentUserHwSystem = true;
        }

        /// <summary>
        /// Saves the current system again. A simulated one is set to null and back through the
        /// setter, which clears and then rewrites the stored flag and registers the system again
        /// with SimulatedHwSystemManager. A real one is deleted and added again in HwSystemManager
        /// without touching the stored name.
        /// </summary>
        internal static void FlushCurrentUserHwSystem()
        {
            if(disableFlushCurrentUserHwSystem) return;
            if(CurrentUserHwSystem == null) return;
            if(CurrentUserHwSystem.IsSimulation)
            {
                Base_HwSystem hws = CurrentUserHwSystem;
                CurrentUserHwSystem = null;
                CurrentUserHwSystem = hws;
            }
            else
            {
                HwSystemManager.DeleteSystem(CurrentUserHwSystem.Name);
                HwSystemManager.AddSystem(CurrentUserHwSystem);
            }
        }

        /// <summary>
        /// Reading CurrentUserHwSystem here can trigger its lazy load. The name and simulated flag
        /// are captured before both managers back up their catalogs.
        /// </summary>
        internal static void CreateBackup()
        {
            if(CurrentUserHwSystem != null)
            {
                backupHwSystemName = CurrentUserHwSystem.Name;
                backupHwSystemIsSimulated = CurrentUserHwSystem.IsSimulation;
            }
            else
            {
                backupHwSystemName = "";
                backupHwSystemIsSimulated = false;
            }

            SimulatedHwSystemManager.Backup();
            HwSystemManager.BackupHwSystemCatalog();
        }

        /// <summary>
        /// Restores both catalogs before writing the saved selection back, then clears the
        /// initialized flag so the next read loads from the restored state. Without an earlier
        /// CreateBackup, the selection becomes an empty name and not simulated.
        /// </summary>
        internal static void RestoreBackup()
        {
            SimulatedHwSystemManager.RestoreFromBackup();
            HwSystemManager.RestoreHwSystemCatalog();

            CurrentHwSystemName = backupHwSystemName;
            CurrentHwSystemIsSimulated = backupHwSystemIsSimulated;
            currentUserHwSystemInitialized = false;
        }
    }
}
