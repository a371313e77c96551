/*
 * Defines the self-test surface for a source, arb and analyzer system: a Test enum naming each
 * check, per-instrument check methods, a system test and a failure-message lookup. Here every
 * check returns false, the system test returns an all-false status and the message lookup returns
 * an empty string. All methods except RunSelfTests are virtual, so a derived engine can supply
 * real results.
 */
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;

using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for Source_Arb_SA_HwSystem_SelfTestsEngine.
	/// </summary>
	public class Source_Arb_SA_HwSystem_SelfTestsEngine : Base_SelfTestsEngine
	{
        /// <summary>
        /// Result of RunSystemTest with one flag per path; a default value already has all three
        /// flags false.
        /// </summary>
        public struct TestStatus
        {
            public bool rfPassed;
            public bool iqPassed;
            public bool refPassed;
        }

		/// <summary>
		/// Names the checks for GetTestFailureMessage: the first nine share names with the
		/// per-instrument methods below, and the last three match the flags of TestStatus.
		/// </summary>
		public enum Test
		{
			TestSgIO,
			IsSgModelSupported,
			SgHasCompatibleFirmware,
			TestArbIO,
			IsArbModelSupported,
			ArbHasCompatibleFirmware,
			TestSaIO,
			IsSaModelSupported,
			SaHasCompatibleFirmware,
			SystemTestRF,
			SystemTestReference,
			SystemTestIQ,
		}

		public override bool RunSelfTests()
		{
			return false;
		}
	
		public virtual bool TestSgIO()
		{
			return false; 
		}
	
		public virtual bool IsSgModelSupported()
		{
			return false; 
		}

		public virtual bool SgHasCompatibleFirmware()
		{
			return false; 
		}

		public virtual bool TestArbIO()
		{
			return false; 
		}

		public virtual bool IsArbModelSupported()
		{
			return false; 
		}

		public virtual bool ArbHasCompatibleFirmware()
		{
			return false; 
		}

		public virtual bool TestSaIO()
		{
			return false; 
		}

		public virtual bool IsSaModelSupported()
		{
			return false; 
		}

		public virtual bool SaHasCompatibleFirmware()
		{
			return false; 
		}

        public virtual TestStatus RunSystemTest(Base_HwSystem system)
        {
            TestStatus status = new TestStatus();

            status.iqPassed = false;
            status.refPassed = false;
            status.rfPassed = false;

            return status;
        }

		/// <summary>
		/// Gives an empty string for every test in this class.
		/// </summary>
		public virtual string GetTestFailureMessage(Test test)
		{
			return "";
		}

	}
}
