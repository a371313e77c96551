using System.Collections;
using System.Collections.Specialized;

namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// Collects the results of one test in order and keeps an overall status: the first result sets
	/// it and any failure pins it to Fail.
	/// </summary>
	internal class TestResults
	{
		private string m_testName = "";
		private TestStatusOptions m_status = TestStatusOptions.NotRun;

		private ArrayList m_testResults = new ArrayList(15);

        // so each subtest for which data entries are added increments the header # field
        private int m_numHeaderWriteReadback = 1;
        private int m_numHeaderDataLimits = 1;

		internal TestResults(string testName) 
		{
			m_testName = testName;
		}

		internal string TestName
		{
			get
			{
				return m_testName;
			}
			set
			{
				m_testName = value;
			}
		}


		internal TestStatusOptions Status
		{
			get
			{
				return m_status;
			}
			set
			{
				m_status = value;
			}
		}

		/// <summary>
		/// A later Pass never clears an earlier Fail, so results that arrive in any order still
		/// give a failed test.
		/// </summary>
		private void Add(TestResult testResult)
		{
			if (m_status == TestStatusOptions.NotRun)
				m_status = testResult.Status;

			// If a test result fails, the whole test has failed.
			if (testResult.Status == TestStatusOptions.Fail)
				m_status = TestStatusOptions.Fail;

			m_testResults.Add(testResult);
		}

		/// <summary>
		/// Copies results through Add, so the target's status includes them; headers are copied
		/// too, and since they count as Fail they will mark the target as failed.
		/// </summary>
		internal void AddTo(TestResults targetTestResults)
		{
			foreach (TestResult testResult in m_testResults)
			{
				targetTestResults.Add(testResult);
			}
		}

        internal void AddAsInformation(string description, bool status, string information)
        {
            Add(new TestResultInformation(description, status, information));
        }

        internal void AddAsDataLimits(string description, bool status, 
            double data, string units, double lowerLimit, double upperLimit)
        {
            Add(new TestResultDataLimits(description, status, data, units, lowerLimit, upperLimit));
        }

		internal void AddAsWriteReadback(string description, bool status, 
			ulong writtenValue, ulong readbackValue)
		{
			Add(new TestResultWriteReadback(description, status, writtenValue, readbackValue));
		}

		internal void AddHeaderForWriteReadback()
		{
			// The number goes up with each header, so repeated sections are labelled "#1", "#2"
			// and so on.
			m_testResults.Add(new TestResultHeaderForWriteReadback(m_testName + " #" + (m_numHeaderWriteReadback++)));
		}

		internal void AddHeaderForDataLimits()
		{
            m_testResults.Add(new TestResultHeaderForDataLimits(m_testName + " #" + (m_numHeaderDataLimits++)));
		}

        /// <summary>
        /// Gets the test details.
        /// </summary>
        /// <param name="onlyFailureDetails">If true, returns only information about failures.
        /// If false, returns all results from the test.</param>
		private string[] GetTestDetails(bool onlyFailureDetails)
		{
            StringCollection testDetailsStrings = new StringCollection();
			foreach (TestResult testResult in m_testResults)
			{
				// Headers have status Fail, so they also appear in the failure-only output and
				// give its columns their headings.
				if ((!onlyFailureDetails) || (onlyFailureDetails && testResult.Status == TestStatusOptions.Fail))
					testDetailsStrings.Add(testResult.GetDetailsForTextFile());
			}

			// add a trailing newline
			if (testDetailsStrings.Count > 0)
				testDetailsStrings.Add("");

			string[] returnStrings = new string[testDetailsStrings.Count];
			testDetailsStrings.CopyTo(returnStrings, 0);
			return returnStrings;
		}

        /// <summary>
		/// Gets the test details (pass and fail) for putting into a text file.
		/// </summary>
		internal string[] AllDetails
		{
            get
            {
                return GetTestDetails(false);
            }
		}

        /// <summary>
		/// Gets the failure-only test details for putting into a text file.
		/// </summary>
		internal string[] FailureOnlyDetails
        {
			get
			{
                return GetTestDetails(true);
            }
		}

        /// <summary>
		/// Gets the test details for putting into a Tars file.
		/// </summary>
		internal string[] TarsDetails
        {
			get
			{
                // Put results for all tests into one long set of results

                StringCollection testDetailsStrings = new StringCollection();
                // Results that are neither pass nor fail, including headers, add no lines here.
                foreach (TestResult testResult in m_testResults)
                {
                    testDetailsStrings.AddRange(
                        testResult.GetDetailsForTarsFile());
                }

                string[] details = new string[testDetailsStrings.Count];
                testDetailsStrings.CopyTo(details, 0);
                return details;
            }
		}

	}
}
