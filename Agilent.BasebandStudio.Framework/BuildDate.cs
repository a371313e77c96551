/*
 * Derives a build date from an assembly file by reading a seconds count from its header bytes,
 * shifting it to local time and formatting it as month and year in en-US. The constructor does all
 * the work.
 */
using System;
using System.IO;

namespace Agilent.BasebandStudio.Framework
{
    internal class BuildDate
    {
        public DateTime Value { get; private set; }

        public string MonthAndYear { get; private set; }

        public BuildDate(string assemblyFileName)
        {
            var rawFileName = assemblyFileName;
            // A file: URI goes through LocalPath to become a path FileStream can open; any other
            // string is used as given.
            if (assemblyFileName.StartsWith("file:", StringComparison.Ordinal))
            {
                rawFileName = new Uri(assemblyFileName).LocalPath;
            }

            Value = RetrieveLinkerTimestamp(rawFileName);

            // always use "en-US" culture!
            var cultureInfo = new System.Globalization.CultureInfo("en-US", false);
            MonthAndYear = Value.ToString("y", cultureInfo.DateTimeFormat);
        }

        private static DateTime RetrieveLinkerTimestamp(string filePath)
        {
            // http://blogs.msdn.com/b/oldnewthing/archive/2010/03/18/9980802.aspx
            var buffer = new byte[2048];
            Stream stream = null;
            try
            {
                stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                stream.Read(buffer, 0, 2048);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            int headerPos = BitConverter.ToInt32(buffer, 60);
            // The 32-bit value at offset 60 is taken as the header position and the seconds count
            // is read 8 bytes past it, so a value of 128 reads bytes 136 to 139.
            int secondsSince1970 = BitConverter.ToInt32(buffer, headerPos + 8);
            var time = new DateTime(1970, 1, 1, 0, 0, 0);
            time = time.AddSeconds(secondsSince1970);
            time = time.AddHours(TimeZone.CurrentTimeZone.GetUtcOffset(time).Hours);
            return time;
        }
    }
}
