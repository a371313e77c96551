using System;
using System.IO;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// The N5102A module behind the N5101A card. Its three FPGAs (SSIO, apps, I/O buffer) are
    /// reached through the SSIO serial link at the card's U2 base address; a register is addressed
    /// by FPGA, page, register length and register number. The SSIO FPGA configures itself, the
    /// other two are programmed through the link.
    /// </summary>
    public class N5102_DigBus_Device
    {
        #region [public members]
        // Status bits reported by pollStatusRegisters; kept here so every orchestrator shares them.
        public uint m_appsStatusMask;
        public uint m_iobuffStatusMask;

        public event N5102PollingStatusEventHandler PollingStatusEvent;
        #endregion

        #region [private constants and members]
        private const int NO_FPGA_SELECTED = -1;
        private const int SSIO_FPGA = (int)N5102Fpgas.N5102_SSIO_FPGA;
        private const int APPS_FPGA = (int)N5102Fpgas.N5102_APPS_FPGA;
        private const int IO_BUFF_FPGA = (int)N5102Fpgas.N5102_IO_BUFF_FPGA;
        // All control and status registers sit on page 1, 32 bits wide.
        private const uint REGISTER_PAGE = 1;
        private const uint REGISTER_LENGTH = 32;
        // First I/O buffer image with the hardware trigger.
        private const uint HW_TRIGGER_IOBUFF_VERSION = 2;

        private SSIO_HwDriver m_ssio;
        private N5101ASession m_session;
        private FpgaConfigInfo[] m_fpgaConfig;
        private int m_selectedFpga = NO_FPGA_SELECTED;
        private bool m_blanked = false;
        private uint m_appsStatus = 0;
        private uint m_iobuffStatus = 0;
        #endregion

        #region [constructors]
        public N5102_DigBus_Device(ushort baseAddress)
        {
            m_ssio = new SSIO_HwDriver(baseAddress);

            m_fpgaConfig = new FpgaConfigInfo[(int)N5102Fpgas.NUM_N5102_FPGAS];
            m_fpgaConfig[SSIO_FPGA] = config(0, true, 0, new VersionDetails[0]);
            m_fpgaConfig[APPS_FPGA] = config(1, false, (ushort)N5102ControlRegister.STATUS_REGISTER, new VersionDetails[0]);
            m_fpgaConfig[IO_BUFF_FPGA] = config(2, false, (ushort)N5102IoBufferRegister.IOBUFF_VERSION_REGISTER,
                                                new VersionDetails[] { new VersionDetails(HW_TRIGGER_IOBUFF_VERSION) });
        }

        private static FpgaConfigInfo config(int chipSelect, bool autoConfig, ushort statusAddr, VersionDetails[] versions)
        {
            FpgaConfigInfo info = new FpgaConfigInfo();
            info.SSIO_chip_select = chipSelect;
            info.auto_config = autoConfig;
            info.status_addr = statusAddr;
            info.status_length = (ushort)REGISTER_LENGTH;
            info.component_type = ComponentType.XILINX;
            info.num_versions = versions.Length;
            info.versions = versions;
            return info;
        }
        #endregion

        #region [session and link]
        /// <summary>
        /// Null when no session was given. A new session may talk to a link in any state, so the
        /// next register access selects its FPGA again.
        /// </summary>
        public N5101ASession Session
        {
            get { return m_session; }
            set
            {
                m_session = value;
                m_ssio.Session = value;
                m_selectedFpga = NO_FPGA_SELECTED;
            }
        }

        /// <summary>
        /// Wakes the SSIO slave out of any state and resets the link.
        /// </summary>
        public void reset()
        {
            m_ssio.wake_up();
            m_selectedFpga = NO_FPGA_SELECTED;
        }

        /// <summary>
        /// Resets the link to its idle state, e.g. after the card's U2 image was loaded again.
        /// </summary>
        public void idle()
        {
            m_ssio.reset();
            m_selectedFpga = NO_FPGA_SELECTED;
        }

        private bool HasOpenSession
        {
            get { return m_session != null && m_session.IsOpen; }
        }
        #endregion

        #region [register access]
        private void selectFpga(int fpga)
        {
            if (fpga != m_selectedFpga)
            {
                m_ssio.select_device(m_fpgaConfig[fpga].SSIO_chip_select);
                m_selectedFpga = fpga;
            }
        }

        internal void writeRegister(int fpga, uint page, uint length, uint reg, uint value)
        {
            selectFpga(fpga);
            m_ssio.select_page(page);
            m_ssio.set_register_length(length);
            m_ssio.register_write(reg, value);
        }

        /// <summary>
        /// False when the FPGA does not answer: no session, no module on the link, or an FPGA that
        /// is not configured.
        /// </summary>
        internal unsafe bool readRegister(int fpga, uint page, uint length, uint reg, out uint value)
        {
            uint data = 0;
            bool ok = false;
            if (HasOpenSession)
            {
                selectFpga(fpga);
                m_ssio.select_page(page);
                m_ssio.set_register_length(length);
                ok = m_ssio.register_read(reg, &data) == (int)SSIO_Error.SSIO_ERR__NO_ERR;
            }
            value = data;
            return ok;
        }

        private bool readStatus(int fpga, out uint value)
        {
            return readRegister(fpga, REGISTER_PAGE, m_fpgaConfig[fpga].status_length,
                                m_fpgaConfig[fpga].status_addr, out value);
        }
        #endregion

        #region [module state]
        /// <summary>
        /// The module is connected when its SSIO FPGA answers on the link.
        /// </summary>
        public bool IsConnected()
        {
            uint status;
            return readStatus(SSIO_FPGA, out status);
        }

        public bool IsAppsFpgaLoaded()
        {
            uint status;
            return readStatus(APPS_FPGA, out status);
        }

        /// <summary>
        /// True when the loaded I/O buffer image is at least the version with the hardware
        /// trigger.
        /// </summary>
        public bool isFpgaUpdated()
        {
            uint version;
            FpgaConfigInfo info = m_fpgaConfig[IO_BUFF_FPGA];
            return readStatus(IO_BUFF_FPGA, out version) && version >= info.versions[info.num_versions - 1].version;
        }

        /// <summary>
        /// Blanking disables the module's output drivers.
        /// </summary>
        public void blankStatus(bool blank)
        {
            m_blanked = blank;
            writeRegister(APPS_FPGA, REGISTER_PAGE, REGISTER_LENGTH,
                          (uint)N5102ControlRegister.IOBUFF_DISABLE_OUTPUT_REGISTER, blank ? 1u : 0u);
        }

        public bool getBlankingStatus()
        {
            return m_blanked;
        }

        /// <summary>
        /// Reads both status registers and keeps them as the last seen state, without reporting.
        /// </summary>
        public void flushStatusRegisters()
        {
            readStatusRegisters(out m_appsStatus, out m_iobuffStatus);
        }

        /// <summary>
        /// Reports the enabled status bits that were set since the last read, or a lost link.
        /// </summary>
        public void pollStatusRegisters()
        {
            uint apps, iobuff;
            string message = null;

            if (!readStatusRegisters(out apps, out iobuff))
            {
                message = N5102StatusEventArgs.N5102CableDisconnected;
            }
            else
            {
                uint newApps = apps & m_appsStatusMask & ~(m_appsStatus & m_appsStatusMask);
                uint newIobuff = iobuff & m_iobuffStatusMask & ~(m_iobuffStatus & m_iobuffStatusMask);
                if (newApps != 0)
                    message = "N5102A status: " + (N5102StatusBits)newApps;
                else if (newIobuff != 0)
                    message = "N5102A I/O buffer status: " + (N5102IobuffStatusBits)newIobuff;
                m_appsStatus = apps;
                m_iobuffStatus = iobuff;
            }

            if (message != null && PollingStatusEvent != null)
            {
                PollingStatusEvent(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, message));
            }
        }

        private bool readStatusRegisters(out uint apps, out uint iobuff)
        {
            bool ok = readRegister(APPS_FPGA, REGISTER_PAGE, REGISTER_LENGTH, (uint)N5102ControlRegister.STATUS_REGISTER, out apps);
            ok &= readRegister(IO_BUFF_FPGA, REGISTER_PAGE, REGISTER_LENGTH, (uint)N5102IoBufferRegister.IOBUFF_STATUS_REGISTER, out iobuff);
            return ok;
        }
        #endregion

        #region [FPGA loading]
        /// <summary>
        /// Loads the apps image for the data direction and the I/O buffer image for the logic
        /// type, port and signal set from the assembly's resources.
        /// </summary>
        public bool LoadFPGAs(bool output, string logic, string port, int signalSet)
        {
            string direction = output ? "out" : "in";
            try
            {
                LoadFpgaFile("N5102_Control.apps_fpga_" + direction + ".bit", true, false);
                LoadFpgaFile("N5102_Control." + logic.ToLower() + "_" + port.ToLower() + "_" + signalSet + "_" +
                             direction + "_io_buffer.bit", false, false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Debug load: apps_fpga_out.txt (or apps_fpga_in.txt) in the working directory names the
        /// apps image file on its first line and the I/O buffer image file on its second.
        /// </summary>
        public bool LoadFPGAsManual(bool output, string logic, string port, int signalSet)
        {
            try
            {
                string[] files = File.ReadAllLines(output ? "apps_fpga_out.txt" : "apps_fpga_in.txt");
                LoadFpgaFile(files[0].Trim(), true, true);
                LoadFpgaFile(files[1].Trim(), false, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Streams an image (an assembly resource, or a file when fromFile) into the apps or the
        /// I/O buffer FPGA and checks that the FPGA answers afterwards.
        /// </summary>
        public void LoadFpgaFile(string name, bool appsFpga, bool fromFile)
        {
            int fpga = appsFpga ? APPS_FPGA : IO_BUFF_FPGA;
            Stream image = fromFile ? File.OpenRead(name) : typeof(N5102_DigBus_Device).Assembly.GetManifestResourceStream(name);
            if (image == null)
            {
                throw new ApplicationException("The FPGA image " + name + " is not available.");
            }

            using (image)
            {
                selectFpga(fpga);
                m_ssio.transfer_prog(image, m_fpgaConfig[fpga].component_type == ComponentType.XILINX);
            }

            uint status;
            if (!readStatus(fpga, out status))
            {
                throw new ApplicationException("The FPGA image " + name + " did not configure the N5102A.");
            }
        }
        #endregion
    }
}
