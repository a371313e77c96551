/*
 * Lazily creates one shared loader that wraps a ResourceManager over this assembly's
 * Agilent.SignalStudio.Hardware.Resource resources. It exposes static lookups for plain strings,
 * formatted strings and objects through that loader. Each lookup first calls GetLoader, which
 * builds the loader once while locking a sync object that is itself created lazily.
 */
using System.Threading;
using System.Globalization;
using System.Resources;

namespace Agilent.SignalStudio.Hardware
{
    /// <summary>
    /// Allows only one instance of an object to exist 
    /// </summary>
    internal sealed class SR
    {
        private static SR loader;
        private ResourceManager resources;

        private static object s_InternalSyncObject;
        private static object InternalSyncObject
        {
            get
            {
                if (s_InternalSyncObject == null)
                {
                    object obj = new object();
                    // CompareExchange stores the new object only if none is set yet. This way,
                    // racing threads all end up locking the same instance.
                    Interlocked.CompareExchange(ref s_InternalSyncObject, obj, null);
                }
                return s_InternalSyncObject;
            }
        }

        internal SR()
        {
            this.resources = new ResourceManager("Agilent.SignalStudio.Hardware.Resource", 
                this.GetType().Assembly);
        }

        private static SR GetLoader()
        {
            if (loader == null)
            {
                lock (InternalSyncObject)
                {
                    // The loader is checked again inside the lock because another thread may have
                    // created it while this one waited. Without this check, two loaders could be
                    // built.
                    if (loader == null)
                    {
                        loader = new SR();
                    }
                }
            }
            return loader;
        }
        
        // resource string specified by the name. GetString always returns a string for names named in the resource file.
        public static string GetString(string name)
        {
            SR sys = GetLoader();
            if (sys == null)
            {
                return null;
            }
            return sys.resources.GetString(name, Culture);
        }


        // resource for the name specified by the arg replaces {0},{1}...  placeholders. 
        public static string GetString(string name, params object[] args)
        {
            SR sys = GetLoader();
            if (sys == null)
                return null;

            string resourceStr = sys.resources.GetString(name, Culture);

            if ((args != null) && (args.Length > 0)){
                for (int i = 0; i < args.Length; i++) {
                    string argStr = args[i] as string;
                    // String arguments longer than 1024 characters are cut to their first 1021
                    // characters plus three dots, giving 1024 in total. The change is written back
                    // into the caller's args array itself.
                    if (argStr != null && argStr.Length > 1024) {
                        args[i] = argStr.Substring(0, 1021) + "...";
                    }
                }
                return string.Format(CultureInfo.CurrentCulture, resourceStr, args);
            }
            else {
                // With no arguments, the resource text is returned without formatting, so any
                // braces in it stay as written.
                return resourceStr;
            }

        }

        // resource for the name specified by the arg doesn't replace {0},{1}...  placeholders. 
        public static object GetObject(string name)
        {
            SR sys = GetLoader();
            if (sys == null)
            {
                return null;
            }
            return sys.resources.GetObject(name, Culture);
        }
        public static ResourceManager Resources
        {
            get
            {
                return GetLoader().resources;
            }
        }
        private static CultureInfo Culture
        {
            get
            {
                // A null culture makes the ResourceManager look up resources for the current UI
                // culture.
                return null;
            }
        }
    }
}
