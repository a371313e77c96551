using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// Represents a collection of <see cref="Base_HwSystem" /> objects.
    /// </summary>
    public class HwSystemManager
    {
        #region private fields
        private static string catalogFullPath = null;
        private static string catalogBackupFullPath = null;
        private static HwSystemCatalog m_hwSystemCatalog = null;
        private static Capability[] m_capabilities = null;
        private static ArrayList m_hwSystemTypesList = null;
        /// <summary>
        /// This list is created eagerly so AddType can be called before Initialize. Each rebuild of
        /// the type list reads it again.
        /// </summary>
        private static List<Type> moreTypeList = new List<Type>(); 
        #endregion

        #region public static functions
        /// <summary>
        /// Add new types to HwSystemManager.
        /// </summary>
        /// <param name="type"></param>
        public static void AddType(System.Type type)
        {
            // Duplicates are matched by simple Name only. A second type with the same Name in
            // another namespace is silently ignored.
            if (moreTypeList.Any(t => t.Name == type.Name))
                return;

            moreTypeList.Add(type);
        }

        /// <summary>
        /// Creates a catalog of hardware systems that are used by 
        /// <see cref="SystemConfigurationWizard" /> and 
        /// <see cref="SystemConfigurationAddWizard" />
        /// </summary>
        /// <param name="catalogName">The <see cref="HwSystemCatalog" /> name.</param>
        /// <param name="catalogPath">The directory that contains the <see cref="HwSystemCatalog" /> file.</param>
        /// <param name="capabilities">An array of Capabilities that are supported in the current 
        /// product configuration.
        /// <para>// This function should be called ONCE when launching the application.</para>
        /// </param>
        public static void Initialize(string catalogName,
                                        string catalogPath,
                                        Capability[] capabilities)
        {
            // capabilities must not be null, because the foreach below would throw
            // NullReferenceException.
            m_capabilities = capabilities;

            m_hwSystemTypesList = new ArrayList();
            foreach (Capability capability in m_capabilities)
            {
                // ArrayList.Contains compares Type instances, so a type named by several
                // capabilities is added once, at its first position.
                if (!m_hwSystemTypesList.Contains(capability.SystemType))
                {
                    m_hwSystemTypesList.Add(capability.SystemType);
                }
            }


            // Extra types are appended after the capability types. One is skipped if a type with
            // the same Name (ordinal, case-sensitive) is already present.
            foreach (var t in moreTypeList)
            {
                var Exist = m_hwSystemTypesList.Cast<Type>().Any(x => String.Equals(x.Name, t.Name, StringComparison.Ordinal));

                if (!Exist)
                    m_hwSystemTypesList.Add(t);                
            }

            // Names containing "802.15.4g" keep their path as given. For all others, every
            // occurrence of the first vendor string in both directory and name is swapped for the
            // second, so both spellings open one file. Replace is case-sensitive. Example: name
            // "Foo" in directory "D" gives "D\Foo.HwSystemCatalog".
            if(catalogName.Contains("802.15.4g"))
                catalogFullPath = Path.Combine(catalogPath, catalogName + ".HwSystemCatalog");
            else
                catalogFullPath = Path.Combine(catalogPath.Replace("Keysight","Agilent"), catalogName.Replace("Keysight","Agilent") + ".HwSystemCatalog");
            // The suffix goes after the extension, e.g. "D\Foo.HwSystemCatalogBackup", in the same
            // directory.
            catalogBackupFullPath = catalogFullPath + "Backup";

            // ToArray(typeof(Type)) returns a real Type[], so the as-cast does not yield null.
            m_hwSystemCatalog = new HwSystemCatalog(catalogFullPath, m_hwSystemTypesList.ToArray(typeof(Type)) as Type[]);

        }

        /// <summary>
        /// Creates a duplicate of the HW Catalog. Should be called by switch wizard prior to switching configurations.
        /// </summary>
        public static void BackupHwSystemCatalog()
        {
            // If no catalog file exists yet, nothing is copied and any older backup is left as it
            // was. Otherwise the previous backup is overwritten.
            if (File.Exists(catalogFullPath))
            {
                File.Copy(catalogFullPath, catalogBackupFullPath, true);
            }
        }

        /// <summary>
        /// Called in case user cancels catalog deletion.
        /// It deletes and replaces current catalog with previously made backup.
        /// </summary>
        /// <returns>True if deletion/replacement of current catalog was successful.</returns>
        public static bool RestoreHwSystemCatalog()
        {
            bool success = false;

            if (File.Exists(catalogBackupFullPath))
            {
                // This overwrites the live file, then reloads it so the in-memory catalog matches
                // disk. The backup is kept, so a restore can be repeated. It returns false and
                // leaves everything untouched when there is no backup.
                File.Copy(catalogBackupFullPath, catalogFullPath, true);
                m_hwSystemCatalog = new HwSystemCatalog(catalogFullPath, m_hwSystemTypesList.ToArray(typeof(Type)) as Type[]);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Find a <see cref="Base_HwSystem" /> in the catalog.
        /// </summary>
        /// <param name="name">The <see cref="Base_HwSystem" /> name.</param>
        /// <returns>The <see cref="Base_HwSystem" />.</returns>
        public static Base_HwSystem GetSystem(string name)
        {
            // Before Initialize, queries return null, false or an empty array instead of throwing.
            Base_HwSystem hwSystem = null;

            if (m_hwSystemCatalog != null)
            {
                hwSystem = m_hwSystemCatalog.Get(name);
            }

            return hwSystem;
        }

        /// <summary>
        /// Add a <see cref="Base_HwSystem" /> to the catalog.
        /// </summary>
        /// <param name="system">The <see cref="Base_HwSystem" />.</param>
        public static void AddSystem(Base_HwSystem system)
        {
            if (m_hwSystemCatalog != null)
            {
                m_hwSystemCatalog.Add(system);
            }
        }

        /// <summary>
        /// Deletes a <see cref="Base_HwSystem" /> from the catalog.
        /// </summary>
        /// <param name="name">The <see cref="Base_HwSystem" /> name.</param>
        public static void DeleteSystem(string name)
        {
            if (m_hwSystemCatalog != null)
            {
                m_hwSystemCatalog.Delete(name);
            }
        }

        /// <summary>
        /// Tests to see if a particular <see cref="Base_HwSystem" /> exists in the catalog.
        /// </summary>
        /// <param name="name">The <see cref="Base_HwSystem" /> name.</param>
        /// <returns>True if the <see cref="Base_HwSystem" /> exists in the catalog.</returns>
        public static bool SystemExists(string name)
        {
            bool ret = false;

            if (m_hwSystemCatalog != null)
            {
                ret = m_hwSystemCatalog.Exists(name);
            }

            return ret;
        }

        /// <summary>
        /// Tests to see if a <see cref="Base_HwSystem" /> name is valid.
        /// <para>Name should not exist in the catalog
        /// else returns false.
        /// </para>
        /// </summary>
        /// <param name="name">The <see cref="Base_HwSystem" /> name.</param>
        /// <returns>True if the <see cref="Base_HwSystem" /> does not exist in the catalog.</returns>
        public static bool SystemNameValid(string name)
        {
            // Before Initialize there is no catalog, so every name is reported valid.
            bool ret = true;

            if (m_hwSystemCatalog != null)
            {
                ret = m_hwSystemCatalog.NameValid(name);
            }

            return ret;
        }

        /// <summary>
        /// Searches for <see cref="Base_HwSystem" /> of a specific type.
        /// </summary>
        /// <param name="systemType">The type of system to search for.</param>
        /// <returns>An array of <see cref="Base_HwSystem" /> names.</returns>
        public static string[] DiscoverSystems(Type systemType)
        {
            // An empty array, not null, lets callers iterate without a check.
            string[] systems = new string[0];

            if (m_hwSystemCatalog != null)
            {
                systems = m_hwSystemCatalog.Discover(systemType);
            }

            return systems;
        }

        /// <summary>
        /// Searches for all type of <see cref="Base_HwSystem" />.
        /// </summary>
        /// <returns>An array of <see cref="Base_HwSystem" /> names.</returns>
        public static string[] DiscoverSystems()
        {
            string[] systems = new string[0];

            if (m_hwSystemCatalog != null)
            {
                systems = m_hwSystemCatalog.Discover();
            }

            return systems;
        }

        /// <summary>
        /// Runs the <see cref="SystemConfigurationWizard" /> for a particular setup.
        /// </summary>
        /// <param name="selectedFunction">The function selected in the wizard.</param>
        /// <param name="selectedHwSystem">The <see cref="Base_HwSystem" /> selected in the wizard.</param>
        /// <returns>A <see cref="DialogResult" />.</returns>
        public static DialogResult RunSystemConfigurationWizard(out string selectedFunction,
                                                                out Base_HwSystem selectedHwSystem)
        {
            // Calls with no default function and no default system, so the wizard always shows.
            return RunChangeHwConnectionsWizard("", null, out selectedFunction, out selectedHwSystem);
        }

        /// <summary>
        /// Runs the <see cref="SystemConfigurationWizard" /> for a particular setup based on supported capabilities.
        /// </summary>
        /// <param name="defaultFunction">The default function to be selected in the wizard.</param>
        /// <param name="defaultHwSystem">The default <see cref="Base_HwSystem" /> to be selected in the wizard.</param>
        /// <param name="selectedFunction">The function selected in the wizard.</param>
        /// <param name="selectedHwSystem">The <see cref="Base_HwSystem" /> selected in the wizard.</param>
        /// <returns>A <see cref="DialogResult" />.</returns>
        public static DialogResult RunChangeHwConnectionsWizard(string defaultFunction,
                                                                    Base_HwSystem defaultHwSystem,
                                                                    out string selectedFunction,
                                                                    out Base_HwSystem selectedHwSystem)
        {
            selectedFunction = "";
            selectedHwSystem = null;
            DialogResult ret = DialogResult.None;
            // The type list is rebuilt and the catalog re-read from file on every run. This picks
            // up types added by AddType after Initialize and replaces the catalog instance held
            // until now. It requires Initialize to have set catalogFullPath and m_capabilities.
            m_hwSystemTypesList = new ArrayList();
            foreach (Capability capability in m_capabilities)
            {
                if (!m_hwSystemTypesList.Contains(capability.SystemType))
                {
                    m_hwSystemTypesList.Add(capability.SystemType);
                }                
            }

            foreach (var t in moreTypeList)
            {
                var Exist = m_hwSystemTypesList.Cast<Type>().Any(x => String.Equals(x.Name, t.Name, StringComparison.Ordinal));

                if (!Exist)
                    m_hwSystemTypesList.Add(t);
            }

            m_hwSystemCatalog = new HwSystemCatalog(catalogFullPath, m_hwSystemTypesList.ToArray(typeof(Type)) as Type[]);

            if (m_capabilities != null)
            {
                SystemConfigurationWizard wizard = new SystemConfigurationWizard(m_capabilities);
                wizard.DefaultFunction = defaultFunction;
                wizard.DefaultHwSystem = defaultHwSystem;

                // A default system with ExportEnabled skips the dialog. The defaults are returned
                // with OK, even though the wizard object was already built.
                if (defaultHwSystem != null && defaultHwSystem.ExportEnabled)
                {
                    selectedFunction = defaultFunction;
                    selectedHwSystem = defaultHwSystem;
                    return DialogResult.OK;
                }
                
                
                WizardMainForm wizardMainForm = new WizardMainForm(wizard);
                ret = wizardMainForm.ShowDialog();

                // On any result other than OK, the outputs stay "" and null.
                if (ret == DialogResult.OK)
                {
                    selectedFunction = wizard.SelectedFunction;
                    selectedHwSystem = wizard.SelectedHwSystem;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same flow as RunChangeHwConnectionsWizard: rebuild the types, reload the catalog,
        /// optionally short-circuit on ExportEnabled, then show the wizard. The difference is that
        /// it uses MultiStandardSystemConfigurationWizard.
        /// </summary>
        public static DialogResult RunMultiStandardChangeHwConnectionsWizard(string defaultFunction,
                                                                    Base_HwSystem defaultHwSystem,
                                                                    out string selectedFunction,
                                                                    out Base_HwSystem selectedHwSystem)
        {
            selectedFunction = "";
            selectedHwSystem = null;
            DialogResult ret = DialogResult.None;
            m_hwSystemTypesList = new ArrayList();
            foreach (Capability capability in m_capabilities)
            {
                if (!m_hwSystemTypesList.Contains(capability.SystemType))
                {
                    m_hwSystemTypesList.Add(capability.SystemType);
                }
            }

            foreach (var t in moreTypeList)
            {
                var Exist = m_hwSystemTypesList.Cast<Type>().Any(x => String.Equals(x.Name, t.Name, StringComparison.Ordinal));

                if (!Exist)
                    m_hwSystemTypesList.Add(t);
            }

            m_hwSystemCatalog = new HwSystemCatalog(catalogFullPath, m_hwSystemTypesList.ToArray(typeof(Type)) as Type[]);

            if (m_capabilities != null)
            {
                MultiStandardSystemConfigurationWizard wizard = new MultiStandardSystemConfigurationWizard(m_capabilities);
                wizard.DefaultFunction = defaultFunction;
                wizard.DefaultHwSystem = defaultHwSystem;

                // As above, an ExportEnabled default returns OK without showing the dialog.
                if (defaultHwSystem != null && defaultHwSystem.ExportEnabled)
                {
                    selectedFunction = defaultFunction;
                    selectedHwSystem = defaultHwSystem;
                    return DialogResult.OK;
                }


                WizardMainForm wizardMainForm = new WizardMainForm(wizard);
                ret = wizardMainForm.ShowDialog();

                if (ret == DialogResult.OK)
                {
                    selectedFunction = wizard.SelectedFunction;
                    selectedHwSystem = wizard.SelectedHwSystem;
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs the <see cref="SystemConfigurationAddWizard" /> for a particular setup.
        /// </summary>
        /// <returns>A Base_HwSystem object</returns>
        public static Base_HwSystem RunAddWizard()
        {
            Base_HwSystem hwSystem = null;

            // This uses the type list from the last Initialize or wizard run. It is not rebuilt
            // here, and it is null if Initialize was never called.
            SystemConfigurationAddWizard systemConfigurationAddWizard =
                                            new SystemConfigurationAddWizard(m_hwSystemTypesList.ToArray(typeof(Type)) as Type[]);

            WizardMainForm wizardMainForm = new WizardMainForm(systemConfigurationAddWizard);

            DialogResult ret = wizardMainForm.ShowDialog();

            hwSystem = ret == DialogResult.OK ? systemConfigurationAddWizard.NewHwSystem : null;

            return hwSystem;
        }

        /// <summary>
        /// Runs a particular <see cref="Base_HwSystem" />'s add wizard.
        /// </summary>
        /// <param name="systemType">The <see cref="Base_HwSystem" /> type.</param>
        /// <returns>A <see cref="Base_HwSystem" />.</returns>
        public static Base_HwSystem RunAddWizard(System.Type systemType)
        {
            // CreateInstance by FullName needs a public parameterless constructor and returns null
            // if the name is not found in that assembly. The cast throws if the type does not
            // derive from Base_HwSystem.
            Base_HwSystem newSystem = (Base_HwSystem)systemType.Assembly.CreateInstance(systemType.FullName);
            if (newSystem != null)
            {
                Base_AddWizard addWizard = newSystem.AddWizard;

                WizardMainForm wizardMainForm = new WizardMainForm(addWizard);

                DialogResult ret = wizardMainForm.ShowDialog();

                // Cancel or any other non-OK result returns null, discarding the instance created
                // above.
                newSystem = ret == DialogResult.OK ? addWizard.GetNewHwSystem() : null;
            }

            return newSystem;
        } 

        #endregion
    }
}
