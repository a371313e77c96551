/*
 * Evaluates expression strings with the Compute method of one DataTable, shared through a single
 * Parser instance.
 */
using System.Data;
using System.Windows.Forms;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    ///     Parser of Expression
    /// </summary>
    public sealed class Parser
    {
        private Parser()
        {
        }
        private System.Data.DataTable dataTable = new DataTable();
        public static Parser Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        /// <summary>
        /// Holds the only Parser; the private constructor stops other code from creating more.
        /// </summary>
        private class Nested
        {
            internal readonly static Parser instance = new Parser();
        }

        public object Compute(string s)
        {
            // The empty filter means no rows are involved, so "2*3" simply returns 6.
            return dataTable.Compute(s, string.Empty);
        }
    }
}
