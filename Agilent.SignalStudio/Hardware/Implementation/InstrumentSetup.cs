using System;
using System.Collections;
using System.Reflection;
using Agilent.SignalStudio.DynamicProxy;

namespace Agilent.SignalStudio.Hardware.Implementation {
    /// <summary>
    /// The Instrument Setup.
    /// </summary>
    public sealed class InstrumentSetup : IInstrumentSetup {
        #region Public Members

        /// <summary>
        /// Notifies the client that this instrument setup (<see cref="InstrumentSetup"/>) has been updated.
        /// Important: Event raised BEFORE setting the properties of the Proxy instrument.
        /// </summary>
        public event UpdateInstrumentEventHandler BeforeFromInstrument;

        /// <summary>
        /// Notifies the client that this instrument setup (<see cref="InstrumentSetup"/>) has been updated.
        /// Important: Event raised AFTER setting the properties of the Proxy instrument.
        /// </summary>
        public event UpdateInstrumentEventHandler AfterFromInstrument;

        /// <summary>
        /// Notifies the client that this instrument setup (<see cref="InstrumentSetup"/>) has been updated.
        /// Important: Event raised BEFORE setting the properties of the target instrument.
        /// </summary>
        public event UpdateInstrumentEventHandler BeforeToInstrument;

        /// <summary>
        /// Notifies the client that this instrument setup (<see cref="InstrumentSetup"/>) has been updated.
        /// Important: Event raised AFTER setting the properties of the target instrument.
        /// </summary>
        public event UpdateInstrumentEventHandler AfterToInstrument;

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

        /// <summary>
        /// Gets and sets the immediacy setting for this instance.
        /// </summary>
        public bool ImmediacySet {
            get {
                return Interceptor.ImmediacySet;
            }
            set {
                Interceptor.ImmediacySet = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentSetup"/> class.
        /// </summary>
        /// <param name="target">The target instrument.</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="target"/> is null.
        /// </exception>
        public InstrumentSetup(Instrument target) {
            if (target == null) {
                throw new ArgumentNullException("target");
            }

            this.target = target;
            interceptor = new InstrumentInterceptor(this);

            // Create a new dynamic proxy
            ProxyGenerator generator = Dynamic.GetProxyGenerator();
            String name = "Runtime" + target.GetType().Name;
            Type type = generator.GetType(target.GetType(), interceptor.GetType(), name);
            proxy = Activator.CreateInstance(type, new Object[] { target, interceptor }) as Instrument;
        }

        #endregion

        #region Interface Members
        /// <summary>
        /// Updates this insturment setup (<see cref="InstrumentSetup"/>) to the data of the target instrument.
        /// </summary>
        public void UpdateFromInstrument() {
            // The sync runs only when the instrument answers the identity query with a non-empty
            // reply; otherwise nothing is copied and neither event is raised.
            String idn = String.Empty;

            idn = target.Query("*idn?");
            if (idn != null && idn != String.Empty) {
                // Immediate set is turned off so that writing values into the proxy does not push
                // them straight back to the device. The old setting is restored afterwards.
                Boolean setting = interceptor.ImmediacySet;
                interceptor.ImmediacySet = false;

                // Because we overrode the property get intercepter,
                // we need to get the PropertyInfo from the target Instrument.
                PropertyInfo[] propertyInfo = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                // Address and TimeOutInMS are left out, so the connection settings are never
                // copied between target and proxy.
                ArrayList filteredPropertyInfo = FilterPropertyInfo(propertyInfo);

                // Notify the client
                if (BeforeFromInstrument != null) {
                    // Listeners receive the same filtered list that the copy loop then walks, so
                    // they see exactly which properties will be touched.
                    BeforeFromInstrument(this, new UpdateInstrumentEventArgs(filteredPropertyInfo));
                }
                
                // Have the property setters set the values into the proxy
                // without causing the proxy device to be updated.
                try {
                foreach (PropertyInfo property in filteredPropertyInfo) {
                    // Properties without both a getter and a setter are skipped, since they can't
                    // be copied in either direction.
                    if (property.CanRead && property.CanWrite) {
                        Object obj = property.GetValue(target, null);
                        property.SetValue(proxy, obj, null);
                    }
                }

                } finally {
                    // Immediate set is restored even if a getter or setter throws above.
                    interceptor.ImmediacySet = setting;
                }

                // Notify the client
                if (AfterFromInstrument != null) {
                    // This is raised only after the proxy holds every copied value and immediate
                    // set has been restored.
                    AfterFromInstrument(this, new UpdateInstrumentEventArgs(filteredPropertyInfo));
                }
            }
        }
        
        /// <summary>
        /// Updates the target instrument (<see cref="Instrument"/>) to the data of this instrument setup (<see cref="InstrumentSetup"/>).
        /// </summary>
        public void UpdateToInstrument() {
            String idn = String.Empty;

            // This uses the same identity check as the read direction. A null or empty reply turns
            // the whole push into a no-op with no events.
            idn = target.Query("*idn?");

            if (idn != null && idn != String.Empty) {
                // This direction suspends immediate get instead of immediate set, so reading
                // values from the proxy does not trigger fresh queries to the device.
                Boolean setting = Interceptor.ImmediacyGet;
                Interceptor.ImmediacyGet = false;

                PropertyInfo[] propertyInfo = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                // Filter some pre-known devices properties.
                ArrayList filteredPropertyInfo = FilterPropertyInfo(propertyInfo);

                //Notify the client
                if (BeforeToInstrument != null) {
                    BeforeToInstrument(this, new UpdateInstrumentEventArgs(filteredPropertyInfo));
                }

                // Have the property setters set the values into the target instrument
                try {
                foreach (PropertyInfo property in filteredPropertyInfo) {
                    // A value is written to the device only if its Active note is set and its
                    // ReadOnly note is not. Both notes are looked up on the proxy by property
                    // name.
                    if (property.CanRead && property.CanWrite && PropertySupport.ActiveNote.GetValue(proxy, property.Name) && !PropertySupport.ReadOnlyNote.GetValue(proxy, property.Name)) {
                        Object obj = property.GetValue(proxy, null);
                        property.SetValue(target, obj, null);
                    }
                }

                } finally {
                    // As in the read direction, this restore runs even if the loop throws.
                    Interceptor.ImmediacyGet = setting;
                }

                //Notify the client
                if (AfterToInstrument != null) {
                    AfterToInstrument(this, new UpdateInstrumentEventArgs(filteredPropertyInfo));
                }

            }
        }

        #endregion
        #region Private Members
        /// <summary>
        /// The names are compared by exact, case-sensitive equality with PropertyInfo.Name.
        /// </summary>
        private String[] excludedProperty = new String[] {"Address", "TimeOutInMS" };

        /// <summary>
        /// This returns the properties in their original order, without any whose name is in
        /// excludedProperty. An empty input gives an empty list.
        /// </summary>
        private ArrayList FilterPropertyInfo (PropertyInfo[] propertyInfo)
        {
            ArrayList al = new ArrayList(propertyInfo.Length);
            bool excluded;
            int i;	
            foreach (PropertyInfo pi in propertyInfo)
            {
                excluded = false;
                // integrate all properties which are not filtered
                for (i = 0; i < excludedProperty.Length; i++)
                {
                    if (excludedProperty[i] == pi.Name)
                    {
                        excluded = true;
                        break;
                    }
                }
                if (!excluded)
                {
                    al.Add(pi);
                }
            }
            return al;
        } //end FilterPropertyInfo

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
}
