/*
 * Description attribute whose constructor argument is a resource key; on first read it is replaced
 * by the text RtfSR finds under that key.
 */
using System;
using System.ComponentModel;
namespace Agilent.SignalStudio.Hardware
{
    //用于属性的描述,对属性的描述存放于指定的过渡文件中
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class RtfDescriptionAttribute : Agilent.SignalStudio.PropertySupport.TextDescriptionAttribute
    {
        private bool replaced;
        public RtfDescriptionAttribute(string description) : 
            base(description)
        {
        }

        public override string Description
        {
            get
            {
                // The flag makes the lookup happen only once, and the looked-up text is stored in
                // DescriptionValue. That includes a null result when the key has no resource.
                if (!replaced)
                {
                    replaced = true;
                    DescriptionValue = RtfSR.GetString(base.Description);
                }
                return base.Description;
            }
        }
    }
}
