/*
 * Contract for an instrument interceptor. It exposes separate get and set immediacy flags, a
 * read-only hashtable, and events raised before and after data changes.
 */
using System.Collections;
using Agilent.SignalStudio.DynamicProxy;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	public interface IInstrumentInterceptor 
	{
		bool ImmediacyGet { get; set; }
        bool ImmediacySet { get; set; }
        Hashtable HashNameNumValue { get; }

        event DataChangedEventHandler BeforeDataChanged;
        event DataChangedEventHandler AfterDataChanged;
	}
}
