/*
 * Builds, once per process, the path of a compiled help file in the application's startup folder
 * and exposes it read-only through a static property.
 */
using System.IO;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
    internal sealed class HelpFile
    {
        static private readonly string url;

        static HelpFile()
        {
            url = System.IO.Path.Combine(Application.StartupPath, "N5115B.chm");
        }
    
        /// <summary>
        /// The private constructor means no instances can be created; callers use the static Url
        /// only.
        /// </summary>
        private HelpFile() {}
        
        static public string Url
        {
            get { return url; }
        }
    }
}
