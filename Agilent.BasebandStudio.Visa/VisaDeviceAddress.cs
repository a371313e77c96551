/*
 * Wraps a VISA resource name as a serializable Address, passing it to the base as a one-element
 * array and keeping it for a read-only property.
 */
using System;

namespace Agilent.BasebandStudio.Visa
{
    [Serializable]
    public class VisaDeviceAddress : Address
    {
        private string _VisaResourceName;

        public VisaDeviceAddress(string visaResourceName)
            :base(new object[] { visaResourceName })
        {
            _VisaResourceName = visaResourceName;
        }

        public string VisaResourceName
        {
            get { return _VisaResourceName; }
        }
    }
}
