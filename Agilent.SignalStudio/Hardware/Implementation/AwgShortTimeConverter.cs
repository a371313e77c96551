/*
 * Sets MinimumPreceisionPos to 14 on the inherited numeric control, but only when that control is
 * an SGShortTimeNumericControl.
 */
namespace Agilent.SignalStudio.Hardware.Implementation
{
    using Agilent.SignalStudio.PropertySupport;
    using System.Windows.Forms;

    public class AwgShortTimeConverter : SGShortTimeConverter
    {
        public AwgShortTimeConverter()
        {
            SGShortTimeNumericControl n = this.numeric as SGShortTimeNumericControl;

            if (n != null) n.MinimumPreceisionPos = 14;
        }
    }
}
