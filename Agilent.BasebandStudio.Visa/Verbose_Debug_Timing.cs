/*
 * Appends text lines to a log named Verbose_debug_timing.txt in the current working directory. The
 * constructor creates the file if it is missing, then opens it for appending with
 * FileShare.ReadWrite so others can open it too. debug_print flushes after each line, so lines
 * reach the file at once. After Purge closes the writer, debug_print silently does nothing.
 */
using System;
using System.IO;

namespace Agilent.BasebandStudio.Visa
{
    public class Verbose_Debug_Timing
    {
        private StreamWriter m_file;
        private string m_name;

        public Verbose_Debug_Timing()
        {
            m_name = "Verbose_debug_timing.txt";
            if (!File.Exists(m_name))
            {
                File.Create(m_name).Close();
            }

            // m_file is still null at this point, so this call does nothing. The file's existing
            // contents are kept, because it is opened for appending.
            Purge();

            initialize();
        }

        private void initialize()
        {            
            FileStream  outfs;
            outfs = new FileStream(m_name, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            m_file = new StreamWriter(outfs);
            if (m_file == null)
                throw new ApplicationException("DEBUG: Failed to open a verbose log file.");
        }

        public void debug_print(string s)
        {
            if (m_file != null)
            {
                m_file.WriteLine(s);
                m_file.Flush();
            }
        }

        public void Purge()
        {
            if (m_file != null)
            {
                m_file.Close();
            }
            m_file = null;
        }
    }
}
