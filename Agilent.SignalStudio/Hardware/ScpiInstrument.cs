using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Agilent.SignalStudio.Hardware
{
    /// <summary>
    /// Instrument that speaks the common SCPI commands: identity, options and the mass memory
    /// catalog.
    /// </summary>
    public class ScpiInstrument : Instrument
    {
        public ScpiInstrument(string address) : base(address)
        {
        }

        public ScpiInstrument(int gpibBoardNumber, int gpibAddress) : base(gpibBoardNumber, gpibAddress)
        {
        }

        /// <summary>
        /// The model is the second field of the *IDN? reply, or empty when there is none.
        /// </summary>
        public virtual string GetModel()
        {
            string[] fields = Query("*IDN?").Split(',');
            return fields.Length > 1 ? fields[1].Trim() : string.Empty;
        }

        public virtual string GetOptions()
        {
            return Query("*OPT?");
        }

        /// <summary>
        /// Lists the files of a memory catalog such as "wfm1", "nvwfm" or "seq": file name to its
        /// size in bytes as a boxed uint. The reply holds "name,type,size" entries in quotes.
        /// </summary>
        public ListDictionary GetCatalog(string mus)
        {
            if (mus == null)
            {
                throw new ArgumentNullException("mus");
            }
            string res = Query(":MMEMory:CATalog? '" + mus + "'");
            ListDictionary files = new ListDictionary();
            foreach (Match match in Regex.Matches(res, "\"(?<name>[^\"]*),(?<type>[^\",]*),(?<size>\\d+)\""))
            {
                files[match.Groups["name"].Value] = uint.Parse(match.Groups["size"].Value, CultureInfo.InvariantCulture);
            }
            return files;
        }

        /// <summary>
        /// Deletes one file given as "mus:name", for example "wfm1:ramp".
        /// </summary>
        public void Delete(string file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }
            Send(":MMEMory:DELete '" + file + "'");
        }
    }
}
