/*
 * Builds a read-only property-grid view of a hardware system. The constructor lets the subclass
 * initialize, clears the default rows, adds the base Name and Description rows and then the
 * subclass rows, and marks every row read-only. Values are not stored in the rows: they are pulled
 * on demand through the GetValue event, which GetPropertyValue routes either to the system getter
 * or to the subclass's abstract getter. Paired Add/Get helpers let subclasses add and fill groups
 * for an N5101A card and for VISA devices. In connection-only mode all rows share one header and
 * their names carry a device prefix instead.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.Licensing2;

namespace Agilent.BasebandStudio.HwSystem
{
	public abstract class HwSystemPropertyBag : PropertyBag
	{
	    /// <summary>
	    /// Maps each option row name to its description text. It is replaced on every
	    /// AddVisaDeviceOptionsList call that gets past the early return, so with several VISA
	    /// devices only the last device's options can be looked up.
	    /// </summary>
	    private Hashtable _optionsDescription ;

        #region Protected Members

        protected abstract void Initialize();
        protected abstract void AddHwSystemProperties();
        protected abstract string GetHwSystemPropertyValue(PropertySpec property);

        protected string m_connectionHeader = "System Details";
        protected string m_systemPropertiesHeader = "1. System Details";
        protected Base_HwSystem m_hwSystem = null;
        /// <summary>
        /// While true, every VISA detail row except Connection reads "Refreshing..." instead of
        /// querying the resource.
        /// </summary>
        private bool m_isRefreshing = false;
        private bool m_showConnectionOnly = false;

        #endregion /* Protected Members */

        #region Constructors

        public HwSystemPropertyBag(Base_HwSystem hwSystem, bool showConnectionOnly)
		{
			m_hwSystem = hwSystem;
            m_showConnectionOnly = showConnectionOnly;
            // Runs from the base constructor, so a subclass override executes before the
            // subclass's own constructor body. m_hwSystem and m_showConnectionOnly are already set
            // by then.
            Initialize();
			GetValue += new PropertySpecEventHandler(this.GetPropertyValue);

            // Clear all default properties
            Properties.Clear();

            // Add properties, so they show up in PropertyGrid
            AddSystemProperties();
            // Subclass rows are added after the two system rows and therefore follow them in
            // Properties order.
            AddHwSystemProperties();

            // Make all properties read-only
            for (int i = 0; i < Properties.Count; i++)
            {
                PropertySpec spec = Properties[i];
                // Overwrites each spec's whole Attributes array with just ReadOnly. Rows added
                // after construction are not covered.
                spec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            }

        }
        #endregion /* Constructors */

        #region Public Properties

        protected bool ShowConnectionOnly
        {
            get
            { return m_showConnectionOnly; }
        }

        public bool IsRefreshing
        {
            get { return m_isRefreshing; }
            set { m_isRefreshing = value; }
        }
        #endregion /* Public Properties */

        #region Public Methods

        /// <summary>
        /// In connection-only mode every row sits under "System Details", which itself contains
        /// "System", so the category test would send all rows to the system getter; matching on the
        /// name alone avoids that. In full mode, a category such as "1. System Details" selects the
        /// system getter, including rows a subclass added with AddSystemProperty.
        /// </summary>
        public void GetPropertyValue(object sender, PropertySpecEventArgs e)
        {
            if (ShowConnectionOnly)
            {
                e.Value = IsPropertyName(e.Property.Name, "System") ?
                                    GetSystemPropertyValue(e.Property) :
                                    GetHwSystemPropertyValue(e.Property);
                return;
            }

            e.Value = IsPropertyOfType(e.Property, "System") ?
                                    GetSystemPropertyValue(e.Property) :
                                    GetHwSystemPropertyValue(e.Property);
        }
        #endregion /* Public Methods */

        #region Protected Methods

        protected void AddSystemProperty(string propertyName)
        {
            Properties.Add(new PropertySpec(propertyName, typeof(string), m_systemPropertiesHeader));
        }

        private void AddSystemProperties()
        {
            // The "System " prefix yields row names such as "System Name", which still match
            // "Name" in GetSystemPropertyValue because matching is by substring.
            string headerText = (ShowConnectionOnly) ? m_connectionHeader : m_systemPropertiesHeader;
            string paramName = (ShowConnectionOnly) ? "System " : "";

            Properties.Add(new PropertySpec(paramName +"Name", typeof(string), headerText));
            Properties.Add(new PropertySpec(paramName +"Description", typeof(string), headerText));
        }

        /// <summary>
        /// Unknown rows and a null system both give "N/A". "Name" is tested before "Description",
        /// so a row containing both words reads the system name.
        /// </summary>
        protected virtual string GetSystemPropertyValue(PropertySpec property)
        {
            string value = "N/A";

            if (IsPropertyName(property.Name, "Name"))
            {
                value = (m_hwSystem == null) ? "N/A" : m_hwSystem.Name;
            }
            else if (IsPropertyName(property.Name, "Description"))
            {
                value = (m_hwSystem == null) ? "N/A" : m_hwSystem.SystemDescription;
            }

            return value;
        }

        /// <summary>
        /// For example, groupNumber 2 gives the header "2. N5101A Details". In connection-only mode
        /// only the "N5101A Name" row is added.
        /// </summary>
        protected void AddN5101AProperties(int groupNumber)
        {
            string headerText = (ShowConnectionOnly) ? m_connectionHeader : groupNumber +". N5101A Details";
            string paramName = (ShowConnectionOnly) ? "N5101A " : "";

            Properties.Add(new PropertySpec(paramName + "Name", typeof(string), headerText));
            if (!ShowConnectionOnly)
            {
                Properties.Add(new PropertySpec(paramName +"Description", typeof(string), headerText)); 
                Properties.Add(new PropertySpec(paramName + "PCI Card Bar Code", typeof(string), headerText));
            }
        }

        /// <summary>
        /// A null card stands for simulation: its name reads "&lt;Simulated N5101A&gt;" and every
        /// other row reads "N/A". The bar code opens a fresh session on each read; any exception is
        /// swallowed, leaving "N/A". Close runs in finally even when Open threw.
        /// </summary>
        protected string GetN5101APropertyValue(string propertyName, N5101AResource n5101A)
        {            
            string value = "N/A";

            if (IsPropertyName(propertyName, "Name"))
            {
                value = (n5101A == null) ? "<Simulated N5101A>" : n5101A.Name;
            }
            else if (IsPropertyName(propertyName, "Description"))
            {
                value = (n5101A == null) ? "N/A" : n5101A.Description;
            }
            else if (IsPropertyName(propertyName, "PCI Card Bar Code") && n5101A != null)
            {
                N5101ASession n5101ASession = n5101A.CreateSession();
                if (n5101ASession != null)
                {
                    try
                    {
                        n5101ASession.Open();
                        value = n5101ASession.Flash.UtilityArea.BarCode;
                    }
                    catch { } // ignore exception 
                    finally
                    {
                        n5101ASession.Close();
                    }
                }
            }
            return value;
        }

        protected void AddVisaDeviceProperties(int groupNumber, string visaDeviceHeader, VisaDeviceResource visa)
        {
            // To group the visa device specific fields
            string headerText = "";
            if (ShowConnectionOnly)
            {
                headerText = m_connectionHeader;
            }
            else
            {
                // For example, group 3 with header text X gives "3. X Details: ", followed by
                // model-serial when the model is known.
                headerText = groupNumber.ToString() + ". " + visaDeviceHeader;
                headerText += " Details: ";
                if (visa != null && visa.ModelNumber.CompareTo("Not available") != 0)
                {
                    headerText += visa.ModelNumber + "-" + visa.SerialNumber;
                }
            }

            string paramName = (ShowConnectionOnly) ? visaDeviceHeader +" " : "";
            Properties.Add(new PropertySpec(paramName +"Connection", typeof(string), headerText));            

            if (!ShowConnectionOnly)
            {
                Properties.Add(new PropertySpec(paramName + "Model Number", typeof(string), headerText));
                Properties.Add(new PropertySpec(paramName + "Serial Number", typeof(string), headerText));
                Properties.Add(new PropertySpec(paramName + "Firmware Revision", typeof(string), headerText));
            }

            // The options rows are attempted in both modes and always come after the device rows.
            AddVisaDeviceOptionsList(groupNumber, visa, visaDeviceHeader);
        }

        /// <summary>
        /// The same rows without a resource at hand: the header carries no model-serial and no options are listed.
        /// </summary>
        protected void AddVisaDeviceProperties(int groupNumber, string visaDeviceHeader)
        {
            AddVisaDeviceProperties(groupNumber, visaDeviceHeader, null);
        }

        protected string GetVisaDevicePropertyValue(string propertyName, VisaDeviceResource visa, string visaDeviceDescription)
        {
            string value = "N/A";

            if (IsPropertyName(propertyName, "Connection"))
            {
                // Connection is tested before the refreshing flag, so the address stays visible
                // during a refresh. A null resource reads "<Simulated " plus the description plus
                // ">".
                value = (visa == null) ? "<Simulated " + visaDeviceDescription+ ">" : visa.Address.VisaResourceName;
            }
            else if (m_isRefreshing)
            {
                value = "Refreshing...";                
            }
            else if (IsPropertyName(propertyName, "Model Number"))
            {
                value = (visa == null) ? "N/A" : visa.ModelNumber;
            }
            else if (IsPropertyName(propertyName, "Serial Number"))
            {
                value = (visa == null) ? "N/A" : visa.SerialNumber;
            }
            else if (IsPropertyName(propertyName, "Firmware Revision"))
            {
                value = (visa == null) ? "N/A" : visa.FirmwareRevision;
            }
            else if (IsPropertyName(propertyName, "Options"))
            {
                value = (visa == null) ? "N/A" : visa.OptionsList;
            }
            return value;
        }

        protected void AddVisaDeviceOptionsList ( int groupNum, VisaDeviceResource visa, string visaDeviceDescription)
        {
            // A missing resource or an unknown model adds no option rows and leaves
            // _optionsDescription untouched.
            if (visa == null || visa.ModelNumber.CompareTo("Not available") == 0)
            {
                return;
            }

            // To group the visa device specific fields
            string visaDeviceInfo = groupNum.ToString() + ".1. Options: ";
            visaDeviceInfo += (visa == null) ? "N/A" : visa.ModelNumber;
            visaDeviceInfo += "-";
            visaDeviceInfo += (visa == null) ? "N/A" : visa.SerialNumber;

            if ( visa == null )
            {
                // N5101A: License check is currently only done on Instrument Resources. So for N5101A, just display a "N/A" and skip the license check routine
                Properties.Add(new PropertySpec("N/A", typeof(string), visaDeviceInfo));
                return;
            }

            // When the licensing provider applies, the keys of its hash become the row names, and
            // the hash is kept so GetVisaDeviceOptionDescr can return the values.
            if ( this.m_hwSystem.SupportsLicenseProvider2_lic2() )
            {
				// Use Licensing2 assembly to check the options list. From this point on, priority is given
				// to Licensing2 assemly. If any instrument does not reside in this assembly yet, then fall 
				// back to using the existing "options query from instrument log" method.
            
                ILicenseProvider2 licenseProvider = Licensing2.LicenseProvider2.CreateInstance();
				_optionsDescription = licenseProvider.GetInstrumentOptionHash(visa.Name);

                IDictionaryEnumerator enumOptions = _optionsDescription.GetEnumerator();
                while ( enumOptions.MoveNext() )
            	{
                    Properties.Add(new PropertySpec(enumOptions.Key.ToString(), typeof(string), visaDeviceInfo));
                }
            }
            else
            {
                _optionsDescription = new Hashtable();

                string visaOptionsList = visa.OptionsList;

                // In the fallback path each comma-separated part is both key and value, and spaces
                // around it are kept. An empty list gives one empty-named row. A repeated option
                // makes Hashtable.Add throw ArgumentException.
                string[] options = visaOptionsList.Split(',');

                foreach (string option in options)
                {
                    _optionsDescription.Add(option, option);
                    Properties.Add(new PropertySpec(option, typeof(string), visaDeviceInfo));
                }
            }
		}

        /// <summary>
        /// Returns the stored description for a row name. "External Waveform License" is returned
        /// when there is no table or the name is not a key.
        /// </summary>
        protected string GetVisaDeviceOptionDescr(string propertyName, VisaDeviceResource visa)
        {
			string license = "External Waveform License";

            if (_optionsDescription == null )
            {
                return license;
            }

			if ( !_optionsDescription.ContainsKey(propertyName) )
			{
				return license;
			}
			
			IDictionaryEnumerator enumOptions = _optionsDescription.GetEnumerator();
			while ( enumOptions.MoveNext() )
			{
				if ( enumOptions.Key.Equals(propertyName) )
				{
					return enumOptions.Value.ToString();
				}
			}

            return license;
        }

        /// <summary>
        /// Returns true when the category contains the text; otherwise it falls back to whether the
        /// name contains it. A null or empty type never matches, e.g. category "1. System Details"
        /// with "System" gives true.
        /// </summary>
        protected bool IsPropertyOfType(PropertySpec property, string type)
        {
            // If type parameter is empty, skip this check
            bool isCategoryMatch = (type != null && !(type == "" ) &&
                                    property.Category != null && 
                                    !(property.Category == "") && 
                                    !(property.Category.IndexOf(type) < 0));

            bool isNameMatch = (IsPropertyName(property.Name, type));

            if ( !isCategoryMatch )
            { return isNameMatch;}
            return true; 
        }

        /// <summary>
        /// This is a case-sensitive substring test, so "Name" matches both "Name" and "N5101A
        /// Name". Empty or null text never matches.
        /// </summary>
        protected bool IsPropertyName(string propertyName, string text)
        {
            return (text != null && !(text == "") && (!(propertyName.IndexOf(text) < 0)));
        }
        #endregion /* Protected Methods */
    }
}
