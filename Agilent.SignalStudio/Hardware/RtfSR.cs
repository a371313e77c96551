/*
 * Lazily creates one shared instance holding a ResourceManager for the RtfResource resources in
 * this assembly, and serves strings and objects from it through static methods. GetLoader builds
 * the instance under a lock the first time any member needs it. Every lookup passes a null
 * culture, which ResourceManager treats as the current UI culture.
 */
using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Agilent.SignalStudio.Hardware
{
    // Methods to load "hardcoded" resources in the fx resources assembly

    internal sealed class RtfSR
    {
        internal RtfSR()
        {
            resources = new System.Resources.ResourceManager("Agilent.SignalStudio.Hardware.RtfResource",
                                                              this.GetType().Assembly);
        }

        public static object GetObject(string name)
        {
            RtfSR sys = GetLoader();
            if (sys == null)
            {
                return null;
            }
            // Returns null when no resource has this name.
            return sys.resources.GetObject(name, Culture);
        }

        public static string GetString(string name)
        {
            RtfSR sys = GetLoader();
            if (sys == null)
            {
                return null;
            }
            return sys.resources.GetString(name, Culture);
        }

        public static string GetString(string name, params object[] args)
        {
            RtfSR sys = GetLoader();
            if (sys == null)
            {
                return null;
            }
            // A missing name leaves res null; when arguments are given, string.Format then throws
            // ArgumentNullException.
            string res = sys.resources.GetString(name, Culture);
            if (args != null && args.Length > 0)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string value = args[i] as string;
                    // String arguments longer than 1024 characters are cut inside the caller's
                    // array itself. A 2000-character string becomes its first 1021 characters plus
                    // "...", 1024 in total.
                    if (value != null && value.Length > 1024)
                    {
                        args[i] = value.Substring(0, 1021) + "...";
                    }
                }
                return string.Format(CultureInfo.CurrentCulture, res, args);
            }
            else
            {
                return res;
            }
        }

        private static CultureInfo Culture
        {
            get { return null; }
        }

        private static object InternalSyncObject
        {
            get
            {
                // CompareExchange installs the new object only if none is stored yet, so threads
                // racing here all end up locking the same object.
                if (s_InternalSyncObject == null)
                {
                    object o = new object();
                    System.Threading.Interlocked.CompareExchange(ref s_InternalSyncObject, o, null);
                }
                return s_InternalSyncObject;
            }
        }

        public static ResourceManager Resources
        {
            get
            {
                return GetLoader().resources;
            }
        }

        private static RtfSR GetLoader()
        {
            // Double-checked locking: the outer test skips the lock once the loader exists. The
            // inner test stops two threads that both saw null from each creating an instance.
            if (loader == null)
            {
                lock (InternalSyncObject)
                {
                    if (loader == null)
                    {
                        loader = new RtfSR();
                    }
                }
            }

            return loader;
        }

        private static object s_InternalSyncObject;

        ResourceManager resources;

        static RtfSR loader;

    }
}
