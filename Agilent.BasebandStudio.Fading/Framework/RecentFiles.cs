using System;
using System.Collections.Specialized;
using Microsoft.Win32;
using Agilent.BasebandStudio.Fading;

namespace Agilent.BasebandStudio.Framework
{
    /// <summary>
    /// Provides infrastructure for tracking recently used files in a persistent manner.
    /// Similar in function to the MRU list in the Microsoft Windows shell, but does
    /// not have any UI.
    /// </summary>
    internal sealed class RecentFiles
    {
        static private readonly RegistryKey recentFilesRegistryKey;
        static private readonly StringCollection recentFiles;

        /// <summary>
        /// This limits both what is written to and what is read from the registry. Raising it adds
        /// more File values; lowering it leaves any higher values unread.
        /// </summary>
        public static int MaxCount
        {
            get
            {
                return 9;
            }
        }

        // Private constructor. Static class with all static members.
        private RecentFiles() {}

        // Static constructor
        static RecentFiles()
        {
            // CreateSubKey opens the key, creating it if needed. It stays open for the life of the
            // process.
            recentFilesRegistryKey = UserAppDataRegistry.GetRegistryKey().CreateSubKey("Recent Files");
            recentFiles = new StringCollection();
            RetrieveRecentFilesFromRegistry();
        }

        // Clear the list of recent files and persist to the registry
        public static void Clear()
        {
            recentFiles.Clear();
            PersistRecentFilesToRegistry();
        }

        // Insert the given file name to the top of the list of names in recent files and persist to the registry
        public static void Insert(string fileName)
        {
            // A null name is rejected here because StringCollection accepts null.
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            // Remove all instances of the given file name
            int foundInRecentFiles = recentFiles.IndexOf(fileName);

            // Removing every copy first keeps each name in the list only once. The in-memory list
            // can grow beyond MaxCount, but only the first MaxCount names are saved.
            while (foundInRecentFiles != -1)
            {
                recentFiles.RemoveAt(foundInRecentFiles);
                foundInRecentFiles = recentFiles.IndexOf(fileName);
            }

            // Insert the file name at the beginning of the list
            recentFiles.Insert(0, fileName);

            PersistRecentFilesToRegistry();
        }

        // Remove the given file name from the list of names in recent files and persist to the registry
        public static void Remove(string fileName)
        {
            // Remove all instances of the given file name
            int foundInRecentFiles = recentFiles.IndexOf(fileName);

            // A null name, or one that is not in the list, still rewrites the registry.
            while (foundInRecentFiles != -1)
            {
                recentFiles.RemoveAt(foundInRecentFiles);
                foundInRecentFiles = recentFiles.IndexOf(fileName);
            }

            PersistRecentFilesToRegistry();
        }

        // Copy the current list of recent files to a new collection
        public static StringCollection GetFileNames()
        {
            // A copy is returned, so callers cannot change the stored list.
            StringCollection retVal = new StringCollection();

            foreach (string file in recentFiles)
            {
                retVal.Add(file);
            }

            return retVal;
        }

        // Write the list of recent files to registry
        static private void PersistRecentFilesToRegistry()
        {
            for (int i = 0; i < MaxCount; i++)
            {
                // Registry values File1 - File9 hold the list of file names
                string registryValueName = String.Format("File{0:D}", (i + 1));

                if (recentFiles.Count > i)
                {
                    recentFilesRegistryKey.SetValue(registryValueName, recentFiles[i]);
                }
                else
                {
                    // If there are fewer file names in the list than values
                    // in the registry section, delete the extra registry values.
                    // The "false" parameter means do not throw an exception
                    // if the value does not exist already.
                    recentFilesRegistryKey.DeleteValue(registryValueName, false);
                }
            }

            // Flush writes the changes to disk now instead of waiting for the key to close.
            recentFilesRegistryKey.Flush();
        }

        // Read the list of recent files from the registry
        static private void RetrieveRecentFilesFromRegistry()
        {
            // Clear the list.  We are going to refill it with
            // the contents of the Recent Files registry section.
            recentFiles.Clear();
            
            // Read the values under that section.
            for (int i = 0; i < MaxCount; i++)
            {
                //Note: the value name has a 1-based suffix.
                string valueName = String.Format("File{0:D}", (i + 1));
                
                object value = recentFilesRegistryKey.GetValue(valueName);

                // Values that are missing or not strings are skipped. The slots after them are
                // still read, so a gap in the File values does not cut the list short.
                if (value is string)
                {
                    string filePath = (string)value;

                    // Add the file name to the collection unless it is already
                    // there.
                    if (!recentFiles.Contains(filePath))
                    {
                        recentFiles.Add(filePath);
                    }
                }
            }
        }
    }
}
