/*
 * Manages one hardware system catalog and the wizards that choose or create systems, all through
 * static state. Initialize must run first: it stores the capabilities, derives a distinct list of
 * system types, builds the catalog file path and opens the catalog. Until a catalog exists,
 * lookups return defaults (null, false, true or an empty array), and the configuration wizard
 * returns DialogResult.None. Backup and restore copy the catalog file to and from a sibling file,
 * and restore reopens the catalog from the copied file. The wizard methods show modal forms and
 * hand back a selection only when the user confirms with OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	public class HwSystemManager
	{
		private static string catalogFullPath = null;
		private static string catalogBackupFullPath = null;
		private static HwSystemCatalog m_hwSystemCatalog = null;
		private static Capability[] m_capabilities = null;
		private static ArrayList m_hwSystemTypesList = null;

		public static void Initialize(string catalogName,
										string catalogPath,
										Capability[] capabilities)
		{
			m_capabilities = capabilities;

			//Create the types list
			m_hwSystemTypesList = new ArrayList();
			foreach(Capability capability in m_capabilities)
			{
				// The Contains check keeps each system type once, so three capabilities spread
				// over two system types give two entries.
				if(!m_hwSystemTypesList.Contains(capability.SystemType))
				{
					m_hwSystemTypesList.Add(capability.SystemType);
				}
			}
			
			// For example, name "Lab" and path "C:\Cfg" give "C:\Cfg\Lab.HwSystemCatalog", and the
			// backup path becomes "C:\Cfg\Lab.HwSystemCatalogBackup".
			catalogFullPath = System.IO.Path.Combine(catalogPath,(catalogName + ".HwSystemCatalog"));
			catalogBackupFullPath = catalogFullPath + "Backup";
			m_hwSystemCatalog = new HwSystemCatalog(catalogFullPath, m_hwSystemTypesList.ToArray(typeof(Type)) as Type[]);
		}

		public static void BackupHwSystemCatalog()
		{
			if(System.IO.File.Exists(catalogFullPath))
			{
				// Overwriting replaces any older backup. If the catalog file is absent, no backup
				// is made and any existing backup is kept.
				System.IO.File.Copy(catalogFullPath, catalogBackupFullPath, true);
			}
		}

		public static bool RestoreHwSystemCatalog()
		{
			bool fileExists = false;
			if(System.IO.File.Exists(catalogBackupFullPath))
			{
				fileExists = true;
				//backup file exists - copy and open the new data
				System.IO.File.Copy(catalogBackupFullPath, catalogFullPath, true);
				// Reopening loads the restored file into a new catalog object. Without a backup,
				// the method returns false and the current catalog stays in place.
				m_hwSystemCatalog = new HwSystemCatalog(catalogFullPath, m_hwSystemTypesList.ToArray(typeof(Type)) as Type[]);				
			}
			return fileExists;
			
		}


		public static Base_HwSystem GetSystem(string name)
		{
			Base_HwSystem system = null;
			if(m_hwSystemCatalog != null)
			{
				system = m_hwSystemCatalog.Get(name);
			}

			return system;
		}

		public static void AddSystem(Base_HwSystem system)
		{
			if(m_hwSystemCatalog != null)
			{
				m_hwSystemCatalog.Add(system);
			}
		}

		public static void DeleteSystem(string name)
		{
			if(m_hwSystemCatalog != null)
			{
				m_hwSystemCatalog.Delete(name);
			}
		}

		public static bool SystemExists(string name)
		{
			bool exists = false;
			if(m_hwSystemCatalog != null)
			{
				exists = m_hwSystemCatalog.Exists(name);
			}

			return exists;
		}

		public static bool SystemNameValid(string name)
		{
			bool valid = true;
			if(m_hwSystemCatalog != null)
			{
				//Assume everything is ok when there is nothing 
				//to check the name against 
				valid = m_hwSystemCatalog.NameValid(name);
			}

			return valid;
		}
		public static string[] DiscoverSystems(Type systemType)
		{
			string[] discoveredSystems = new string[]{};
			if(m_hwSystemCatalog != null)
			{
				discoveredSystems = m_hwSystemCatalog.Discover(systemType);
			}
			return discoveredSystems;
		}


		public static string[] DiscoverSystems()
		{
			string[] discoveredSystems = new string[]{};
			if(m_hwSystemCatalog != null)
			{
				discoveredSystems = m_hwSystemCatalog.Discover();
			}
			return discoveredSystems;
		}

		#region Configuration Wizard
		public static DialogResult RunSystemConfigurationWizard(out string selectedFunction, 
																out Base_HwSystem selectedHwSystem)
		{
			// An empty function and a null system start the wizard with nothing preselected.
			return RunChangeHwConnectionsWizard("", null, out selectedFunction, out selectedHwSystem);
		}

		public static DialogResult RunChangeHwConnectionsWizard(string defaultFunction, 
																Base_HwSystem defaultHwSystem,
																out string selectedFunction, 
																out Base_HwSystem selectedHwSystem)
		{
			selectedFunction = "";
			selectedHwSystem = null;
			DialogResult dlgResult = DialogResult.None;
			if(m_capabilities != null)
			{
				SystemConfigurationWizard configWizard =  new SystemConfigurationWizard(m_capabilities);
				configWizard.DefaultFunction = defaultFunction;
				configWizard.DefaultHwSystem = defaultHwSystem;
				WizardMainForm wizardForm = new WizardMainForm(configWizard);
				dlgResult = wizardForm.ShowDialog();
				// On any result other than OK, the out values stay "" and null.
				if(dlgResult == DialogResult.OK)
				{
					selectedFunction = configWizard.SelectedFunction;
					selectedHwSystem = configWizard.SelectedHwSystem;
				}
			}

            return dlgResult;
		}

		#endregion

		#region Add Hardware Wizard
		public static Base_HwSystem RunAddWizard()
		{
			Base_HwSystem hwSystem = null;
			
			// The add wizard offers every distinct system type collected by Initialize.
			SystemConfigurationAddWizard configAddWizard =  new SystemConfigurationAddWizard(m_hwSystemTypesList.ToArray(typeof(Type)) as Type[]);
			WizardMainForm wizardForm = new WizardMainForm(configAddWizard);
			DialogResult dlgResult = wizardForm.ShowDialog();
			hwSystem = (dlgResult == DialogResult.OK)  ? configAddWizard.NewHwSystem : null;
			return hwSystem;
		}
		
		public static Base_HwSystem RunAddWizard(Type systemType)
		{
			Base_HwSystem system;
			// The instance is created through the type's own assembly only to reach its AddWizard.
			// The system handed back comes from GetNewHwSystem, not from this instance.
			system = (Base_HwSystem)systemType.Assembly.CreateInstance(systemType.FullName);
			Base_HwSystem hwSystem = null;
			if(system != null)
			{
				Base_AddWizard addWizard = system.AddWizard;
				WizardMainForm wizardForm = new WizardMainForm(addWizard);
				DialogResult dlgResult = wizardForm.ShowDialog();
				hwSystem = (dlgResult == DialogResult.OK)  ? addWizard.GetNewHwSystem() : null;
			}
			return hwSystem;
		}
			
		#endregion	

	}
}
