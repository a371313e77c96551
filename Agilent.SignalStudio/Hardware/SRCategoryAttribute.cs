/*
 * A category attribute whose text CategoryAttribute obtains by passing the category string to
 * SR.GetString instead of its own lookup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.SignalStudio.Hardware
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category) : base(category)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return SR.GetString(value);
        }
    }
}
