using System;

using Agilent.Numerics.Utility;

namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// This is the base class for tests that run without operator interaction.
	/// </summary>
	internal abstract class NonInteractiveTester : Tester
	{
		/// <summary>
		/// Flying 1’s for 21 bit test. One is for each test harness on the device;
		/// </summary>
		protected static readonly ulong[] DC21BitWalkingOnesVals =
			{
				0X000000,
				0X100000,	//1
				0X080000,	//2
				0X040000,	//3
				0X020000,	//4
				0X010000,	//5
				0X008000,	//6
				0X004000,	//7
				0X002000,	//8
				0X001000,	//9
				0X000800,	//10
				0X000400,	//11
				0X000200,	//12
				0X000100,	//13
				0X000080,	//14
				0X000040,	//15
				0X000020,	//16
				0X000010,	//17
				0X000008,	//18
				0X000004,	//19
				0X000002,	//20
				0X000001,	//21
				0X000000,
			};

		/// <summary>
		/// Flying 0’s for 21 bit test. One is for each test harness on the device.
		/// </summary>
		protected static readonly ulong[] DC21BitWalkingZerosVals =
			{
				0X1FFFFF,
				0X0FFFFF,	//1
				0X17FFFF,	//2
				0X1BFFFF,	//3
				0X1DFFFF,	//4
				0X1EFFFF,	//5
				0X1F7FFF,	//6
				0X1FBFFF,	//7
				0X1FDFFF,	//8
				0X1FEFFF,	//9
				0X1FF7FF,	//10
				0X1FFBFF,	//11
				0X1FFDFF,	//12
				0X1FFEFF,	//13
				0X1FFF7F,	//14
				0X1FFFBF,	//15
				0X1FFFDF,	//16
				0X1FFFEF,	//17
				0X1FFFF7,	//18
				0X1FFFFB,	//19
				0X1FFFFD,	//20
				0X1FFFFE,	//21
				0X1FFFFF,
			};

		internal NonInteractiveTester(string testName, string[] testDescription, Tests testType)
			: base(testName, testDescription, testType)
		{
		}

		internal NonInteractiveTester(string testName, string[] testDescription, Tests testType, 
			AppsFpgaImageType imageType) : base(testName, testDescription, testType, imageType)
		{
		}

		protected abstract void PerformTest(N5101ASession session, TestResults testResults);

		internal virtual TestStatusOptions Test(N5101ASession session, bool isContinuousMode)
		{
			// Set before PerformTest so that ContinueTesting sees this run's mode.
			IsContinuousTestMode = isContinuousMode;
			
			// use a local object in case an exception leaves the member object in a half-built state
			TestResults testResults = MyTestResults;

			try
			{
				// Inform any subscribers that the test is running
				this.SignalUpdateTestStatus("Running");

				PerformTest(session, testResults);
			}
			catch(Exception e)
			{
				// CurrentSubTestName names the step that threw, because each step sets it before
				// running.
				testResults.AddAsInformation(CurrentSubTestName, false, e.Message);
			}

			// The same object is stored back, so results persist until Reset.
			MyTestResults = testResults;

			return testResults.Status;
		}
	}
}
