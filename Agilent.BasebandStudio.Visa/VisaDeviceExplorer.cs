using System;
using System.Text;

namespace Agilent.BasebandStudio.Visa
{
    /// <summary>
    /// Class providing ResourceList objects for VisaDeviceResource
    /// objects.  Each type of resource the VISA driver can find can be
    /// queried for.
    /// </summary>
    public class VisaDeviceExplorer
    {
        /// <summary>
        /// Cuts the buffer at the first zero byte. If no zero byte exists, IndexOf returns -1 and
        /// GetString throws.
        /// </summary>
        private static string BufferToString(byte[] buffer)
        {
            int endOfStrIdx = Array.IndexOf(buffer, (byte)0);
            return System.Text.Encoding.ASCII.GetString(buffer, 0, endOfStrIdx);
        }   

        /// <summary>
        /// Makes a Resource or discovery request, returning a ResourceList of VisaDeviceResources
        /// that match the query.
        /// </summary>
        /// <returns></returns>
        public static ResourceList DiscoverGPIBResources()
        {
            return Discover("GPIB?*INSTR");
        }

        /// <summary>
        /// Makes a Resource or discovery request, returning a ResourceList of VisaDeviceResources
        /// that match the query.
        /// </summary>
        /// <returns></returns>
        public static ResourceList DiscoverLANResources()
        {
            return Discover("TCPIP?*INSTR");
        }

        public static ResourceList DiscoverLANSocketResources()
        {
            return Discover("TCPIP?*SOCKET");
        }

        public static ResourceList DiscoverUSBResources()
        {
            return Discover("USB?*INSTR");
        }

        /// <summary>
        /// Makes a Resource or discovery request, returning a ResourceList of VisaDeviceResources
        /// that match the query.
        /// </summary>
        /// <param name="interfaceExpression"></param>
        /// <returns></returns>
        private static ResourceList Discover(string interfaceExpression)
        {
            int status;
            ResourceList resList = new ResourceList();

            //  Open default resource manager side.
            uint defaultRMSessionHandle;

            status = VisaInterop.OpenDefaultRM(out defaultRMSessionHandle);
            VisaSession.CheckStatus(status);

            try
            {
                uint findHandle;
                uint numFound;
                byte[] deviceAddress = new byte[256];

                //  Perform Find Resource.
                status = VisaInterop.FindRsrc(defaultRMSessionHandle, interfaceExpression, out findHandle, out numFound, deviceAddress);
                VisaSession.CheckStatus(status);

                // FindRsrc already fills the buffer with the first match, so only numFound - 1
                // further FindNext calls are made.
                if (numFound > 0)
                {
                    resList.Add(new VisaDeviceResource(new VisaDeviceAddress(BufferToString(deviceAddress))));
                }

                try
                {
                    //  Repeatedly call Find Next for additional devices.
                    for (int i = 1; i < numFound; i++)
                    {
                        status = VisaInterop.FindNext(findHandle, deviceAddress);
                        VisaSession.CheckStatus(status);
                        resList.Add(new VisaDeviceResource(new VisaDeviceAddress(BufferToString(deviceAddress))));
                    }
                }
                finally
                {
                    //  Close the find session.
                    VisaInterop.Close(findHandle);
                }
            }
            catch
            {
                //  Either an error occurred, or there weren't any instruments
                //  found.
            }
            finally
            {
                //  Close the default resource manager session.
                VisaInterop.Close(defaultRMSessionHandle);
            }
            return resList;
        }
    }
}
