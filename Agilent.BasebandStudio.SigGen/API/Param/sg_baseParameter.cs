/*
 * Static, process-wide gate for parameter-change notifications: callers disable and re-enable
 * sending as a nested lock count, changes raised while locked are kept as one pending status, and
 * that status is sent once when the count returns to zero.
 */
namespace Agilent.BasebandStudio.SigGen.API.Param
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Xml.Serialization;

	[Serializable]
	public class sg_baseParameter
	{
		private static SigGenValueChangedEventHandler m_ParamChangedEvent;
		public static event SigGenValueChangedEventHandler ParamChangedEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_ParamChangedEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_ParamChangedEvent -= value; }
		}

        [XmlIgnore]
		public static bool ValueChangedEventEnable
		{
			get {return m_eventSendEnable;}
			set 
			{
				Boolean changed=false;
				if(value) 
				{
                    // Enabling undoes one disable, and the count is clamped at zero, so two
                    // disables followed by three enables end at 0.
                    m_lockCount--;
                    if(m_lockCount < 0) m_lockCount = 0;
				} 
				else 
				{
                    m_lockCount++;
				}
				if(m_lockCount == 0)
				{
					// Only a change from disabled to enabled flushes the pending status, and that
					// status is sent with a null sender.
					if(!m_eventSendEnable) changed=true;
					m_eventSendEnable = true;
				} 
				else 
				{
					m_eventSendEnable = false;
				}
				if(changed && m_lastStatusText != null && m_ParamChangedEvent != null) 
				{
					SigGenStatusArgs e = new SigGenStatusArgs();
					e.statusText = m_lastStatusText;
					m_ParamChangedEvent(null,e);
					m_lastStatusText = null;
				}
			}
		}

		protected internal void SendValueChangedEvent(string text)
		{
			if(m_eventSendEnable) 
			{
				if (m_ParamChangedEvent != null)
				{
					SigGenStatusArgs e = new SigGenStatusArgs();
					e.statusText = text;
					m_ParamChangedEvent(this,e);
				}
			} 
			else 
			{
				// While locked, an instance change stores a generic pending text instead of its
				// own text, so the later flush reports a single update.
				m_lastStatusText = "ForceUpdate";
			}
		}
		internal static void ForceSendValueChangedEvent(string text)
		{
			if(m_eventSendEnable) 
			{
				if (m_ParamChangedEvent != null)
				{
					SigGenStatusArgs e = new SigGenStatusArgs();
					e.statusText = text;
					m_ParamChangedEvent(null,e);
				}
			} 
			else 
			{
				m_lastStatusText = text;
			}
		}


        [XmlIgnore]
		protected static bool m_eventSendEnable=true;
        [XmlIgnore]
		protected internal static int m_lockCount=0;
		private static string m_lastStatusText=null;

	}
}
