using Agilent.BasebandStudio.Licensing2;
using Agilent.BasebandStudio.Visa;
using System;
using System.Collections;
using System.ComponentModel;


namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// This class implements properties for PropertyGrid on the Connection Panel and Instrument Details popup
    /// For information about PropertyBag see http://www.codeproject.com/csharp/handling_arrays.asp
    /// </summary>
    public abstract class HwSystemPropertyBag : PropertyBag
    {
        private   Hashtable _optionsDescription;
        
        /// <summary>
        /// This method is called to setup headers needed for system properties. It called prior to
        /// method AddHwSystemProperties
        /// </summary>
        protected abstract void Initialize();
        
        /// <summary>
        /// This method should add hw specific properties
        /// </summary>
        protected abstract void AddHwSystemProperties();
        
        /// <summary>
        /// This method should return tvalue for the property 
        /// </summary>
        protected abstract string GetHwSystemPropertyValue(PropertySpec property);

        /// <summary>
        /// If m_showConnectionOnly is true system properties should be displayed in first section
        /// otherwise it should be second section
        /// The headers m_systemPropertiesHeader and m_connectionHeader are setup in the HwSystem
        /// using the Initialize method
        /// </summary>
        protected string m_connectionHeader = "System Details";         // Used by connection panel
        protected string m_systemPropertiesHeader = "1. System Details";
        protected Base_HwSystem m_hwSystem = null;
        private bool m_isRefreshing = false;
        private bool m_showConnectionOnly = false;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="hwSystem">reference to one of HW Systems</param>
        /// <param name="showConnectionOnly">determines what details should be displayed</param>
        public HwSystemPropertyBag(Base_HwSystem hwSystem, bool showConnectionOnly)
        {
            m_hwSystem = hwSystem;
            m_showConnectionOnly = showConnectionOnly;
            // Initialize runs first because AddSystemProperties and the derived property builders
            // read the headers it sets. It runs before the derived constructor body, so it can
            // only rely on field initializers, not on state the derived constructor sets.
            Initialize();
            this.GetValue += new PropertySpecEventHandler(this.GetPropertyValue);
            // The list is rebuilt from empty so that only the properties added below exist when
            // the read-only pass runs.
            Properties.Clear();
            AddSystemProperties();
            AddHwSystemProperties();
            // Every property is marked read-only after all of them are added. A property added
            // after construction would miss this pass.
            for (int i = 0; i < Properties.Count; ++i)
            {
                Properties[i].Attributes = new Attribute[] {ReadOnlyAttribute.Yes};
            }
        }



        protected bool ShowConnectionOnly
        {
            get
            {
                return m_showConnectionOnly;
            }
        }

        /// <summary>
        /// This property is intended to display messages like 'Connecting to...', 'Refreshing...'
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return m_isRefreshing;
            }
            set
            {
                m_isRefreshing = value;
            }
        }

        /// <summary>
        /// call back used to get properties
        /// </summary>
        public void GetPropertyValue(object sender, PropertySpecEventArgs e)
        {
            // In connection-only mode every entry shares m_connectionHeader, so routing must go by
            // name. The system entries carry the "System " prefix for this.
            if (ShowConnectionOnly)
            {
                e.Value = IsPropertyName(e.Property.Name, "System") ? GetSystemPropertyValue(e.Property) : GetHwSystemPropertyValue(e.Property);
            }
            else
            {
                // In full mode the system entries sit under m_systemPropertiesHeader ("1. System
                // Details"), so a category containing "System" routes them. A name containing
                // "System" also routes there.
                e.Value = IsPropertyOfType(e.Property, "System") ? GetSystemPropertyValue(e.Property) : GetHwSystemPropertyValue(e.Property);
            }
        }

        protected void AddSystemProperty(string propertyName)
        {
            Properties.Add(new PropertySpec(propertyName, typeof (string),m_systemPropertiesHeader));
        }

        /// <summary>
        /// This method adds common system properties shown in the Connection panel and Instrument details
        /// </summary>
        void AddSystemProperties()
        {
            string header = ShowConnectionOnly ? m_connectionHeader : m_systemPropertiesHeader;
            // Connection-only mode prefixes names because all devices share one header. The prefix
            // keeps entries distinct and lets GetPropertyValue route by name.
            string text =   ShowConnectionOnly ? "System " : "";
            Properties.Add(new PropertySpec(text + "Name", typeof (string),header));
            Properties.Add(new PropertySpec(text + "Description", typeof (string),header));
        }

        /// <summary>
        /// This method gets the common system properties values
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        protected virtual string GetSystemPropertyValue(PropertySpec property)
        {
            string result = "N/A";
            // Name is tested before Description. Neither label contains the other, so the order
            // does not change the result.
            if (IsPropertyName(property.Name, "Name"))
            {
                result = m_hwSystem == null ? "N/A" : m_hwSystem.Name;
            }
            else if (IsPropertyName(property.Name, "Description"))
            {
                result = m_hwSystem == null ? "N/A" : m_hwSystem.SystemDescription;
            }
            return result;
        }


        /// <summary>
        /// This method adds N5101A properties
        /// </summary>
        /// <param name="groupNumber">
        /// This number will be added to the group Header. For example N5101A can be displayed in the second group
        /// when PXB is not inlued in the HwSystem
        /// </param>
        protected void AddN5101AProperties(int groupNumber)
        {
            // Group numbers order the sections in full mode. For example, groupNumber 2 gives "2.
            // N5101A Details". Connection-only mode shows just the name.
            string header = ShowConnectionOnly ? m_connectionHeader : groupNumber + ". N5101A Details";
            string text = ShowConnectionOnly ? "N5101A " : "";
            Properties.Add(new PropertySpec(text + "Name", typeof (string),header));
            if (!ShowConnectionOnly)
            {
                Properties.Add(new PropertySpec(text + "Description", typeof (string),header));
                Properties.Add(new PropertySpec( text + "PCI Card Bar Code", typeof (string),header));
            }

        }

        /// <summary>
        /// This method adds properties for VISA devices like PXA, PXB or PSG
        /// It is called AddHwSystemProperties() method of every HW System
        /// </summary>
        /// <param name="groupNumber">
        /// This number will be added to the group Header. For example PXA properties header 
        /// can start with 2 if N5101A is not inlued in the HwSystem
        /// </param>
        /// <param name="visaDeviceHeader">PXA, PXB, PSG</param>
        /// <param name="visa">reference to the instrument object </param>
        protected void AddVisaDeviceProperties(int groupNumber, string visaDeviceHeader, VisaDeviceResource visa)
        {
            string header;
            if (ShowConnectionOnly)
                header = m_connectionHeader;
            else
            {
                header = groupNumber + ". " + visaDeviceHeader;
                header += " Details: ";
                // The model and serial are appended only when the instrument reported a real
                // model.
                if (visa != null && visa.ModelNumber.CompareTo("Not available") != 0)
                {
                    header = header + visa.ModelNumber + "-" + visa.SerialNumber;
                }
            }
            string text = ShowConnectionOnly ? visaDeviceHeader + " " : "";
            Properties.Add(new PropertySpec(text + "Connection", typeof(string), header));
            if (!ShowConnectionOnly)
            {
                Properties.Add(new PropertySpec(text + "Model Number", typeof (string),header));
                Properties.Add(new PropertySpec(text + "Serial Number", typeof (string),header));
                Properties.Add(new PropertySpec(text + "Firmware Revision", typeof (string),header));
            }
            // Options are added in both modes under their own sub-header.
            AddVisaDeviceOptionsList(groupNumber, visa,visaDeviceHeader );
        }

        /// <summary>
        /// This method gets values for VISA devices like PXA, PXB or PSG
        /// It is called GetHwSystemPropertyValue() method of every HW System
        /// </summary>
        protected string GetVisaDevicePropertyValue(string propertyName, VisaDeviceResource visa, string visaDeviceDescription)
        {
            string result = "N/A";
            if (IsPropertyName(propertyName, "Connection"))
            {
                // Connection is answered even while refreshing. A null visa is shown as a
                // simulated device.
                result = visa == null ? "<Simulated " + visaDeviceDescription + ">" : visa.Address.VisaResourceName;
            }
            else
            {
                // While refreshing, every other field shows "Refreshing..." instead of querying
                // the instrument.
                if (m_isRefreshing)
                    result = "Refreshing...";
                else if (IsPropertyName(propertyName, "Model Number"))
                {
                    result = visa == null ? "N/A" : visa.ModelNumber;
                }
                else if (IsPropertyName(propertyName, "Serial Number"))
                {
                    result = visa == null ? "N/A" : visa.SerialNumber;
                }
                else if (IsPropertyName(propertyName, "Firmware Revision"))
                {
                    result = visa == null ? "N/A" : visa.FirmwareRevision;
                }
                else if (IsPropertyName(propertyName, "Options"))
                {
                    result = visa == null ? "N/A" : visa.OptionsList;
                }
                else
                {
                    result = "N/A";
                }
                
            }
            return result;
        }

        /// <summary>
        /// This method adds items to Properties in order to display option names
        /// </summary>
        /// <param name="groupNum">the same as in the AddVisaDeviceProperties</param>
        /// <param name="visa"></param>
        /// <param name="visaDeviceDescription"></param>
        protected void AddVisaDeviceOptionsList(int groupNum, VisaDeviceResource visa, string visaDeviceDescription)
        {
            // No options section is built for a simulated device or one whose model is unknown.
            if (visa == null || visa.ModelNumber.CompareTo("Not available") == 0)
                return;
            // The sub-header nests under the device group. For example, groupNum 3 gives "3.1.
            // Options: " followed by the model, "-" and the serial.
            string header = groupNum.ToString() + ".1. Options: ";
            header += (visa == null ? "N/A" : visa.ModelNumber);
            header += "-";
            header += (visa == null ? "N/A" : visa.SerialNumber);
            if (visa == null)
            {
                Properties.Add(new PropertySpec("N/A", typeof(string), header));
            }
            else
            {
                // When the system supports the licensing service, option names and descriptions
                // come from it. Otherwise they come from the instrument's own option string.
                if (m_hwSystem.SupportsLicenseProvider2_lic2())
                {
                    ILicenseProvider2 provider = LicenseProvider2.CreateInstance();
                    // Each call replaces the stored option map, so later description lookups use
                    // the map from the most recent device added.
                    _optionsDescription = provider.GetInstrumentOptionHash(visa.Name);
                    string[] optKeys = provider.GetOptionKeys();
                    for(int i = 0; i<optKeys.Length; i++)
                    {
                        Properties.Add(new PropertySpec(optKeys[i].ToString(), typeof(string),header,  _optionsDescription[optKeys[i]].ToString()));
                    }
                    
                }
                else
                {
                    _optionsDescription = new Hashtable();
                    // The option string is split on commas only, with no trimming. Each piece
                    // becomes both the key and its own description.
                    string[] visaOptions = visa.OptionsList.Split(new char[] { ',' });
                    foreach(string option in visaOptions)
                    {
                        // Hashtable.Add throws on a repeated key, so the option string must not
                        // list an option twice.
                        _optionsDescription.Add(option, option);
                        Properties.Add(new PropertySpec(option, typeof(string), header));

                    }
                }
            }
         }
        
        /// <summary>
        /// This method gets the option description.
        /// Currently this method will be called for options that are not defined in the "Options.xml" file
        /// </summary>
        protected string GetVisaDeviceOptionDescr(string propertyName, VisaDeviceResource visa)
        {
            string result = "External Waveform License";
            // If no map is stored or the option is not in it, the default text is returned.
            if (_optionsDescription == null || !_optionsDescription.ContainsKey(propertyName))
                return result;
            IDictionaryEnumerator enumerator = _optionsDescription.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Key.Equals(propertyName))
                {
                    return enumerator.Value.ToString();
                }
            }

            return result;

        }

        /// <summary>
        /// This method return true if property Category is the same as type parameter
        /// </summary>
        protected bool IsPropertyOfType(PropertySpec property, string type)
        {
            // A match on either the category or the name counts.
            bool result = type != null && type != "" && property.Category != null && property.Category != "" && property.Category.IndexOf(type) >= 0;
            bool nameResult = IsPropertyName(property.Name, type);
            return result ? result : nameResult;
        }

        /// <summary>
        /// This strings checks property name
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        protected bool IsPropertyName(string propertyName, string text)
        {
            // This is a substring test, not equality. "System Name" matches "Name", and an empty
            // or null text never matches.
            return text != null && text != "" && propertyName.IndexOf(text) >= 0 ? true : false;
        }
    }
}
