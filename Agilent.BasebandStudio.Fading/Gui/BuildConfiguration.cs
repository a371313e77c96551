/*
 * Reports the build flavour from two compile-time constants, so exactly one of IsDebug, IsProto
 * and IsRelease is true. The static constructor counts the true flags and asserts that the count
 * is one; setting both constants true makes that count 2.
 */
using System.Diagnostics;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class BuildConfiguration
	{
        /// <summary>
        /// IsRelease holds only while both of these are false.
        /// </summary>
        private const bool proto = false;
        private const bool debug = false;

        /// <summary>
        /// Private, so the class is used only through its static properties.
        /// </summary>
        private BuildConfiguration()
        {
        }

        static BuildConfiguration()
        {
            int configCount = 0;

            if (IsDebug)
            {
                ++configCount;
            }

            if (IsProto)
            {
                ++configCount;
            }

            if (IsRelease)
            {
                ++configCount;
            }

            Debug.Assert(configCount == 1, "There should be exactly one file containing a BuildConfiguration class definition.",
            "Find folder which contains the BuildConfiguration.cs file, and add that folder to your build configuration."); 
        }

		public static bool IsProto
        { 
            get { return proto; }
        }

        public static bool IsDebug 
        { 
            get { return debug; }
        }

        public static bool IsRelease 
        {
            get { return (BuildConfiguration.IsDebug == false) && (BuildConfiguration.IsProto == false); }
        }
    }
}
