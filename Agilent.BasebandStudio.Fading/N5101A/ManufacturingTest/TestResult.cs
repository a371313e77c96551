/*
 * Models the lines of a test report and renders each one in two formats: a fixed-width text table
 * and a line list for the Tars log. The abstract base fixes the description and a pass/fail status
 * at construction. It also supplies the padded description column, the status column and the two
 * Tars description lines that every subclass starts from. Information, data-with-limits and
 * write/readback results append their own columns. The two header classes print text headings
 * whose widths match those columns and contribute nothing to the Tars log.
 */
using System.Collections.Specialized;
using System;

namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// Base class for all test results classes test
	/// </summary>
	internal abstract class TestResult
	{
		private string m_description = "";
		private TestStatusOptions m_status = TestStatusOptions.NotRun;
        		
        /// <summary>
        /// Status comes only from the bool, so every instance built through this constructor is
        /// Pass or Fail.
        /// </summary>
        internal TestResult(string description, bool passed)
		{
			m_description = description;
			m_status = (passed) ? TestStatusOptions.Pass : TestStatusOptions.Fail;
		}

		internal TestStatusOptions Status
		{
			get
			{
				return m_status;
			}
		}
		
		internal abstract string GetDetailsForTextFile();

        internal abstract string[] GetDetailsForTarsFile();


        /// <summary>
        /// Longer descriptions are not truncated, so the columns that follow shift right for them.
        /// </summary>
        protected string DescriptionForTextFile
		{
            // Pads to 40 spaces
            get
            {
                return m_description.PadRight(40);
            }
        }


        /// <summary>
        /// The first line is "M" for a pass or "F" otherwise, followed by the description up to its
        /// first comma; the second line is the whole description after "&gt;". For example, a
        /// passing "LVDS Loopback, Pin 3" gives "MLVDS Loopback" and "&gt;LVDS Loopback, Pin 3". A
        /// description with no comma is used whole in both lines.
        /// </summary>
        protected string[] DescriptionForTarsFile
        {
            get
            {
                int idx = m_description.IndexOf(',');
                if (idx < 0)
                    idx = m_description.Length;

                string[] lines = new string[2];
                lines[0] = ((Status == TestStatusOptions.Pass) ? "M" : "F") +
                    m_description.Substring(0, idx);
                lines[1] = ">" + m_description;
                return lines;
            }
        }

		protected string StatusForTextFile
		{
            // Includes a leading space
            get
            {
                return " " + m_status.ToString();
            }
        }
    }

    /// <summary>
    /// Test Result for an information line.
    /// </summary>
    internal class TestResultInformation : TestResult
    {
        /// <summary>
        /// Width of each chunk of information text per output line.
        /// </summary>
        private const int m_fieldLength = 35;

        private string m_information = "";

        internal TestResultInformation(
            string description,
            bool status, 
            string information)
            : base(description, status)
        {
            m_information = information;
        }

		internal override string GetDetailsForTextFile()
		{
            // Write the data in 35 character, padded chunks

            int idx = 0;
            int charCount = 0;
            // first line
            string s =  DescriptionForTextFile;
            // For an 80-character text, the first line takes characters 0–34, the loop then adds
            // 35–69 and 70–79, and idx ends at 80; empty information gives one line with an empty
            // field.
            charCount = (m_information.Length <= m_fieldLength) ? m_information.Length : m_fieldLength;
            // Only the first line carries the status column, after the chunk is padded to 40.
            s += m_information.Substring(idx, charCount).PadRight(40) + StatusForTextFile;
            idx += charCount;

            // other lines
            while (idx < m_information.Length)
            {
                charCount = (m_information.Length - idx <= m_fieldLength) ? m_information.Length - idx : m_fieldLength;
                // Continuation lines are indented by the padded description width, so the chunks
                // line up under the first one.
                s += "\r\n" + 
                        "".PadRight(DescriptionForTextFile.Length) +
                        m_information.Substring(idx, charCount);
                idx += charCount;
            }

			return s;
		}

        internal override string[] GetDetailsForTarsFile()
        {
            StringCollection lines = new StringCollection();

            // Only log pass/ fail lines, skip 'Not Applicable' & 'Not Run' results
            if (Status == TestStatusOptions.Pass || Status == TestStatusOptions.Fail)
            {
                // Tars output is the two description lines followed by the information prefixed
                // with ">".
                lines.AddRange(DescriptionForTarsFile);
                lines.Add(">" + m_information);
            }

            string[] returnLines = new string[lines.Count];
            lines.CopyTo(returnLines, 0);
            return returnLines;
        }
    }
    
    /// <summary>
    /// Test Result for a measurement and limits.
    /// </summary>
    internal class TestResultDataLimits : TestResult
    {

        private double m_data = 0;
        private string m_units = "";
        private double m_lowerLimit = 0;
        private double m_upperLimit = 0;

        internal TestResultDataLimits(
            string description, 
            bool status, 
            double data, 
            string units, 
            double lowerLimit,
            double upperLimit)
            : base(description, status)
        {
            m_data = data;
            m_units = units;
            m_lowerLimit = lowerLimit;
            m_upperLimit = upperLimit;
        }

		internal override string GetDetailsForTextFile()
		{
			// Column widths 9, 8, 12 and 11 match the headings in TestResultHeaderForDataLimits.
			return 
				DescriptionForTextFile +
				m_data.ToString().PadRight(9) +
				m_units.PadRight(8) +
				m_lowerLimit.ToString().PadRight(12) +
				m_upperLimit.ToString().PadRight(11) +
				StatusForTextFile;
		}

        internal override string[] GetDetailsForTarsFile()
        {
            StringCollection lines = new StringCollection();
            
            // Only log pass/ fail lines, skip 'Not Applicable' & 'Not Run' results
            if (Status == TestStatusOptions.Pass || Status == TestStatusOptions.Fail)
            {
                lines.AddRange(DescriptionForTarsFile);
                // A pass writes the datum as a "d" line, while a fail writes it as a ">Data = "
                // line; for example, data 1 gives "d1" or ">Data = 1".
                lines.Add((Status == TestStatusOptions.Pass) ? "d" + m_data.ToString() : ">Data = " + m_data.ToString());
                lines.Add(">Units = " + m_units);
                lines.Add(">Lower Limit = " + m_lowerLimit.ToString());
                lines.Add(">Upper Limit = " + m_upperLimit.ToString());
            }

            string[] returnLines = new string[lines.Count];
            lines.CopyTo(returnLines, 0);
            return returnLines;
        }
    }

	/// <summary>
	/// Test Result for a test that writes a value, reads it back, and tests their equality.
	/// </summary>
	internal class TestResultWriteReadback : TestResult
	{
		private ulong m_writtenValue = 0;
		private ulong m_readbackValue = 0;
        		
		internal TestResultWriteReadback(
			string description,
			bool status,
			ulong writtenValue,
			ulong readbackValue)
			: base(description, status)
		{
			m_writtenValue = writtenValue;
			m_readbackValue = readbackValue;
		}

		internal override string GetDetailsForTextFile()
		{
			// Both values are uppercase hex, and "0x" plus 18 padded characters makes two 20-wide
			// columns that match the write/readback heading.
			return 
				DescriptionForTextFile +
				"0x" +
				m_writtenValue.ToString("X").PadRight(18) +
				"0x" +
				m_readbackValue.ToString("X").PadRight(18) +
				StatusForTextFile;
		}
        
        internal override string[] GetDetailsForTarsFile()
        {
            StringCollection lines = new StringCollection();
            
            // Only log pass/ fail lines, skip 'Not Applicable' & 'Not Run' results
            if (Status == TestStatusOptions.Pass || Status == TestStatusOptions.Fail)
            {
                lines.AddRange(DescriptionForTarsFile);
                // Only a pass adds the readback as a decimal "d" line; for example, 0x80000 gives
                // "d524288". Both outcomes then list the readback and written values in hex.
                if (Status == TestStatusOptions.Pass)
                    lines.Add("d" + m_readbackValue.ToString());

                lines.Add(">Readback Value = 0x" + m_readbackValue.ToString("X"));
                lines.Add(">Written Value = 0x" + m_writtenValue.ToString("X"));
            }

            string[] returnLines = new string[lines.Count];
            lines.CopyTo(returnLines, 0);
            return returnLines;
		}
	}

    /// <summary>
	/// TestResult used to log column headings in TestResults for writing registers.
	/// </summary>
	internal class TestResultHeaderForWriteReadback : TestResult
	{
		/// <summary>
		/// Passing false gives headers Fail status. TestResults adds headers straight to its list,
		/// so they leave its overall status alone, but they still appear in its failure-only text
		/// details.
		/// </summary>
		internal TestResultHeaderForWriteReadback(string testName)
			: base(testName, false)
		{
		}

		internal override string GetDetailsForTextFile()
		{
			// The heading block is a blank line, a dashed rule, the test name padded to 40 with
			// the column titles, and another rule.
			return 
				"\r\n" +
				"".PadRight(86, '-') +
				"\r\n" +
				DescriptionForTextFile +
				"Written Value".PadRight(20) +
				"Readback Value".PadRight(20) +
				"Result\r\n" +
				"".PadRight(86, '-');
        }

        internal override string[] GetDetailsForTarsFile()
        {
            // Headings should not appear tars log
            return new string[0];
        }
    }

    /// <summary>
	/// TestResult used to log column headings in TestResults for DataLimits.
	/// </summary>
	internal class TestResultHeaderForDataLimits : TestResult
	{
        internal TestResultHeaderForDataLimits(string testName)
			: base(testName, false)
		{
		}

		internal override string GetDetailsForTextFile()
		{
			return 
				"\r\n" +
				"".PadRight(86, '-') +
				"\r\n" +
				DescriptionForTextFile +
				"Datum".PadRight(9) +
				"Units".PadRight(8) +
				"Low Limit".PadRight(12) +
				"Up Limit".PadRight(11) +
				"Result\r\n" +
				"".PadRight(86, '-');
        }

        internal override string[] GetDetailsForTarsFile()
        {
            // Headings should not appear tars log
            return new string[0];
        }
    }
}
