/*
 * Models a hardware setup of a signal source, an optional external arb (held either as a VISA
 * resource or as an N6030aResource) and an optional analyzer, with each instrument kept as a
 * resource object whose address round-trips through a string name for XML serialization. The
 * abstract base reads the HasTekArb, HasQArb and HasSA flags to decide which instruments count,
 * and IsSimulation, ConnectionDetails and TestIOConnections all consult those same flags. The
 * self-test engine is one static object shared by every instance. SupportsLicenseProvider2_lic2
 * queries the source's identification string and a license-list command to decide whether license
 * building is possible. SourceExtIQ_TekArb_SA_HwSystem fixes one combination (source, VISA arb,
 * analyzer) and exposes public name properties so those addresses get serialized.
 */
using System;
using System.Collections;

using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.Licensing2;
using System.Globalization;

namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// Summary description for Source_Arb_SA_HwSystem.
    /// </summary>
    public abstract class Source_Arb_SA_HwSystem : Base_HwSystem
    {
        #region -- Member Variables ---------------------------------------------



        /// <summary>
        /// Static, so every instance of every derived system shares one engine; it stays null until
        /// assigned through SelfTestsEngine.
        /// </summary>
        private static Source_Arb_SA_HwSystem_SelfTestsEngine m_selfTestsEngine = null;


        /// <summary>
        /// A null resource means that instrument is not configured; IsSimulation and
        /// TestIOConnections treat null as missing.
        /// </summary>
        private VisaDeviceResource m_sourceVisaResource  = null;
                
        private VisaDeviceResource m_tekArbVisaResource  = null;


        /// <summary>
        /// Unlike the other three, this is an N6030aResource, and its name round-trips through
        /// Address.ToString() rather than VisaResourceName.
        /// </summary>
        private N6030aResource     m_qArbResource        = null;
                
        private VisaDeviceResource m_saVisaResource      = null;

        #endregion


        #region -- Methods - Constructors ---------------------------------------

        public Source_Arb_SA_HwSystem()
        {
        }

        public Source_Arb_SA_HwSystem(string name) : base(name)
        {
        }

        #endregion


        #region -- Methods - Private --------------------------------------------

        /// <summary>
        /// Null and empty are treated alike and give null, so an empty serialized name clears the
        /// instrument; any other string replaces the previous object with a new one.
        /// </summary>
        private VisaDeviceResource CreateNewVisaResource(string name)
        {
            return ((name == "" || name == null) ? null : new VisaDeviceResource(name));
        }

        #endregion


        #region -- Methods - Internal -------------------------------------------

        /// <summary>
        /// Abstract, so every concrete system must state whether it has an analyzer, while the arb
        /// flags default to false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]  
        internal abstract bool HasSA      { get; }

        [System.Xml.Serialization.XmlIgnore()]  
        internal virtual bool HasTekArb   { get { return false; } }
        
        [System.Xml.Serialization.XmlIgnore()]  
        internal virtual bool HasQArb     { get { return false; } }
        
        /// <summary>
        /// True when either kind of arb is present; derived classes may override it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]  
        internal virtual bool HasExtArb   { get { return (HasQArb || HasTekArb); } }
        #endregion
        

        #region -- Properties - Public Overrides --------------------------------
        
        [System.Xml.Serialization.XmlIgnore()]
        public override bool IsSimulation
        {
            get
            {
                // The source is always required, so a null source alone makes the system
                // simulated; each optional instrument is checked only when its flag is set.
                // Example: HasTekArb true, HasQArb false, source set, arb null gives true.
                bool simulation = (SourceVisaResource == null);
                
                if (HasTekArb)
                {
                    simulation = simulation || (TekArbVisaResource == null);
                }

                if (HasQArb)
                {
                    simulation = simulation || (QArbResource == null);
                }
                
                if (HasSA)
                {
                    simulation = simulation || (SAVisaResource == null);
                }
                
                return simulation;
            }
        }

        #endregion

         
        #region -- Properties - Internal ----------------------------------------
        
        /// <summary>
        /// These descriptions are virtual so derived classes can relabel them; they supply the text
        /// of each ConnectionDetails line.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        internal virtual string   SourceVisaResourceDescription           { get { return "MXG/EXG/ESG/PSG Signal Generator"; } }
       
        [System.Xml.Serialization.XmlIgnore()]
        internal virtual string   SourceVisaResourceDetailedDescription   { get { return "MXG/EXG/ESG/PSG Signal Generator"; } }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal VisaDeviceResource   SourceVisaResource { get { return m_sourceVisaResource; } set { m_sourceVisaResource = value; } }


        /// <summary>
        /// Used for Hardware Setup and self tests
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public VisaDeviceResource Source { get { return SourceVisaResource; } }



        /// <summary>
        /// Used for serialization
        /// </summary>
        public string SourceVisaResourceName
        {
            get
            {  
                // Gives "" instead of null when no source is set, so the serialized value is never
                // null.
                return (m_sourceVisaResource == null ? "" : m_sourceVisaResource.Address.VisaResourceName); 
            }
            set
            {
                // An empty or null name clears the source, so deserializing an empty element
                // leaves the system in simulation.
                m_sourceVisaResource = CreateNewVisaResource(value); 
            }
        }


        [System.Xml.Serialization.XmlIgnore()]
        internal virtual string TekArbVisaResourceDescription        { get { return "AWG520 Arb"; } }

        [System.Xml.Serialization.XmlIgnore()]
        internal VisaDeviceResource TekArbVisaResource               { get { return m_tekArbVisaResource; } set { m_tekArbVisaResource = value; } }


        /// <summary>
        /// Used for serialization
        /// </summary>
        protected internal string GetTekArbVisaResourceName()
        {
            // Derived classes surface this Get/Set pair as a public property, as
            // SourceExtIQ_TekArb_SA_HwSystem does with TekArbVisaResourceName.
            return (m_tekArbVisaResource == null ? "" : m_tekArbVisaResource.Address.VisaResourceName);
        }
        
        protected internal void SetTekArbVisaResourceName(string name)
        {
            m_tekArbVisaResource = CreateNewVisaResource(name); 
        }
        

       
        [System.Xml.Serialization.XmlIgnore()]
        internal virtual string QArbResourceDescription        { get { return "N6030A Arb"; } }
 
        [System.Xml.Serialization.XmlIgnore()]
        internal N6030aResource   QArbResource           { get { return m_qArbResource; } set { m_qArbResource = value; } }

 
        protected internal string GetQArbResourceName()
        {
            // SetQArbResourceName passes this same string back into the N6030aResource
            // constructor.
            return (m_qArbResource == null ? "" : m_qArbResource.Address.ToString());
        }

        protected internal void SetQArbResourceName(string name)
        {
            // Follows the same null-or-empty rule as CreateNewVisaResource, but builds an
            // N6030aResource.
            m_qArbResource = ((name == "" || name == null) ? null : new N6030aResource(name));
        }


        [System.Xml.Serialization.XmlIgnore()]
        internal virtual string SAVisaResourceDescription                { get { return "PSA Spectrum Analyzer"; } }

        [System.Xml.Serialization.XmlIgnore()]
        internal VisaDeviceResource SAVisaResource                       { get { return m_saVisaResource; } set { m_saVisaResource = value; } } 

        
        /// <summary>
        /// Used for serialization
        /// </summary>
        protected internal string GetSAVisaResourceName()
        {
            return (m_saVisaResource == null ? "" : m_saVisaResource.Address.VisaResourceName);
        }

        protected internal void SetSAVisaResourceName(string name)
        {
            m_saVisaResource = CreateNewVisaResource(name); 
        }

        #endregion 
        


        #region -- Properties - Public Overrides --------------------------------

        [System.Xml.Serialization.XmlIgnore()]
        public override string[] ConnectionDetails 
        {
            get 
            {
                // Adds one line per relevant instrument, source first, then either arb and the
                // analyzer in fixed order, each written as "- description:  name" with "N/A" when
                // unset. Example: HasSA true with no analyzer adds "- PSA Spectrum Analyzer:
                // N/A".
                ArrayList list = new ArrayList();

                list.Add("- " + SourceVisaResourceDescription + ":  " + (SourceVisaResourceName == "" ? "N/A" : SourceVisaResourceName));
                
                if (HasTekArb)
                {
                    string tekArbName = GetTekArbVisaResourceName();
                    list.Add("- " + TekArbVisaResourceDescription + ":  " + ((tekArbName == "") ? "N/A" : tekArbName));
                }
                if (HasQArb)
                {
                    string qArbName = GetQArbResourceName();
                    list.Add("- " + QArbResourceDescription + ":  " + ((qArbName == "") ? "N/A" : qArbName));
                }
                if (HasSA)
                {
                    string saName = GetSAVisaResourceName();
                    list.Add("- " + SAVisaResourceDescription + ":  " + ((saName == "") ? "N/A" : saName));
                }
                
                // ToArray(typeof(string)) builds a typed string array, and the cast only narrows
                // it from Array.
                return (list.ToArray(typeof(string)) as string[]);
            }
        }


        /// <summary>
        /// The boolean argument is the only difference between this and SystemDetailsAsPropertyBag;
        /// each access builds a new bag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag     { get { return new Source_Arb_SA_HwSystem_PropertyBag(this, true); } }

        [System.Xml.Serialization.XmlIgnore()]
        public override HwSystemPropertyBag    SystemDetailsAsPropertyBag            { get { return new Source_Arb_SA_HwSystem_PropertyBag(this, false); } }


        /// <summary>
        /// Each access creates a new wizard bound to this system.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]  
        public override Base_AddWizard  AddWizard              { get { return new Source_Arb_SA_HwSystem_AddWizard(this); } }


        [System.Xml.Serialization.XmlIgnore()]  
        public override Base_Wizard     VerifyWizard           { get { return new Source_Arb_SA_HwSystem_VerifyWizard(this); } }
        
        
        /// <summary>
        /// Write-only and static; it sets N6030aResource.TestConnect on the type itself, so it
        /// affects every N6030aResource and not just this system.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public static N6030aTestConnection N6030aTestConnect
        {
            set { N6030aResource.TestConnect = value; }
        }


        [System.Xml.Serialization.XmlIgnore()]  
        public static Source_Arb_SA_HwSystem_SelfTestsEngine    SelfTestsEngine
        {
            get
            {
                return m_selfTestsEngine;
            }
            set
            {
                m_selfTestsEngine = value;
            }
        }

        /// <summary>
        /// Returns the shared static engine, the same object for every instance, or null if none
        /// was set.
        /// </summary>
        public override Base_SelfTestsEngine    GetSelfTestsEngine()     
        {
            return m_selfTestsEngine;
        }



        /// <summary>
        /// This and TestIOConnectionsForm build the same form class and differ only in the boolean
        /// argument; each access creates a new form.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]  
        protected    override System.Windows.Forms.Form    SelfTestsForm           { get { return new Source_Arb_SA_HwSystem_SelfTestsForm(this, true); } }


        [System.Xml.Serialization.XmlIgnore()]  
        protected    override System.Windows.Forms.Form    TestIOConnectionsForm   { get { return new Source_Arb_SA_HwSystem_SelfTestsForm(this, false); } }


        public override bool    TestIOConnections()     
        {
            // Each probe runs in its own statement, so every configured instrument is tested even
            // when an earlier one fails. An unset source counts as failure, an instrument whose
            // flag is false counts as passing, and one whose flag is true but is unset counts as
            // failing.
            bool srcOk    = ((Source              != null) ? Source.TestConnection()              : false);
            bool tekArbOk = ((HasTekArb == true)   ? ((TekArbVisaResource != null)  ? TekArbVisaResource.TestConnection() : false)  : true);
            bool qArbOk   = ((HasQArb == true)    ? ((QArbResource != null)    ? QArbResource.TestConnection()   : false)  : true);
            bool saOk     = ((HasSA == true)      ? ((SAVisaResource != null)   ? SAVisaResource.TestConnection() : false)  : true);

            // True only when all four results are true.
            return (srcOk && tekArbOk && qArbOk != false && saOk);

        }


        [System.Xml.Serialization.XmlIgnore()]  
        public virtual bool  SupportsGPIB             { get { return true; } }
       
        [System.Xml.Serialization.XmlIgnore()]  
        public override bool    SupportsConnectionDiagram   { get { return true; } }

        public override bool SupportsLicenseProvider2_lic2()
        {
            // Returns false without any instrument I/O when no source is configured.
            if (null == SourceVisaResource) // Not yet defined
            {
                return false;
            }

            string resp = "";
            bool retValue = false;
            try
            {
                // The standard *IDN? reply is comma-separated as manufacturer, model, serial
                // number and firmware; a reply with too few fields throws and is rewrapped by the
                // catch below.
                resp = SourceVisaResource.SendQuery("*idn?");
                string[] idn = resp.Split(',');
                // The manufacturer field must contain one of the two strings; IndexOf here is
                // case-sensitive.
                if (0 > idn[0].IndexOf("Agilent")
                    && 0 > idn[0].IndexOf("Keysight"))
                {
                    return false; // Not Agilent (or Keysight) instrument.
                }
                else
                {
                    string model = idn[1].Trim();
                    // These models match anywhere inside the model field.
                    if ((0 <= model.IndexOf("N5182"))
                        || (0 <= model.IndexOf("N5162"))
                        || (0 <= model.IndexOf("E4438"))
                        || (0 <= model.IndexOf("E8267"))
                        || (0 <= model.IndexOf("N8300A"))
                        || (0 <= model.IndexOf("N5172")))
                    {
                        // Models without an "N" support License building only if firmware version is >= 4.84
                        string fwStr = idn[3].Trim().Substring(2, 5);
                        // Takes five characters from index 2 of the firmware field. Example:
                        // "C.04.84" gives "04.84", which parses with invariant culture as 4.84; a
                        // field shorter than seven characters throws.
                        Double ver = Convert.ToDouble(fwStr, NumberFormatInfo.InvariantInfo);
                        // Of the listed models, only the E4438 and E8267 entries have no "N", so
                        // only they reach the version test.
                        if (-1 == model.IndexOf("N")
                            && ver < 4.84)
                        {
                            // userKey can't be built.
                            return false;
                        }
                    }
                    else if (model.IndexOf("N5105A") == 0
                        || model.IndexOf("N5106A") == 0)
                    {
                        // Supports License building depending on firmware version
                        string fwStr = idn[3].Trim();
                        string[] num = fwStr.Split('.');
                        int fwInt = 0;
                        for (int index=0; index<num.Length; index++)
                        {
                            // Each dot-separated part is weighted by 100. Example: "7.1" gives
                            // 7*100+1 = 701 and passes, "6.99" gives 699 and fails, "7.01.2" gives
                            // 70102; a part that is not numeric throws.
                            fwInt = (fwInt * 100) + Convert.ToInt32(num[index]);
                        }
                        if (fwInt < 701)
                        {
                            // userKey can't be built.
                            return false;
                        }
                    }
                    else if (model.IndexOf("E6607A") == 0
                                || model.IndexOf("E6607B") == 0
                                || model.IndexOf("E6607C") == 0
                                || model.IndexOf("M8190A") == 0
                                || model.IndexOf("M9381A") == 0
                                || model.IndexOf("E6640A") == 0
                                || model.IndexOf("E6650A") == 0
                                || model.IndexOf("M9420A") == 0
                                || model.IndexOf("M9421A") == 0
                            )
                    { // At this Moment VSA should support License //
                    }
                    else
                    {
                        // Models not listed are rejected without sending the license query.
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the identification step, including missing fields or parse
                // errors, becomes a plain Exception that keeps only the original message.
                throw new Exception("caught an exception in SupportsLicenseProvider2 " + e.Message);
            }

            try
            {
                // This try has no catch: if the query throws, the finally block still runs and the
                // exception then leaves the method, so the return is never reached.
                resp = SourceVisaResource.SendQuery("SYST:LIC:EXT:LIST?");
                // A reply containing this text is cleared and then counts as supported, like an
                // empty reply.
                if (resp.IndexOf("Not implemented yet") >= 0) // VSA error
                {
                    resp = "";
                }
            }
            finally
            {
                // An empty reply counts as supported; a non-empty reply counts as supported unless
                // it contains "-113".
                if (resp.Equals(""))
                {
                    retValue = true;
                }
                else if (!resp.Equals("") && resp.IndexOf("-113") == -1)
                {
                    // Supported if Undefined header is not detected.
                    retValue = true;
                }
                else
                {
                    // This branch runs only for a reply containing "-113", which leaves retValue
                    // false; SYST:ERR? reads an entry from the instrument's error queue, and its
                    // reply is not used.
                    resp = SourceVisaResource.SendQuery("SYST:ERR?");
                }
            }

            return retValue;
        }

        #endregion

    }


    /// <summary>
    /// Summary description for SourceExtIQ_TekArb_SA_HwSystem.
    /// </summary>
    public class SourceExtIQ_TekArb_SA_HwSystem : Source_Arb_SA_HwSystem
    {
        #region -- Methods - Constructors ---------------------------------------

        /// <summary>
        /// Leaves every resource null, so IsSimulation stays true until names or resources are
        /// assigned.
        /// </summary>
        public SourceExtIQ_TekArb_SA_HwSystem()
        {
        }

        /// <summary>
        /// Goes through the name setters, so a null or empty name leaves that instrument unset.
        /// </summary>
        public SourceExtIQ_TekArb_SA_HwSystem(string name, string sourceVisaResourceName, string tekArbVisaResourceName, string saVisaResourceName)
            : base(name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            TekArbVisaResourceName = tekArbVisaResourceName;
            SAVisaResourceName = saVisaResourceName;
        }
        
        /// <summary>
        /// Stores the given objects as the resources; a null argument leaves that instrument unset.
        /// </summary>
        public SourceExtIQ_TekArb_SA_HwSystem(string name, VisaDeviceResource source, VisaDeviceResource tekArb, VisaDeviceResource sa)
            : base(name)
        {
            SourceVisaResource  = source;
            TekArbVisaResource = tekArb;
            SAVisaResource     = sa;
        }

        #endregion 
        


        #region -- Properties - Internal ----------------------------------------
        /// <summary>
        /// These two flags make IsSimulation, ConnectionDetails and TestIOConnections require the
        /// source, the VISA arb and the analyzer; HasQArb stays false, so the N6030a resource is
        /// ignored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]  
        internal override bool  HasTekArb         { get { return true; } }

        [System.Xml.Serialization.XmlIgnore()]  
        internal override bool  HasSA             { get { return true; } }


        [System.Xml.Serialization.XmlIgnore()]
        internal override string        SourceVisaResourceDetailedDescription    { get { return "ESG/PSG Signal Generator (External I/Q, Front Panel)"; } }

        [System.Xml.Serialization.XmlIgnore()]
        public VisaDeviceResource TekArb                                   { get { return TekArbVisaResource; } }

        [System.Xml.Serialization.XmlIgnore()]
        public VisaDeviceResource SA                                       { get { return SAVisaResource; } }

        #endregion 



        #region -- Properties - Public Overrides --------------------------------

        [System.Xml.Serialization.XmlIgnore()]
        public override string SystemDescription                             { get { return "ESG/PSG (Ext I/Q, Front Panel) + AWG520 Arb + PSA"; } }

        /// <summary>
        /// The resource properties are XmlIgnore, so these public string wrappers, together with
        /// SourceVisaResourceName, are what XmlSerializer writes and reads.
        /// </summary>
        public string TekArbVisaResourceName
        {
            get { return GetTekArbVisaResourceName(); } 
            set { SetTekArbVisaResourceName(value); }
        }

        public string SAVisaResourceName
        {
            get { return GetSAVisaResourceName(); }
            set { SetSAVisaResourceName(value); }
        }


        [System.Xml.Serialization.XmlIgnore()]  
        public override string  SystemDiagram                                   { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_TekArb_SA_HwSystem.jpg"; }  }

        [System.Xml.Serialization.XmlIgnore()]  
        protected override string  ConnectionDiagram                            { get {return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_TekArb_SA_HwSystem_ConnectionDiagram.jpg"; } }

        #endregion 

        

    }
}
