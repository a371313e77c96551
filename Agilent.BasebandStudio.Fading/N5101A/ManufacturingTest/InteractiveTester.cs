namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// This is the base class for tests that require user interaction with the hardware.
	/// </summary>
	internal abstract class InteractiveTester : Tester
	{
		internal InteractiveTester(string testName, string[] testDescription, Tests testType) : base(testName, testDescription, testType)
		{
		}

		internal InteractiveTester(string testName, string[] testDescription, Tests testType,
			AppsFpgaImageType imageType) : base(testName, testDescription, testType, imageType)
		{
		}

		/// <summary>
		/// Adds the data-limits header before any user-reported values are recorded. Reset creates
		/// results without this header, so call this after Reset.
		/// </summary>
		internal virtual void Initialize()
		{
			// will hold the user reported values
			MyTestResults.AddHeaderForDataLimits();
		}
	}
}
