using System;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Threading;

namespace Agilent.BasebandStudio.Visa
{
	/// <summary>
	/// This class offers some useful static methods that are related to instruments using VISA.
	/// </summary>
	public class VisaServices
	{
		public static string CreateLanVisaResourceString(string hostnameOrIp)
		{
			// For host "myhost", this gives "TCPIP0::myhost::INSTR". The board number is always 0.
			return "TCPIP0::" + hostnameOrIp + "::INSTR";
		}

		public static string CreateLanVisaResourceString(string hostnameOrIp, int port)
		{
			// For host "h" and port 5025, this gives "TCPIP0::h::5025::SOCKET".
			return "TCPIP0::" + hostnameOrIp + "::" + port + "::SOCKET";
		}

		public static string CreateUsbVisaResourceString(string usbName)
		{
			// The name typed starts with "USB" (e.g. "USB0::0x0957::0x1F01::MY123"); "::INSTR" is
			// added when it is not already there.
			if (usbName.ToUpper().EndsWith("::INSTR"))
				return usbName;
			return usbName + "::INSTR";
		}

		public static string CreateGpibVisaResourceString(int boardIndex, int primaryAddress, int secondaryAddress)
		{
			string s;

			// This gives "GPIB0::7::INSTR" for board 0 and primary address 7. A secondary address
			// of 0 is left out, so 0 can't be encoded as an explicit secondary address.
			s = "GPIB" + boardIndex + "::" + primaryAddress;

			if (secondaryAddress != 0)
			{
				s += "::" + secondaryAddress;
			}
			s += "::INSTR";

			return s;
		}

		/// <summary>
		/// This function determines if the specified visaResourceName is of the specified resource type.
		/// </summary>
		/// <param name="type">A string containing the resource type.  The string will be matched against the start of the interface portion of the visaResourceName (e.g. "GPIB", "TCPIP").</param>
		/// <param name="visaResourceName">A string containing the VISA resource name.</param>
		/// <returns>True if the specified visaResourceName is of the specified resource type.  False otherwise.</returns>
		private static bool IsResourceOfType(string type, string visaResourceName)
		{
			// Only the text before the first ':' is tested. The match is a case-insensitive
			// substring, not a prefix, so "VXI-GPIB" also counts as GPIB.
			string trimmedResourceName = visaResourceName.ToLower();
			string[] splitResourceName = trimmedResourceName.Split(':');
			string resourceInterface = splitResourceName[0];

			return (resourceInterface.IndexOf(type.ToLower()) != -1);
		}

		/// <summary>
		/// This function determines if the specified visaResourceName is a LAN resource.
		/// </summary>
		/// <param name="visaResourceName">A string containing a VISA resource name.</param>
		/// <returns>True if the specified visaResourceName is a LAN resource.  False otherwise.</returns>
		public static bool IsLanVisaResource(string visaResourceName)
		{
			return IsResourceOfType("TCPIP", visaResourceName);
		}

		public static void GetLanConnectionInfo(string visaResourceName,
			out string hostnameOrIp, out int port)
		{
			// When there are fewer than five ':'-separated fields, the result is an empty host and
			// port -1.
			hostnameOrIp = "";
			port = -1;

			string[] splitResourceName = visaResourceName.Split(':');
			// Splitting on single ':' turns "TCPIP0::h::5025::SOCKET" into TCPIP0, "", h, "",
			// 5025, SOCKET. That is why the host is at index 2 and the port at index 4.
			if ( splitResourceName.Length >= 5 )
			{
				hostnameOrIp = splitResourceName[2];
				// If field 4 is not all digits, the port stays 5025. A string of digits too large
				// for an int also falls back to 5025 through the catch.
				string portString = splitResourceName[4];

				// standard port
				port = 5025;

				// try to parse number
				try
				{
					if (Regex.IsMatch(portString, @"^\d+$"))
						port = Convert.ToInt32(portString);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// This function determines if the specified visaResourceName is a GPIB resource.
		/// </summary>
		/// <param name="visaResourceName">A string containing a VISA resource name.</param>
		/// <returns>True if the specified visaResourceName is a GPIB resource.  False otherwise.</returns>
		public static bool IsGpibVisaResource(string visaResourceName)
		{
			return IsResourceOfType("GPIB", visaResourceName);
		}

		public static VisaDeviceResource CreateLanVisaDeviceResource(string hostnameOrIp)
		{
			return new VisaDeviceResource(
				CreateLanVisaResourceString(hostnameOrIp));
		}

		public static VisaDeviceResource CreateLanVisaDeviceResource(string hostnameOrIp, int port)
		{
			return new VisaDeviceResource(
				CreateLanVisaResourceString(hostnameOrIp, port));
		}

		public static VisaDeviceResource CreateGpibVisaDeviceResource(int boardIndex, int primaryAddress, int secondaryAddress)
		{
			return new VisaDeviceResource(
				CreateGpibVisaResourceString(boardIndex, primaryAddress, secondaryAddress));
		}

        /// <summary> 
        /// This function determines if we have admin perimissions. 
        /// </summary> 
        /// <returns>True if the user has admin permisiions.  False otherwise.</returns> 
        public static bool HasAdminPermission() 
        { 
            WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(currentIdentity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);    
        }

        /// <summary> 
        /// Attempts to ping the address.
        /// </summary> 
        /// <param name="address">hostname , IP or VISA address.</param> 
        /// <returns>True if ping was successful.</returns> 
        public static bool Ping(string address) 
        {
            // test for ip
            bool isip = Regex.IsMatch(address, @"^\d+\.\d+\.\d+\.\d+$");

            IPAddress ipaddr;
            if (!isip)
            {
                IPHostEntry entry;
                try
                {
                    entry = Dns.GetHostEntry(address);
                }
                catch
                {
                    // If name resolution fails, the ping reports false instead of throwing.
                    return false;
                }
                // Only the first resolved address is tried.
                ipaddr=entry.AddressList[0];
            }
            else
                ipaddr = IPAddress.Parse(address);

            bool pingok = false;

            // ping over ICMP or TCP
            if (HasAdminPermission())
            {
                // ICMP
                EndPoint remoteEP = new IPEndPoint(ipaddr, 0);
                IPHostEntry localhost = Dns.GetHostEntry(Dns.GetHostName());
                EndPoint localEP = new IPEndPoint(IPAddress.Any, 0);
                Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);
                s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 500);
                s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
                ICMPPacket icmp = new SimpleICMPPacket();
                // The extra 20 bytes leave room for the IP header that a raw socket delivers in
                // front of the ICMP reply.
                byte[] receiveData = new byte[icmp.Buffer.Length + 20];
                // There are up to three send and receive attempts. Any reply, whatever its
                // content, counts as success.
                for (int i = 0; i < 3 && !pingok; i++)
                {
                    try
                    {
                        s.SendTo(icmp.Buffer, remoteEP);
                        // ReceiveFrom overwrites localEP with the sender's endpoint.
                        s.ReceiveFrom(receiveData, ref localEP);                
                        pingok = true;
                    }
                    catch
                    {
                    }
                }
                s.Close();
            }
            else
            {
                // TCP
                EndPoint remoteEP = new IPEndPoint(ipaddr, 5025);
                Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // In non-blocking mode Connect usually throws at once while the connection is
                // still pending. That is why the exception is ignored and the loop below keeps
                // polling.
                s.Blocking = false;
                s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 500);
                s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
                try
                {
                    s.Connect(remoteEP);
                }
                catch
                { 
                }
                byte[] sendData = Encoding.ASCII.GetBytes("*IDN?\r\n");
                byte[] receiveData = new byte[1024];
                int len = 0;
                // There are up to 400 tries, 10 ms apart, giving roughly four seconds plus the
                // time taken by failing calls. The first non-empty reply to "*IDN?" counts as
                // success.
                for (int i = 0; i < 400; i++)
                {
                    try
                    {
                        s.Send(sendData);
                        len = s.Receive(receiveData);
                        if (len > 0)
                        {
                            pingok = true;
                            break;
                        }
                    }
                    catch (SocketException e)
                    {
                        Console.WriteLine("Agilent.BasebandStudio.Visa.VisaServices.Ping() [Exception : {0}]", e.Message);
                    }
                    Thread.Sleep(10);
                }
                if (s.Connected)
                    s.Shutdown(SocketShutdown.Both);
                s.Close();
            }

            return pingok;
        }
	}

    /// <summary>
    /// This class is used by the instrument objects to determine which compound object they are serving.
    /// </summary>
    [Serializable]
	public class Address
	{
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="children"></param>
		public Address(object[] children)
		{
			_Children = children;
		}
        /// <summary>
        /// Gets the children as an array.
        /// </summary>
		public object[] Children
		{
			get
			{
				return _Children;
			}
		}

        /// <summary>
        /// Returns whether this address compares equal to the supplied object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj.GetType() != this.GetType())
			{
				return false;
			}

			// The comparison ignores order but counts duplicates. For example, {a,b,a} equals
			// {a,a,b} but not {a,b}.
			System.Collections.ArrayList objChildren = new System.Collections.ArrayList(((Address)obj).Children);
			foreach (object child in _Children)
			{
				if (!objChildren.Contains(child))
				{
					return false;
				}
				// Only one matching element is removed, so each duplicate has to be matched on its
				// own.
				objChildren.Remove(child);
			}
			return objChildren.Count == 0;
		}

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        /// <returns></returns>
		public override int GetHashCode()
		{
			int hashCode = 0;

			foreach (object child in _Children)
			{
				// The sum ignores order, which keeps it consistent with Equals. A null child
				// throws here.
				hashCode += child.GetHashCode();
			}

			return hashCode;
		}

        /// <summary>
        /// Returns a string from all children.
        /// </summary>
        /// <returns></returns>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			bool first = true;
			foreach (object child in _Children)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					// Children are joined with commas and no spaces. For example, {1,2} gives
					// "1,2", and an empty array gives "".
					sb.Append(",");
				}

				sb.Append(child.ToString());
			}

			return sb.ToString();
		}

		private object[] _Children;
	}
}
