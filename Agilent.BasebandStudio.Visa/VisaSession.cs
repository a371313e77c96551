/*
 * Wraps one VISA instrument session around the VisaInterop native calls. Open obtains the default
 * resource manager and then opens the named resource; Close releases both handles. Every status
 * code passes through CheckStatus, which throws ApplicationException on anything other than
 * success or the max-count warning. Text writes append a newline and temporarily adjust the
 * END-enable attribute and the timeout. The block methods send IEEE 488.2 definite-length blocks
 * ("#", a digit count, the length, then the payload) through WriteBinary, which asserts END only
 * on the final write.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Visa
{
	/// <summary>
	/// A class for communicating with a Visa session.
	/// </summary>
	public class VisaSession
	{
		#region Private Members

		/// <summary>
		/// Session handle returned by VisaInterop.Open; every I/O call and attribute access goes
		/// through it.
		/// </summary>
		private uint _Session;
		private bool _IsOpen;
		/// <summary>
		/// Resource-manager handle from OpenDefaultRM, which must stay open as long as _Session
		/// does.
		/// </summary>
		private uint _DefaultRM;
		private string _VisaResourceName;

		#endregion


		#region Properties

		public bool IsOpen
		{
			get { return _IsOpen; }
		}

		/// <summary>
		/// When true, VISA asserts END with the last byte of each write call. Write and WriteBinary
		/// toggle this around their transfers.
		/// </summary>
		private bool SendEndEnable
		{
			get
			{
				uint sendEnd;
                VisaInterop.GetAttribute(_Session, VisaAttribute.SendEndEnable, out sendEnd);
				return sendEnd != 0;
			}

			set
			{
				uint sendEnd = (uint)(value ? 1 : 0);
                int status = VisaInterop.SetAttribute(_Session, VisaAttribute.SendEndEnable, sendEnd);
				CheckStatus(status);
			}
		}

		/// <summary>
		/// VISA timeout value, in milliseconds.
		/// </summary>
		public uint Timeout
		{
			get
			{
				uint timeout;
                VisaInterop.GetAttribute(_Session, VisaAttribute.TimeoutValue, out timeout);
				return timeout;
			}

			set
			{
                int status = VisaInterop.SetAttribute(_Session, VisaAttribute.TimeoutValue, value);
				CheckStatus(status);
			}
		}

		#endregion

		/// <summary>
		/// Any status other than the two listed here throws, including other positive warning
		/// codes. The message text is fetched with StatusDesc using session 0.
		/// </summary>
		public static void CheckStatus(int status)
		{
			switch (status)
			{
				case 0: // VI_SUCCESS
				case 1073676294: // VI_SUCCESS_MAX_CNT
					break;

				default:
				{
					byte[] errorString = new byte[256];
                    int errorStatus = VisaInterop.StatusDesc(0, status, errorString);
					if (errorStatus == 0)
					{
						string error = Encoding.ASCII.GetString(errorString, 0, errorString.Length);
						throw new ApplicationException(error);
					}
					else
						throw new ApplicationException("Unknown VISA error");
				}
			}
		}
	
		#region Public Methods

		public VisaSession(string visaResourceName)
		{
			_IsOpen = false;
			_VisaResourceName = visaResourceName;
			_DefaultRM = 0;
		}
		/// <summary>
		/// If opening the resource fails, the resource manager is closed before rethrowing, so no
		/// handle is left behind and _IsOpen stays false.
		/// </summary>
		public void Open()
		{
            int status = VisaInterop.OpenDefaultRM(out _DefaultRM);
			CheckStatus(status);
			try
			{
                status = VisaInterop.Open(_DefaultRM, _VisaResourceName, VisaAccessMode.NoLock, 0, out _Session);
                CheckStatus(status);
				_IsOpen = true;
			}
			catch
			{
                VisaInterop.Close(_DefaultRM);
				throw;
			}
		}

		/// <summary>
		/// Does nothing when the session is not open. It closes the session before the resource
		/// manager that created it.
		/// </summary>
		public void Close()
		{
			if (_IsOpen)
			{
                VisaInterop.Close(_Session);
                VisaInterop.Close(_DefaultRM);
				_IsOpen = false;
			}
		}

		public void Clear()
		{
            int status = VisaInterop.Clear(_Session);
			CheckStatus(status);
		}

		/// <summary>
		/// Reads in 256-byte chunks. VI_SUCCESS_MAX_CNT means the chunk filled up before the
		/// message ended, so the loop keeps reading and appending to the stream until a read
		/// returns plain success.
		/// </summary>
		public string Read()
		{
			int status;
			uint returnCount;
			byte[] buffer = new byte[256];

			MemoryStream responseBuffer = new MemoryStream();
			do
			{
                status = VisaInterop.Read(_Session, buffer, (uint)buffer.Length, out returnCount);
				CheckStatus(status);
				responseBuffer.Write(buffer, 0, (int)returnCount);
			}
			while (status == 1073676294); // VI_SUCCESS_MAX_CNT
			// -1 because there is a /n at the end which must not be in the result
			return Encoding.ASCII.GetString(responseBuffer.GetBuffer(), 0, (int)responseBuffer.Length - 1);
		}

		// reads an IEEE block with the given header, returns the payload
		public byte[] ReadIEEEBlock(string command)
		{
			byte[] returnBuffer = null;

			// The command is sent with END asserted so the instrument sees a complete query before
			// the reply is parsed.
			Write(command, true);
			
			int charAlwaysHash = ReadByte();
			if (charAlwaysHash != '#')
			{
				VisaInterop.Clear(_Session); // read any remaining stuff
				return null;
			}

			// The digit after '#' gives how many length digits follow. For the header "#3128",
			// charCountDigit is 3, and the loop accumulates 1, then 12, then 128 payload bytes.
			int charCountDigit = ReadByte()-'0';
			int charCount = 0;
			for (int i = 0; i < charCountDigit; i++)
			{
				charCount *= 10;
				charCount += ReadByte()-'0';
			}

			returnBuffer = new byte[charCount];
			uint returnCount;

            // The whole payload is requested in a single Read sized from the header; the linefeed
            // byte after it is read before this read's status is checked.
            int status = VisaInterop.Read(_Session, returnBuffer, (uint)charCount, out returnCount);
			ReadByte(); // read the linefeed
			CheckStatus(status);

           return returnBuffer;
		}

		/// <summary>
		/// Returns the byte as an int from 0 to 255, so digit arithmetic and the '#' comparison
		/// work without sign issues.
		/// </summary>
		private int ReadByte()
		{
			uint retCount = 0;
			byte[] oneChar = new byte[1];
            int status = VisaInterop.Read(_Session, oneChar, 1, out retCount);
			CheckStatus(status);
			return oneChar[0];
		}

		public void Write(string str)
		{
			Write(str, false);
		}

		/// <summary>
		/// The string is sent as ASCII with "\n" appended. The previous END setting and timeout are
		/// restored after the transfer.
		/// </summary>
		public void Write(string str, bool end)
		{
			bool oldSendEnd = SendEndEnable;
			SendEndEnable = end;

			byte[] data = Encoding.ASCII.GetBytes(str + "\n");
			int offset = 0;
			int dataLength = data.Length;
			uint oldTimeout = Timeout;
			
			// Allows 5000 ms per started 300000 bytes. For example, 10 bytes gives (0 + 1) * 5000
			// = 5000 ms, and 700000 bytes gives (2 + 1) * 5000 = 15000 ms. The timeout is only
			// ever raised, never lowered.
			uint timeout = ((uint)dataLength / 300000 + 1) * 5000;
			if (timeout > oldTimeout)
				Timeout = timeout;
				
			while (dataLength > 0)
			{
				uint returnCount;
				// Only after a short write is the unsent tail copied to a buffer of its own.
				byte[] remaining = data;
				if (offset != 0)
				{
					remaining = new byte[dataLength];
					Buffer.BlockCopy(data, offset, remaining, 0, dataLength);
				}
				int status = VisaInterop.Write(_Session, remaining, (uint)dataLength, out returnCount);
				CheckStatus(status);
				// A write may accept fewer bytes than requested, so the offset and remaining count
				// advance by returnCount until everything is sent.
				offset += (int)returnCount;
				dataLength -= (int)returnCount;
			}
			if (Timeout != oldTimeout)
				Timeout = oldTimeout;
			SendEndEnable = oldSendEnd;
		}

		/// <summary>
		/// Sends the query with END off, then returns the reply with its final byte dropped by
		/// Read.
		/// </summary>
		public string Query(string query)
		{
			Write(query);
			return Read();			
		}

		public void WriteBlock(string command, byte[] data)
		{
			int nDataLength = data.Length;
			// The digit count is floor(log10(length)) + 1. For 1500 bytes, log10 is about 3.18, so
			// the header becomes command + "#41500".
			string strBlockDef = command + "#" + (((int)Math.Log10(nDataLength)) + 1).ToString() + nDataLength.ToString(); 
			byte[] baBlockHeader = Encoding.ASCII.GetBytes(strBlockDef);

			// The header goes out with END off so that the instrument's END marks the end of the
			// payload, not of the header.
			WriteBinary(baBlockHeader, 1024, false);
			WriteBinary(data, 102400, true);
		}

		/// <summary>
		/// totalBytes must be the combined length of this block and every later WriteManyBlocks
		/// call, because it is the length declared in the header. END stays off until
		/// WriteManyBlocksEnd.
		/// </summary>
		public void WriteManyBlocksStart(string command, byte[] data, int totalBytes)
		{
			// if this is the first block, we need to include the command
			string strBlockDef = command + "#" + (((int)Math.Log10(totalBytes)) + 1).ToString() + totalBytes.ToString(); 
			byte[] baBlockHeader = Encoding.ASCII.GetBytes(strBlockDef);
			WriteBinary(baBlockHeader, 1024, false);
			WriteBinary(data, 102400, false);
		}

		public void WriteManyBlocks(byte[] data)
		{
			WriteBinary(data, 102400, false);
		}

		/// <summary>
		/// Finishes a multi-block transfer by sending a single zero byte with END asserted.
		/// </summary>
		public void WriteManyBlocksEnd()
		{
			byte[] fake = new byte[1];
			WriteBinary(fake, 102400, true);
		}

		/// <summary>
		/// Splits data into full segments of nSegmentLength (at least 1024) plus a remainder, and
		/// asserts END only on the very last write. For example, 2500 bytes with segments of 1024
		/// gives two full writes and a 452-byte remainder, and END is set for the remainder only.
		/// Empty data performs no write.
		/// </summary>
		private void WriteBinary(byte[] data, int nSegmentLength, bool end)
		{
			try
			{
				// force big packages.
                nSegmentLength = Math.Max(1024, nSegmentLength);

				SendEndEnable = false;
				uint returnCount;
				int status;

				int nDataLength = data.Length;
				int nMainPieces = (int)Math.Floor((double)nDataLength / nSegmentLength);
				int nRest = nDataLength - nMainPieces * nSegmentLength;

				byte[] segment = new byte[nSegmentLength];
				int offset = 0;
				for (int piece = 0; piece < nMainPieces; piece++)
				{
					// With no remainder, the last full segment is the final write, so END is
					// applied to it.
					if (piece == nMainPieces-1 && nRest <= 0)
						SendEndEnable = end;
					Buffer.BlockCopy(data, offset, segment, 0, nSegmentLength);
					status = VisaInterop.Write(_Session, segment, (uint)(nSegmentLength), out returnCount);
					CheckStatus(status);
					offset += nSegmentLength;
				}

				SendEndEnable = end;
				if (nRest > 0)
				{
                    // The remainder buffer is a full segment long, but only nRest bytes of it are
                    // passed to Write.
                    byte[] restSegment = new byte[nSegmentLength];
                    Buffer.BlockCopy(data, offset, restSegment, 0, nRest);
					status = VisaInterop.Write(_Session, restSegment, (uint)nRest, out returnCount);
					CheckStatus(status);
				}
			}
			catch
			{
				// After a failed write, END is turned back on before the exception propagates.
				SendEndEnable = true;
				throw;
			}
		}
		
		#endregion
	}
}
