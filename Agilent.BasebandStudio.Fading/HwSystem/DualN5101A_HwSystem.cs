/*
 * An abstract hardware system that adds a second N5101A card to the single-card base. It keeps the
 * second card's name and resolved resource, its DRAM test result and a register round-trip
 * connection test, plus the wizards and forms that cover both cards. The system counts as a
 * simulation unless both cards are resolved. When this object is a DualN5101A_SigGen_HwSystem,
 * troubleshooting and the self-tests engine go to a temporary single-card N5101A_SigGen_HwSystem
 * built from the first card and the VISA resource; otherwise both return null.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	public abstract class DualN5101A_HwSystem : N5101A_HwSystem
	{
		/// <summary>
		/// This value is passed to both the add wizard and the verify wizard.
		/// </summary>
		private const bool SkipDramTests = true;

		//=====================================================================
		// Members
		//=====================================================================
		private string secondN5101AName = "";
		private N5101AResource secondN5101A = null;

		/// <summary>
		/// Stays DramNotTested until TestForDramOnSecondN5101A stores a result.
		/// </summary>
		private DramSize secondN5101ADramSize = DramSize.DramNotTested;

		//=====================================================================
		// Constructor
		//=====================================================================
		public DualN5101A_HwSystem()
		{}

		public DualN5101A_HwSystem(string name, string n5101AName, string secondN5101AName) : base(name, n5101AName)
		{
			// Assigned through the property so that the name is looked up and resolved to a
			// resource.
			SecondN5101AName = secondN5101AName;
		}

		public DualN5101A_HwSystem(string name, N5101AResource n5101A, N5101AResource secondN5101A) : base(name, n5101A)
		{
			this.secondN5101A = secondN5101A;
		}

		//=====================================================================
		// Public properties
		//=====================================================================
		[XmlIgnore]
		public N5101AResource SecondN5101A
		{
			get { return secondN5101A; }
		}

		public string SecondN5101AName
		{
			get 
			{
				// A resolved resource supplies the name. If the lookup found nothing, the stored
				// name is returned, so the configured name is not lost.
				if (secondN5101A != null)
					return secondN5101A.Name;

				return secondN5101AName;
			}

			set
			{	
				secondN5101AName = value;
				// The name is kept in every case. Null or empty clears the resource, and any other
				// value is looked up with N5101AExplorer.Find.
				if ((value == null) || (value  == ""))
					secondN5101A= null;
				else
					secondN5101A = N5101AExplorer.Find(value);
			}
		}

		public DramSize SecondN5101ADramSize
		{
			get { return secondN5101ADramSize; }
			set { secondN5101ADramSize = value; }
		}

		public override bool IsSimulation
		{
			get
			{
				if ((N5101A == null) || (SecondN5101A == null))
					return true;
				return false;
			}
		}

		public override string[] ConnectionDetails
		{
			get	
			{
				return new string[] 
					{
						"- N5101A: " + N5101AName,
						"- Second N5101A: " + SecondN5101AName 
					};
			}
		}

		public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
			get { return new DualN5101A_HwSystem_PropertyBag(this, true); }
		}		

		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get { return new DualN5101A_HwSystem_PropertyBag(this, false); }
		}

		public override Base_AddWizard AddWizard
		{
			get { return new DualN5101A_HwSystem_AddWizard(this, SkipDramTests); } 
		}

		public override Base_Wizard VerifyWizard
		{
			get { return new DualN5101A_HwSystem_VerifyWizard(this, SkipDramTests); } 
		}

		public override Base_Wizard TroubleshootingWizard
		{
			get 
			{ 
				if (this is DualN5101A_SigGen_HwSystem)
				{
					DualN5101A_SigGen_HwSystem hw = (DualN5101A_SigGen_HwSystem) this;
					N5101A_SigGen_HwSystem n5101a_siggen = new N5101A_SigGen_HwSystem("temp", hw.N5101A, hw.VisaResource);
					return n5101a_siggen.TroubleshootingWizard;
				}

				return null; 
			} 
		}

		//=====================================================================
		// Test Connections
		//=====================================================================
		public bool TestSecondN5101AConnection()
		{
			bool success = false;
			if (SecondN5101A != null)
			{
				N5101ASession session = null;
				try
				{
					// Writes 12345 to the test register and reads it back; the result is true only
					// when the value matches, and false when there is no second card. The finally
					// block closes a created session even if the register access throws, and the
					// exception still reaches the caller.
					session = SecondN5101A.CreateSession();
					session.Open();
					session.TestRegister = 12345;
					success = (session.TestRegister == 12345);
				}
				finally
				{
					if (session != null)
						session.Close();
				}
			}
			return success;
		}

		//=====================================================================
		// Self-test
		//=====================================================================
		protected override Form SelfTestsForm
		{
			// Both forms use the same class for this system and differ only in the first flag.
			get { return new DualN5101A_HwSystem_SelfTestsForm(this, true, true); }
		}

		protected override Form TestIOConnectionsForm
		{
			get { return new DualN5101A_HwSystem_SelfTestsForm(this, false, true); }
		}

		public DramSize TestForDramOnSecondN5101A()
		{
			// The result is stored so that SecondN5101ADramSize reports the latest test.
			SecondN5101ADramSize = TestForDram(SecondN5101A);
			return SecondN5101ADramSize;
		}
		
		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			if (this is DualN5101A_SigGen_HwSystem)
			{
				DualN5101A_SigGen_HwSystem hw = (DualN5101A_SigGen_HwSystem) this;
				N5101A_SigGen_HwSystem n5101a_siggen = new N5101A_SigGen_HwSystem("temp", hw.N5101A, hw.VisaResource);
				return n5101a_siggen.GetSelfTestsEngine();
			}

			return null;
		}
	}
}
