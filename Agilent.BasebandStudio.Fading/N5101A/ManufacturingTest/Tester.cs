using System;
using System.IO;
using System.Timers;

using Agilent.Numerics.Utility;


namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// This is the base class for the hardware spots which test a component or functionality
	/// on the device.
	/// </summary>
	internal abstract class Tester
	{
		#region Types

		/// <summary>
		/// This is the signature for the delegate which the registered callback method must have.
		/// </summary>
		internal delegate void UpdateTestStatusEventHandler(Tests testType, string status);

		#endregion
		#region Members

		/// <summary>
		/// Relative path, resolved against the process's current directory.
		/// </summary>
		protected const string m_limitsFile = @".\MTA_Limits.txt";

		protected Tests m_testType;
		BitDescriber m_bitDescriber = null;
		bool m_isContinuousTestMode = true;
		TestResults m_myTestResults = null;
		string m_mainTestName = "not yet set";
		string m_currentSubTestName = "not yet set";
		/// <summary>
		/// Set on a timer thread by OnOneShotTimerElapsed and polled by the test thread through
		/// OneShotTimerElapsed.
		/// </summary>
		bool m_oneShotTimerElpased = false;
		Timer m_timer = null;
		string[] m_testDescription = null;

		protected AppsFpgaImageType m_imageType = AppsFpgaImageType.Main;

		private event UpdateTestStatusEventHandler UpdateTestStatusEvent;

		#endregion
		#region Events

		// We implement our own Add() and Remove() methods to guarantee thread safety when
		// using multiple threads
		internal event UpdateTestStatusEventHandler UpdateTestStatus
		{
			add 
			{
				// Add and remove are serialized on this instance's lock.
				lock(this)
				{
					UpdateTestStatusEvent += value;
				}
			}
			remove 
			{
				lock(this)
				{
					UpdateTestStatusEvent -= value;
				}
			}
		}

		#endregion
		#region Constructors

		internal Tester(string testName, string[] testDescription, Tests testType)
		{
			// Results start named after the test. Reset replaces them with a fresh set for each
			// run.
			m_myTestResults = new TestResults(testName);
			m_mainTestName = testName;
			m_testDescription = testDescription;
			CurrentSubTestName = testName;
			m_bitDescriber = new BitDescriber();
			m_testType = testType;
		}

		internal Tester(string testName, string[] testDescription, Tests testType, AppsFpgaImageType imageType)
			: this(testName, testDescription, testType)
		{
			m_imageType = imageType;
		}

		#endregion
		#region Methods

		// Fire a status update event
		protected void SignalUpdateTestStatus(string status)
		{
			// Handlers run synchronously on the calling thread and receive this tester's test
			// type.
			if(UpdateTestStatusEvent != null)
				UpdateTestStatusEvent(m_testType, status);
		}
		#endregion
		#region Methods used by the Test Executor

		internal AppsFpgaImageType ImageType
		{
			get { return m_imageType; }
		}

		internal TestStatusOptions Status
		{
			get { return MyTestResults.Status; }
		}

		internal string MainTestName
		{
			get { return m_mainTestName; }
		}

		internal string[] AllTestDetails
		{
			get { return MyTestResults.AllDetails; }
		}

		internal string[] FailureOnlyTestDetails
		{
			get { return MyTestResults.FailureOnlyDetails; }
		}

		internal string[] TarsTestDetails
		{
			get { return MyTestResults.TarsDetails; }
		}

		internal string[] Description
		{
			get { return m_testDescription; }
		}

		/// <summary>
		/// This method resets the test results and current test name of this object and should
		/// be called before each test run.
		/// </summary>
		internal virtual void Reset()
		{
			// Discards the previous run's results. Without this call, Test keeps adding to the
			// same results object.
			MyTestResults = new TestResults(MainTestName);
			CurrentSubTestName = MainTestName;
		}

		/// <summary>
		/// This method does not actually throw an exception to indicate any status,
		/// because doing so causes the debugger to break under MANAC. Instead, the
		/// success/failure of the operation is used by the TestResults object to
		/// report information in a nondestructive way.
		/// </summary>
		internal bool PrepareAppsFpga(N5101ASession session, AppsFpgaLoader loader, string appsFpgaImageFilename)
		{
			TestResults testResults = MyTestResults;
			string testName = MainTestName;
			bool pass = false;

			try
			{
				// logIfSuccess is false here, so a successful load adds nothing to the results.
				// Exceptions become information lines instead of propagating.
				PerformPrepareAppsFpga(session, testName, loader, appsFpgaImageFilename, false, testResults);
				pass = true;
			}
			catch(Exception e)
			{
				testResults.AddAsInformation(testName, false, e.Message);
			}

			return pass;
		}

		#endregion
		#region Methods used by the derived classes

		protected bool IsContinuousTestMode
		{
			get { return m_isContinuousTestMode; }
			set { m_isContinuousTestMode = value; }
		}

		protected TestResults MyTestResults
		{
			get { return m_myTestResults; }
			set { m_myTestResults = value; }
		}

		protected string CurrentSubTestName
		{
			get { return m_currentSubTestName; }
			set { m_currentSubTestName = value; }
		}

		protected bool OneShotTimerElapsed
		{
			get { return m_oneShotTimerElpased; }
		}

		/// <summary>
		/// Each call creates a new timer and clears the flag. With AutoReset false, the timer fires
		/// once after the timeout.
		/// </summary>
		protected void StartOneShotTimer(double timeout_milliseconds)
		{
			m_oneShotTimerElpased = false;
			m_timer = new Timer(timeout_milliseconds);
			m_timer.AutoReset = false;
			m_timer.Elapsed += new ElapsedEventHandler(OnOneShotTimerElapsed);
			m_timer.Enabled = true;
		}

		protected void StopOneShotTimer()
		{
			// Does nothing when no timer has been started. Disabling a timer that has already
			// fired has no effect.
			if(m_timer != null)
				m_timer.Enabled = false;
		}

		/// <summary>
		/// Records one entry for each of the low numOfBitsToCheck bits, where a set bit means that
		/// pin had an error. Example: statusBits 0xB with 4 bits fails pins 0, 1 and 3, passes pin
		/// 2, and returns false. The return value is true only when every checked bit is set.
		/// </summary>
		protected bool FindErrPins(ulong statusBits, int numOfBitsToCheck, TestResults testResults, string bitName)
		{
			ulong bitMask = 0X00000001;
			bool aggregateTestResult = true;

			for(int i = 0; i < numOfBitsToCheck; ++i)
			{
				// Keep an aggregate bool result. If the first execution of an if statement (evaluation of a bit) is false
				// then no subsequent evaluation will change the state to "true" even if set.
				bool errorOccurred = (( (statusBits & bitMask) == 0) ? false : true);
				aggregateTestResult = (aggregateTestResult == false) ? false : errorOccurred;
				testResults.AddAsDataLimits(this.CurrentSubTestName + ", " + bitName + " " + i, !errorOccurred, (errorOccurred) ? 1 : 0, "P/F", 0, 0);
				bitMask <<= 1;
			}

			return aggregateTestResult;
		}

		/// <summary>
		/// In continuous mode testing always goes on after a failure. Otherwise it stops at the
		/// first failure.
		/// </summary>
		protected bool ContinueTesting(bool lastTestPassed)
		{
			if(m_isContinuousTestMode == false)
			{
				return lastTestPassed;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// This method updates the Apps board FPGA with the new image and then resets the gasket.
		/// </summary>
		protected void PerformPrepareAppsFpga(N5101ASession session, string testName, AppsFpgaLoader loader, string appsFpgaImageFilename, bool logIfSuccess, TestResults testResults)
		{
			// A default name needs no file on disk because it refers to an embedded resource.
			if(File.Exists(appsFpgaImageFilename) || AppsFpgaImage.IsDefaultFilename(appsFpgaImageFilename))
			{
				loader.Load(session, appsFpgaImageFilename);
				loader.ResetGasket(session);

				if(logIfSuccess)
				{
					testResults.AddAsDataLimits(testName, true, 1, "P/F", 1, 1);
				}
			}
			else
			{
				// A missing file is recorded as a failure but does not throw.
				testResults.AddAsInformation(testName, false, "Error with U2 config file: " + appsFpgaImageFilename);
			}
		}

		#endregion
		#region Event handlers

		/// <summary>
		/// This is the event handler for the Elapsed event for the one-shot timer.
		/// </summary>
		private void OnOneShotTimerElapsed(Object sender, ElapsedEventArgs e)
		{
			m_oneShotTimerElpased = true;
		}

		#endregion
	}
}
