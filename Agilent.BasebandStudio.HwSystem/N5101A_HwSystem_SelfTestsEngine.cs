using System;
using System.Collections;
using System.Drawing;
using System.IO;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Self-tests and troubleshooting tests of a system built on an N5101A PCI card. The card tests
	/// write walking ones and zeros to the card's LVDS port and read them back (internally looped
	/// or through the loopback fixture); the lines they log are the self-test details. Subclasses
	/// add the tests of their instruments and the troubleshooting steps.
	/// </summary>
	public class N5101A_HwSystem_SelfTestsEngine : Base_SelfTestsEngine
	{
		// LVDS port registers of the U2 test design.
		private const ushort LvdsModeControlAddress = 0x7730;
		private const ushort LvdsOutputsAddress = 0x7750;
		private const ushort LvdsInputsAddress = 0x7758;
		private const ulong LvdsExternalLoopbackMode = 0;
		private const ulong LvdsInternalLoopbackMode = 2;
		// Bits 0-19 of the port, except bit 8, the clock line.
		private const ulong LvdsDataLinesMask = 0xFFEFF;
		private const string ResetImage = "Agilent.BasebandStudio.HwSystem.N5101A_HwSystem_Reset.bit";

		protected N5101A_HwSystem m_hwSystem = null;
		protected string[] m_selfTestDetails = new string[0];

		public N5101A_HwSystem_SelfTestsEngine(N5101A_HwSystem hwSystem)
		{
			m_hwSystem = hwSystem;
		}

		/// <summary>
		/// The card of the system under test.
		/// </summary>
		protected N5101AResource N5101A
		{
			get { return (m_hwSystem == null) ? null : m_hwSystem.N5101A; }
		}

		public override bool RunSelfTests()
		{
			ResetN5101AAfterLoopbackTest();
			bool passed = RunN5101AInternalLoopbackTest();
			ResetN5101AAfterLoopbackTest();
			return passed;
		}

		public virtual void StartTroubleshootingTests()
		{
		}

		public virtual void EndTroubleshootingTests()
		{
		}

		public virtual int GetNumberOfTroubleshootingTests()
		{
			return 0;
		}

		public virtual string GetTestDescription(int testNumber)
		{
			return "";
		}

		/// <summary>
		/// Manifest resource name of the test's diagram, in the assembly of the engine's type.
		/// </summary>
		public virtual string GetTestDiagram(int testNumber)
		{
			return "";
		}

		public virtual string[] GetTestInstructions(int testNumber)
		{
			return null;
		}

		public virtual string GetTestRepeatInstruction(int testNumber)
		{
			return "";
		}

		public virtual bool RunTest(int testNumber)
		{
			return false;
		}

		public virtual string GetProbableCauseOfFailure(bool[] testResults)
		{
			return "Unknown";
		}

		public virtual string[] GetSelfTestsSetupInstructions()
		{
			return new string[] { "Press the Next button to run the self-tests." };
		}

		/// <summary>
		/// Manifest resource name of the self-tests setup diagram, in the assembly of the engine's type.
		/// </summary>
		public virtual string GetSelfTestsSetupDiagram()
		{
			return "";
		}

		/// <summary>
		/// The detail lines logged by the last self-test run.
		/// </summary>
		public string[] GetSelfTestDetails()
		{
			return m_selfTestDetails;
		}

		public Image GetSelfTestsSetupDiagramImage()
		{
			return LoadDiagram(GetSelfTestsSetupDiagram());
		}

		public Image GetTestDiagramImage(int testNumber)
		{
			return LoadDiagram(GetTestDiagram(testNumber));
		}

		/// <summary>
		/// Loads the reset image into U2, so the card leaves a loopback test in a known state. A
		/// failure is logged, not thrown: the tests themselves report the card's state.
		/// </summary>
		protected virtual void ResetN5101AAfterLoopbackTest()
		{
			N5101ASession session = null;
			try
			{
				session = N5101A.CreateSession();
				session.Open();
				ConfigureN5101A(session, ResetImage);
			}
			catch (Exception e)
			{
				AddSelfTestDetail("N5101A reset: " + e.Message);
			}
			finally
			{
				if (session != null) session.Close();
			}
		}

		/// <summary>
		/// Lights (or darkens) the LEDs on the card and its rear panel so the card under test can be found.
		/// </summary>
		protected void SetN5101ALed(bool on)
		{
			N5101ASession session = null;
			try
			{
				session = N5101A.CreateSession();
				session.Open();
				session.BoardLed = on;
				session.RearPanelLed = on;
			}
			finally
			{
				if (session != null) session.Close();
			}
		}

		/// <summary>
		/// The card loops its LVDS outputs back to its inputs itself.
		/// </summary>
		protected bool RunN5101AInternalLoopbackTest()
		{
			return RunN5101ALoopbackTest("N5101A internal loopback", LvdsInternalLoopbackMode);
		}

		/// <summary>
		/// The outputs come back to the inputs through the Digital Bus cable and the loopback fixture.
		/// </summary>
		protected bool RunN5101AExternalLoopbackTest()
		{
			return RunN5101ALoopbackTest("N5101A external loopback", LvdsExternalLoopbackMode);
		}

		/// <summary>
		/// Loads a U2 image embedded in this assembly into the card.
		/// </summary>
		protected static void ConfigureN5101A(N5101ASession session, string resourceName)
		{
			Stream image = typeof(N5101A_HwSystem_SelfTestsEngine).Assembly.GetManifestResourceStream(resourceName);
			if (image == null)
			{
				throw new FileNotFoundException("The U2 image " + resourceName + " is not in this build.");
			}
			using (image)
			{
				session.ConfigureU2(image, (int)image.Length);
			}
		}

		/// <summary>
		/// Streams a pattern into the card's DRAM and reads it back: the DRAM is there when the
		/// pattern comes back unchanged in time.
		/// </summary>
		public static DramSize TestForDram(N5101AResource n5101A)
		{
			if (n5101A == null)
			{
				return DramSize.DramNotTested;
			}
			ulong[] written = WalkingPattern();
			ulong[] read = new ulong[written.Length];
			bool readBack = false;
			N5101ASession session = n5101A.CreateSession();
			try
			{
				session.Open();
				readBack = session.StreamToU2(written, TimeSpan.FromSeconds(1))
					&& session.StreamFromU2(read, TimeSpan.FromSeconds(1));
			}
			catch
			{
				readBack = false;
			}
			finally
			{
				session.Close();
			}
			if (!readBack)
			{
				return DramSize.None;
			}
			for (int i = 0; i < written.Length; i++)
			{
				if (read[i] != written[i])
				{
					return DramSize.None;
				}
			}
			return DramSize._1_GB;
		}

		// Walking ones then walking zeros over the data lines.
		private static ulong[] WalkingPattern()
		{
			ArrayList values = new ArrayList();
			for (int bit = 0; bit < 20; bit++)
			{
				ulong one = 1UL << bit;
				if ((one & LvdsDataLinesMask) != 0)
				{
					values.Add(one);
					values.Add(LvdsDataLinesMask & ~one);
				}
			}
			return (ulong[])values.ToArray(typeof(ulong));
		}

		private bool RunN5101ALoopbackTest(string testName, ulong mode)
		{
			ArrayList details = new ArrayList();
			bool passed = true;
			N5101ASession session = null;
			try
			{
				session = N5101A.CreateSession();
				session.Open();
				session.WriteU2Register(LvdsModeControlAddress, mode);
				foreach (ulong written in WalkingPattern())
				{
					session.WriteU2Register(LvdsOutputsAddress, written);
					ulong read = session.ReadU2Register(LvdsInputsAddress) & LvdsDataLinesMask;
					if (read != written)
					{
						passed = false;
						details.Add(string.Format("{0}: wrote 0x{1:X5}, read 0x{2:X5}", testName, written, read));
					}
				}
			}
			catch (Exception e)
			{
				passed = false;
				details.Add(testName + ": " + e.Message);
			}
			finally
			{
				if (session != null) session.Close();
			}
			details.Insert(0, testName + " -- " + (passed ? "PASS" : "FAIL"));
			foreach (string line in details)
			{
				AddSelfTestDetail(line);
			}
			return passed;
		}

		private void AddSelfTestDetail(string line)
		{
			ArrayList lines = new ArrayList(m_selfTestDetails == null ? new string[0] : m_selfTestDetails);
			lines.Add(line);
			m_selfTestDetails = (string[])lines.ToArray(typeof(string));
		}

		private Image LoadDiagram(string diagram)
		{
			try
			{
				Stream stream = GetType().Assembly.GetManifestResourceStream(diagram);
				return (stream == null) ? null : new Bitmap(stream);
			}
			catch
			{
				return null;
			}
		}
	}
}
