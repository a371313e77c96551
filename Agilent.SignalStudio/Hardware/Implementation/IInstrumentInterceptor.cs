/*
 * Interceptor contract with get and set immediacy switches, a HashNameNumValue Hashtable, and
 * events for before and after data changes.
 */
using System.Collections;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    public interface IInstrumentInterceptor
    {
        bool ImmediacyGet { get; set; }
        bool ImmediacySet { get; set; }

        Hashtable HashNameNumValue { get; }

        event Agilent.SignalStudio.DynamicProxy.DataChangedEventHandler BeforeDataChanged;
        event Agilent.SignalStudio.DynamicProxy.DataChangedEventHandler AfterDataChanged;
    }
}
