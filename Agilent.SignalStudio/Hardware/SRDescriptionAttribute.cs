/*
 * Description attribute whose text is a key: the first read of Description replaces it with what
 * SR.GetString returns for that key, and later reads return that stored text.
 */
using System;
using System.ComponentModel;

namespace Agilent.SignalStudio.Hardware
{
    /// <summary>
    /// Makes property descriptions localizable by looking each key up in SR.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class SRDescriptionAttribute : DescriptionAttribute
    {
        private bool replaced;
        public SRDescriptionAttribute(string description) : base(description)
        {
        }

        public override string Description
        {
            get
            {
                if (!replaced)
                {
                    // Setting the flag before the lookup keeps the already-replaced text from
                    // being passed to SR.GetString again as a key.
                    replaced = true;
                    DescriptionValue = SR.GetString(base.Description);
                }
                return base.Description;
            }
        }
    }
}
