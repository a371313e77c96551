using System;
using System.Collections;
using Agilent.SignalStudio.DynamicProxy;

namespace Agilent.SignalStudio.Hardware.Implementation {
    /// <summary>
    /// The Instrument Setup.
    /// </summary>
    public sealed class InstrumentSetupPro : IInstrumentSetup {
        #region Public Members

        /// <summary>
        /// The underlying proxy object.
        /// </summary>
        public Instrument Proxy {
            get {
                return proxy;
            }
        }

        /// <summary>
        /// The instance of the interceptor.
        /// </summary>
        public IInstrumentInterceptor Interceptor {
            get {
                return interceptor;
            }
        }

        /// <summary>
        /// The target instrument being proxied.
        /// </summary>
        public Instrument Target {
            get {
                return target;
            }
        }
        #endregion
        
        #region Public Events
        /// <summary>
        /// Notifies the client that this instrument setup (<see cref="InstrumentSetup"/>) has been updated.
        /// </summary>
        public event UpdateInstrumentEventHandler BeforeFromInstrument;
        /// <summary>
        /// Notifies the client that this instrument setup (<see cref="InstrumentSetup"/>) has been updated.
        /// </summary>
        public event UpdateInstrumentEventHandler AfterFromInstrument;
        /// <summary>
        /// Notifies the client that this instrument setup (<see cref="InstrumentSetup"/>) has been updated.
        /// </summary>
        public event UpdateInstrumentEventHandler BeforeToInstrument;
        /// <summary>
        /// Notifies the client that this instrument setup (<see cref="InstrumentSetup"/>) has been updated.
        /// </summary>
        public event UpdateInstrumentEventHandler AfterToInstrument;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentSetupPro"/> class.
        /// </summary>
        /// <param name="target">The target instrument.</param>

        public InstrumentSetupPro(Instrument target) {
            if (target == null) {
                throw new ArgumentNullException("target");
            }

            this.target = target;
            // This variant uses the Pro interceptor, and the generated type name gets a different
            // prefix from InstrumentSetup.
            this.interceptor = new InstrumentInterceptorPro(this);

            // Create a new dynamic proxy
            ProxyGenerator generator = Dynamic.GetProxyGenerator();
            // For a target type named X, this gives "RuntimeProxyX".
            String name = "RuntimeProxy" + target.GetType().Name;
            Type type = generator.GetType(target.GetType(), interceptor.GetType(), name);
            proxy = Activator.CreateInstance(
                      type, new Object[] { target, this.interceptor }) as Instrument;
        }

        #endregion

        #region Interface Members
        /// <summary>
        /// Updates this insturment setup (<see cref="InstrumentSetup"/>) to the data of the target instrument.
        /// </summary>
        public void UpdateFromInstrument() {
            // No properties are copied here. Listeners are only notified, and the event args carry
            // a null property list, so handlers must not assume PropertyInfoList is set.
            if (BeforeFromInstrument != null) {
                BeforeFromInstrument(this, new UpdateInstrumentEventArgs(null));
            }

            if (AfterFromInstrument != null) {
                AfterFromInstrument(this, new UpdateInstrumentEventArgs(null));
            }
        }
        
        /// <summary>
        /// Updates the target instrument (<see cref="Instrument"/>) to the data of this instrument setup (<see cref="InstrumentSetup"/>).
        /// </summary>
        public void UpdateToInstrument() {
            // This pushes nothing to the device. It only raises the two events, passing a null
            // property list.
            if (BeforeToInstrument != null) {
                BeforeToInstrument(this, new UpdateInstrumentEventArgs(null));
            }
            if (AfterToInstrument != null) {
                AfterToInstrument(this, new UpdateInstrumentEventArgs(null));
            }
        }

        #endregion
        #region Private Members
        /// <summary>
        /// The instrument, which is represented by this setup.
        /// </summary>
        private Instrument proxy;

        /// <summary>
        /// The instrument interceptor.
        /// </summary>
        private IInstrumentInterceptor interceptor;

        /// <summary>
        /// The target instrument.
        /// </summary>
        private Instrument target;
        #endregion


    }

    /// <summary>
    /// The EventArgs subclass that is passed with UpdateInstrumentEventHandler.
    /// </summary>
    public class UpdateInstrumentEventArgs : EventArgs {
        /// <summary>
        /// The PropertyInfoList is an ArrayList of the properties of the proxy and target instruments.
        /// </summary>
        public ArrayList PropertyInfoList {
            get {
                return propertyInfoList;
            }
        }

        /// <summary>
        /// UpdateInstrumentEventArgs constructor.
        /// </summary>
        /// <param name="propertyInfoList"></param>
        public UpdateInstrumentEventArgs(ArrayList propertyInfoList) {
            // The list is stored as given, with no copy, and may be null.
            this.propertyInfoList = propertyInfoList;
        }

        private ArrayList propertyInfoList = null;
    }
}
