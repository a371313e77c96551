namespace Agilent.BasebandStudio.HwSystem
{
    public class N6030aTestConnection
    {
        public N6030aTestConnection()
        {
        }

        #region Public methods
        /// <summary>
        /// Tests connection with the N6030a Wideband Arb Source
        /// </summary>
        /// <param name='address'>VISA resource string to test, like  TCPIP0::10.0.0.5::inst0::INSTR</param>
        virtual public bool Test(string address)
        {
            return true;
        }

        /// <summary>
        /// Gets properties of the N6030a Wideband Arb Source (all parameters but the address are "out")
        /// </summary>
        virtual public bool GetProperties(string address, out string modelNumber, out string manufacturer,
            out string serialNumber, out string firmwareRevision, out string optionsList)
        {
            modelNumber = "N6030A";
            manufacturer = "Keysight Technologies";
            serialNumber = "";
            firmwareRevision = "";
            optionsList = "";
            return true;
        }
        #endregion
    }
}
