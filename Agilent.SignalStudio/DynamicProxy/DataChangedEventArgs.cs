/*
 * Event data naming a changed member and, optionally, its prior value, plus a Handled flag a
 * handler can set; all three stay writable after construction.
 */
using System;

namespace Agilent.SignalStudio.DynamicProxy
{
    public class DataChangedEventArgs : EventArgs
    {
        private string memberName;
        private object oldValue;
        /// <summary>
        /// Starts false in both constructors; neither constructor takes a value for it.
        /// </summary>
        private bool handled = false;

        public string MemberName
        {
            get
            {
                return memberName;
            }
            set
            {
                memberName = value;
            }
        }

        public object OldValue
        {
            get
            {
                return oldValue;
            }
            set
            {
                oldValue = value;
            }
        }

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public DataChangedEventArgs(string memberName, object oldValue)
        {
            this.memberName = memberName;
            this.oldValue = oldValue;
        }

        /// <summary>
        /// For changes with no known prior value; OldValue is then null.
        /// </summary>
        public DataChangedEventArgs(string memberName)
            : this(memberName, null) { }
    }
}
