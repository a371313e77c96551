/*
 * Base class for hardware systems built around an N5101A card. It holds the card either as a
 * resolved resource or as a name looked up on assignment. A missing card is treated as simulation.
 * It supplies the shared wizards, property bags and self-test forms, and adds hardware probes: a
 * register write/read-back connection test, DRAM detection, and a check of the flash U1 image.
 * Each probe opens its own session and closes it in a finally block. Exceptions from the session
 * are not caught and reach the caller.
 */
using System;
using System.Windows.Forms;

using Agilent.BasebandStudio.Licensing;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
    public abstract class N5101A_HwSystem : Base_HwSystem
    {
		/// <summary>
		/// Keeps the name as set even when the lookup fails, so N5101AName can still report the
		/// configured name with no resource present.
		/// </summary>
		private string              m_n5101AName = "";
		private N5101AResource      m_n5101A     = null;
		private DramSize			m_dram		 = DramSize.None;
		
		
		public N5101A_HwSystem() :base()
        {
        }
		public N5101A_HwSystem(string name,
							   string n5101AName) : base(name)
		{
			N5101AName = n5101AName;
		}
		public N5101A_HwSystem(string name,
							   N5101AResource n5101A) : base(name)
		{
			m_n5101A = n5101A;
		}

		
		//////////////////////////////////////////////////////////////////
		[XmlIgnore]
		public N5101AResource N5101A
		{
			get { return m_n5101A; }
		}
		public string N5101AName
		{
			get
			{
				if(m_n5101A != null)
				    return(m_n5101A.Name);
				else
				    return(m_n5101AName);
			}
			set
			{
				m_n5101AName = value;
				// A null or empty name clears the resource; any other value is resolved through
				// N5101AExplorer.Find at assignment time.
				m_n5101A = (value == "" || value == null) ? null : N5101AExplorer.Find(value);
			}
		}


		//// Base_HwSystem implementation //////////////////////////////
		[XmlIgnore]
        public override bool IsSimulation
		{
			// With no resolved card, the system runs as a simulation.
			get { return(N5101A == null); }
		}
		[XmlIgnore]
        public override string[] ConnectionDetails
		{
			get{ return(new string[] { "- N5101A: " + N5101AName }); }
		}
		[XmlIgnore]
        public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
			get { return(new N5101A_HwSystem_PropertyBag(this, true)); }
		}
		[XmlIgnore]
        public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get { return(new N5101A_HwSystem_PropertyBag(this, false)); }
		}
		[XmlIgnore]
        public override Base_AddWizard AddWizard
		{
			get { return(new N5101A_HwSystem_AddWizard(this)); }
		}
		[XmlIgnore]
        public override Base_Wizard VerifyWizard
		{
			get { return(new N5101A_HwSystem_VerifyWizard(this)); }
		}
		[XmlIgnore]
		public virtual Base_Wizard TroubleshootingWizard
		{
			get { return(null); }
		}
		/// <summary>
		/// Returns false without touching hardware when there is no card. Otherwise it writes 12345
		/// to the test register and passes only if the same value reads back.
		/// </summary>
		public bool TestN5101AConnection()
		{
			bool result = false;
            if(N5101A != null)
            {
				N5101ASession session = null;
                try
                {
                    session = N5101A.CreateSession();
					session.Open();
					session.TestRegister = 12345;
					result = (session.TestRegister == 12345);
                }
                finally
                {
					if(session != null) session.Close();
                }
            }
			return(result);			
		}
		[XmlIgnore]
		protected override Form SelfTestsForm
		{
			get { return(new N5101A_HwSystem_SelfTestsForm(this, true)); }
		}
		[XmlIgnore]
		protected override Form TestIOConnectionsForm
		{
			get { return(new N5101A_HwSystem_SelfTestsForm(this, false)); }
		}
		[XmlIgnore]
        public override bool SupportsConnectionDiagram
		{
			get{ return(false); }
		}

		public DramSize DRAM
		{
			set { m_dram = value; }
			get { return(m_dram); }
		}
		public DramSize TestForDram()
		{
			// Stores the detected size in DRAM as well as returning it, so the probe result is
			// kept and, since DRAM is not XmlIgnore'd, serialized.
			DRAM = TestForDram(N5101A);
			return(DRAM);
		}
		
		
        public static DramSize TestForDram(N5101AResource n5101A)
        {
            return N5101A_HwSystem_SelfTestsEngine.TestForDram(n5101A);
        }


		public static string ConvertDramSizeToString(DramSize dram)
		{
			string str = "";
			// Only two enum values are mapped; any other DramSize value yields an empty string.
			switch(dram)
			{
				case DramSize.None: 	str = "None";	break;
				case DramSize._1_GB: 	str = "1 GB";	break;
			}
			return(str);
		}


		/// <summary>
		/// Determine if upgrade needed for N5101A image.
		/// </summary>
		public static bool NeedToUpgradeU1Image(N5101AResource n5101A)
		{
			bool result = false;
			// Returns true only when the card has a 1.2V ElectronicTestCard U1 image whose
			// creation time is earlier than the cutoff. A null resource or a missing image gives
			// false.
			DateTime CutOffDate = new DateTime(2003, 9, 11);
			if(n5101A != null)
            {
				N5101ASession session = null;
                try
                {
                    session = n5101A.CreateSession();
					session.Open();
					N5101AFlashU1Images images = session.Flash.U1Images;
					N5101AFlashU1Image u1 = images.Find(N5101AU1ImageVoltage._1_2V,
														N5101AU1ImageMode.ElectronicTestCard);
					result = ((u1 != null) && u1.CreationTime < CutOffDate);
                }
                finally
                {
					if(session != null) session.Close();
                }
            }
			
			return(result);
    	}
    }
}
