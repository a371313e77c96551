/*
 * Provides an abstract instrument session offering line-based text I/O, IEEE-488.2 definite-length
 * block reads and writes, and two implementations: one over a raw TCP socket and one that forwards
 * to a VisaSession. Callers call Connect first. On both subclasses, WriteLine, ReadLine and the
 * block reads throw InvalidOperationException when the session is not connected. The base Query
 * and QueryArray are built only on WriteLine, ReadLine and ReadIEEEBlock, so each subclass gets
 * them from its own primitives. A multi-block write must run Start, then any number of
 * WriteManyBlocks, then End, because only Start sends the length header and only End sends the
 * terminator. Each operation is timed and the elapsed span is passed to debug_print_timing.
 */
using System;
using System.IO;

namespace Agilent.BasebandStudio.Visa
{
    /// <summary>
    /// Abstract base class for a Visa I/O Session.  Looks much like Ivi SCPI API name spaces
    /// </summary>
    public abstract class InstrumentIOSession
    {
        /// <summary>
        /// Is this instance connected
        /// </summary>
        public abstract bool IsConnected { get; }

        /// <summary>
        /// Connect to this instrument.  Idempotent; if already connected does nothing and returns true.
        /// </summary>
        /// <returns></returns>
        public abstract bool Connect();

        /// <summary>
        /// Timeout of all read/write operations.  May be size dependent.  If Commlink > Timeout, the Timeout overrides.
        /// </summary>
        public abstract int TimeoutInMs { get; set; }

        /// <summary>
        /// Write a line of text to the instrument.
        /// </summary>
        /// <param name="str"></param>
        public abstract void WriteLine(string str);
        /// <summary>
        /// Read a line of text from the instrument
        /// </summary>
        /// <returns></returns>
        public abstract string ReadLine();
        /// <summary>
        /// Read an array of data from the instrument
        /// </summary>
        /// <param name="command"></param>
        /// <param name="data"></param>
        public abstract void ReadIEEEBlock(string command, out char[] data);
        /// <summary>
        /// Byte-array form of the block read. In both implementations shown, data can come back
        /// null, and on LAN that happens when the reply has no '#' header or declares a zero
        /// length.
        /// </summary>
        public abstract void ReadIEEEBlock(string command, out byte[] data);
        /// <summary>
        /// Close this session.
        /// </summary>
        public abstract void Close();
        /// <summary>
        /// Send a whole block of data (e.g. I/Q Pairs for ARB file)
        /// </summary>
        /// <param name="command"></param>
        /// <param name="block"></param>
        public abstract void WriteBlock(string command, byte[] block);
        /// <summary>
        /// Send the first block of possibly many blocks of data (e.g. I/Q Pairs for ARB file)
        /// Followerd by WriteManyBlocks(...) and WriteManyBlocksEnd()
        /// </summary>
        /// <param name="command"></param>
        /// <param name="block"></param>
        public abstract void WriteManyBlocksStart(string command, byte[] data, int totalBytes);
        /// <summary>
        /// Send the next block of possibly many blocks of data (e.g. I/Q Pairs for ARB file)
        /// Preceded by WriteManyBlockStart(...) and Ofllowed by WriteManyBlocksEnd()
        /// </summary>
        /// <param name="command"></param>
        /// <param name="block"></param>
        public abstract void WriteManyBlocks(byte[] data);
        /// <summary>
        /// Send the last block of possibly many blocks of data (e.g. I/Q Pairs for ARB file)
        /// Preceded by WriteManyBlocksStart(...) and WriteManyBlocks(...)
        /// </summary>
        /// <param name="command"></param>
        /// <param name="block"></param>
        public abstract void WriteManyBlocksEnd();

        /// <summary>
        /// Send a query.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public virtual string Query(string query)
        {
            // Sends the text and returns the very next line read, with no block framing parsed, so
            // a binary reply should go through QueryArray or ReadIEEEBlock instead.
            WriteLine(query);
            return ReadLine();
        }

        /// <summary>
        /// Send a query returning an array of bytes, in the form of a string.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public virtual string QueryArray(string query)
        {
            // The time is taken before the query is written, so the measured span covers both the
            // send and the whole block read.
            DateTime dtstart = DateTime.Now;

            byte[] data = null;
            // ReadIEEEBlock writes the query itself before it reads the block.
            ReadIEEEBlock(query, out data);
            // Each byte maps to the char with the same code, with no text decoding; for example,
            // bytes 0x41 0x42 give "AB". A null data from ReadIEEEBlock makes the foreach below
            // throw NullReferenceException.
            string s = "";
            foreach (byte b in data)
                s += Convert.ToChar(b).ToString();

            DateTime dtend_ = DateTime.Now;
            // The elapsed span is the difference in ticks, where one tick is 100 ns.
            debug_print_timing("QueryArray " + query, new TimeSpan(dtend_.Ticks - dtstart.Ticks));

            return s;
        }

        /// <summary>
        /// The body is empty, so every timing call in these sessions has no effect beyond computing
        /// the span.
        /// </summary>
        internal void debug_print_timing(string functionName, TimeSpan t)
        {
        }
    }

    /// <summary>
    /// I/O Session that talks to the instrument over a TCP/IP socket.
    /// </summary>
    public class LanIOSession : InstrumentIOSession
    {
        /// <summary>
        /// Reports only the flag that Connect sets and Close clears; the socket is not probed, so a
        /// peer that has dropped the link still reads as connected until an I/O call fails.
        /// </summary>
        public override bool IsConnected { get { return m_isConnected; } }

        public override int TimeoutInMs
        {
            // Returns -1 before Connect has created a TcpClient. Otherwise it reports the receive
            // timeout only, even though the setter changes both send and receive.
            get { return (m_tcpClient == null) ? (-1) : m_tcpClient.ReceiveTimeout; }
            set 
            {
                // A value set before Connect is dropped, and Connect builds a new TcpClient
                // anyway, so the timeout must be set after a successful Connect.
                if (m_tcpClient != null) 
                {
                    // For TcpClient, 0 means wait forever.
                    m_tcpClient.ReceiveTimeout = value;
                    m_tcpClient.SendTimeout = value;
                }
            }
        }

        private int m_port;                                 // port there
        private bool m_isConnected = false;
        private System.Net.Sockets.TcpClient m_tcpClient = null;
        /// <summary>
        /// The writer and the reader wrap the same NetworkStream. The block methods bypass both by
        /// using BaseStream directly for raw bytes.
        /// </summary>
        private StreamWriter m_scpiOut = null;
        private StreamReader m_scpiIn = null;
        private string m_hostnameOrIp = "";

        /// <summary>
        /// Only stores the target; no name lookup or network traffic happens until Connect.
        /// </summary>
        public LanIOSession(string hostnameOrIp, int port)
        {
            m_hostnameOrIp = hostnameOrIp;
            m_port = port;
        }

        /// <summary>
        /// An already connected session skips everything and returns true. Otherwise
        /// VisaServices.Ping must succeed first, or false is returned without any socket attempt.
        /// </summary>
        public override bool Connect()      // implements super class' abstract function
        {
            // First check if we can ping. If yes, try to establish a connection
            System.DateTime dtstart = System.DateTime.Now;

            if (m_isConnected == false && VisaServices.Ping(m_hostnameOrIp))
            {   
                System.Net.IPAddress ipAddress = null;
                try 
                {
                    // Text that is not a literal IP address leaves ipAddress null, which selects
                    // the host-name Connect overload below and so a DNS lookup.
                    System.Net.IPAddress.TryParse(m_hostnameOrIp, out ipAddress);
                }
                catch
                {
                    ipAddress = null;
                }

                try 
                {
                    m_tcpClient = new System.Net.Sockets.TcpClient();
                    if (ipAddress != null)
                    {
                        m_tcpClient.Connect(ipAddress, m_port);
                    }
                    else 
                    {
                        m_tcpClient.Connect(m_hostnameOrIp, m_port);
                    }                   
                    // Both wrappers use ASCII, so one byte is one char, which keeps the char block
                    // reads' counts aligned with the byte lengths in the header.
                    m_scpiOut = new StreamWriter(m_tcpClient.GetStream(), System.Text.Encoding.ASCII);
                    m_scpiIn = new StreamReader(m_tcpClient.GetStream(), System.Text.Encoding.ASCII);
                    // AutoFlush makes each WriteLine reach the socket at once. Without it,
                    // buffered text could arrive after bytes that the block methods write straight
                    // to BaseStream.
                    m_scpiOut.AutoFlush = true;

                    // setup
                    m_isConnected = true;
                }
                catch
                {
                    m_isConnected = false;
                    // Releases whatever part of the client and streams was already created before
                    // the failure.
                    Close();
                }
            }

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("Connect " + m_hostnameOrIp, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
            
            return m_isConnected;
        }

        public override void WriteLine(string str)      // write a line of text to the TCP/IP server
        {
            if (m_isConnected == true)
            {
                System.DateTime dtstart = System.DateTime.Now;

                // StreamWriter appends its NewLine, which is Environment.NewLine by default.
                m_scpiOut.WriteLine(str);

                System.DateTime dtend_ = System.DateTime.Now;
                debug_print_timing("WriteLine " + str, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
            }
            else
                throw (new InvalidOperationException("An I/O error occurred while attempting to write to TCP/IP connection " + m_hostnameOrIp));
        }

        public override string ReadLine()               // read a line of text from the TCP/IP server
        {
            if (m_isConnected == true)
            {
                System.DateTime dtstart = System.DateTime.Now;
                
                // StreamReader.ReadLine strips the CR/LF and returns null if the stream has ended.
                string retValue = m_scpiIn.ReadLine();

                System.DateTime dtend_ = System.DateTime.Now;
                debug_print_timing("ReadLine " + retValue, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));

                return retValue;
            }
            else
                throw (new InvalidOperationException("An I/O error occurred while attempting to read from TCP/IP connection " + m_hostnameOrIp));
        }
        
        /// <summary>
        /// The fields are closed but not set to null; a later Connect replaces them with new
        /// objects. Closing either wrapper also closes the shared network stream.
        /// </summary>
        public override void Close()                    // implements Close()
        {
            if (m_scpiIn != null)
                m_scpiIn.Close();
            if (m_scpiOut != null)
                m_scpiOut.Close();
            if (m_tcpClient != null)
                m_tcpClient.Close();
            m_isConnected = false;
        }

        public override void WriteBlock(string command, byte[] data)    // writes a block of bytes (e.g. for an ARB file)
        {                                                               // all the bytes MUST be ready, use 0 for padding
            System.DateTime dtstart = System.DateTime.Now;

            System.IO.Stream ostr = m_scpiOut.BaseStream;

            long iq_len = data.Length;

            // The header is '#', then the number of digits, then the length. For example, 1000
            // bytes gives Log10 = 3, plus 1 makes 4, so the header is "#41000"; 999 bytes gives
            // 2.9996 + 1, which truncates to 3, so "#3999". The command is joined with no
            // separator, so it must carry its own trailing space or comma. The length must stay
            // below 10^9 so the digit count remains one character.
            string strBlockDef = command + "#" + ((int)(Math.Log10((double)iq_len) + 1)).ToString() + iq_len.ToString();
            byte[] baBlockHeader = System.Text.Encoding.ASCII.GetBytes(strBlockDef);

            // Writes directly to the socket stream, which is in order with earlier text only
            // because AutoFlush left nothing pending in the writer.
            ostr.Write(baBlockHeader, 0, baBlockHeader.Length);
            ostr.Write(data, 0, data.Length);
            ostr.WriteByte((byte)0);                                    // write a zero-length termination character
            // Sends a space and the newline through the text writer to end the message after the
            // block and its zero byte.
            this.WriteLine(" ");

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteBlock " + command, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void WriteManyBlocksStart(string command, byte[] data, int totalBytes)
        {
            System.DateTime dtstart = System.DateTime.Now;

            System.IO.Stream ostr = m_scpiOut.BaseStream;

            // The header declares totalBytes, not data.Length, so the lengths of this chunk and
            // every later WriteManyBlocks chunk must add up to exactly totalBytes. For example,
            // 250000 gives "#6250000". No terminator is written here.
            string strBlockDef = command + "#" + ((int)(Math.Log10((double)totalBytes) + 1)).ToString() + totalBytes.ToString();
            byte[] baBlockHeader = System.Text.Encoding.ASCII.GetBytes(strBlockDef);

            ostr.Write(baBlockHeader, 0, baBlockHeader.Length);
            ostr.Write(data, 0, data.Length);

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteManyBlocksStart "  + command, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void WriteManyBlocks(byte[] data)
        {
            System.DateTime dtstart = System.DateTime.Now;

            System.IO.Stream ostr = m_scpiOut.BaseStream;
            // Raw payload only, with no header or terminator, continuing the block opened by
            // WriteManyBlocksStart.
            ostr.Write(data, 0, data.Length);

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteManyBlocks", new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void WriteManyBlocksEnd()
        {
            System.DateTime dtstart = System.DateTime.Now;

            System.IO.Stream ostr = m_scpiOut.BaseStream;
            // Closes the multi-block transfer with the same zero byte and newline that WriteBlock
            // writes after a single block.
            ostr.WriteByte((byte)0);                                    // write a zero-length termination character
            this.WriteLine(" ");

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteManyBlocksEnd", new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void ReadIEEEBlock(string command, out char[] data)
        {
            System.DateTime dtstart = System.DateTime.Now;

		    // The command goes first, so when the session is not connected, WriteLine throws
		    // before the check below is reached.
		    WriteLine(command);

            data = null;
            if (m_isConnected == true)
            {
                // The header is read a raw byte at a time from the socket stream, and the payload
                // is read afterwards through m_scpiIn.
                int whatsNext = m_scpiIn.BaseStream.ReadByte();
                if ((char)whatsNext != '#')
                {
                    // Any first byte other than '#', including -1 at end of stream, leaves data
                    // null. DiscardBufferedData clears only the reader's own buffer, not bytes
                    // still waiting in the socket.
                    m_scpiIn.DiscardBufferedData();
                    return;
                }

                int numberOfBytes = ReadBlockLength();

                // A declared length of zero, which includes the "#0" header form, returns null
                // data after consuming the rest of the line.
                if (numberOfBytes == 0)
                {
                    m_scpiIn.ReadLine();
                    return;
                }
                
                data = new char[numberOfBytes];

                // The payload is read as chars through the ASCII reader, so bytes above 127 come
                // back as '?'.
                m_scpiIn.ReadBlock(data, 0, numberOfBytes);
                // Consumes the line terminator the instrument sends after the block, so the next
                // ReadLine starts on a fresh reply.
                m_scpiIn.ReadLine();
            }
            else
                throw (new InvalidOperationException("An I/O error occurred while attempting to read from TCP/IP connection " + m_hostnameOrIp));

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("ReadIEEEBlock " + command, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void ReadIEEEBlock(string command, out byte[] data)
        {
            System.DateTime dtstart = System.DateTime.Now;

            WriteLine(command);

            data = null;
            if (m_isConnected == true)
            {
                // Same header handling as the char overload, but the payload here is taken as raw
                // bytes, so every byte value is kept.
                int whatsNext = m_scpiIn.BaseStream.ReadByte();
                if ((char)whatsNext != '#')
                {
                    m_scpiIn.DiscardBufferedData();
                    return;
                }

                int numberOfBytes = ReadBlockLength();

                if (numberOfBytes == 0)
                {
                    m_scpiIn.ReadLine();
                    return;
                }

                int offset = 0;
                int bytesRead = 0;
                int actualNumberOfBytes = numberOfBytes;
                data = new byte[actualNumberOfBytes];
                // Stream.Read may return fewer bytes than asked, so the loop keeps reading until
                // the count is met. For example, a 5000-byte block read as 1460, 1460 and 2080
                // moves the offset 0 → 1460 → 2920 → 5000.
                while (actualNumberOfBytes > 0)
                {
                    bytesRead = m_scpiIn.BaseStream.Read(data, offset, actualNumberOfBytes);
                    // A return of 0 means the peer closed the connection mid-block. Without this
                    // check the loop would never end.
                    if (bytesRead <= 0)
                        throw (new EndOfStreamException("The TCP/IP connection " + m_hostnameOrIp + " closed before the whole block was read"));
                    actualNumberOfBytes -= bytesRead;
                    offset += bytesRead;
                }

                // Consumes the trailing line terminator after the binary payload.
                m_scpiIn.ReadLine();
            }
            else
                throw (new InvalidOperationException("An I/O error occurred while attempting to read from TCP/IP connection " + m_hostnameOrIp));

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("ReadIEEEBlock " + command, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        /// <summary>
        /// Parses the part after '#'. For "41000", '4' gives 4 digits to follow, and 1, 0, 0, 0
        /// build 1000. At most 9 digits give 999,999,999, which fits in an int. A non-digit, or -1
        /// at end of stream, becomes negative or above 9 and raises IOException.
        /// </summary>
        private int ReadBlockLength()
        {
            int numberOfBytesExplicit = m_scpiIn.BaseStream.ReadByte() - '0'; // this number is usually 8 very unlikely 9 though
            if (numberOfBytesExplicit < 0 || numberOfBytesExplicit > 9)
                throw (new IOException("Invalid IEEE block header received from TCP/IP connection " + m_hostnameOrIp));

            int numberOfBytes = 0;
            for (int i = 0; i < numberOfBytesExplicit; i++)
            {
                int digit = m_scpiIn.BaseStream.ReadByte() - '0';
                if (digit < 0 || digit > 9)
                    throw (new IOException("Invalid IEEE block header received from TCP/IP connection " + m_hostnameOrIp));
                numberOfBytes = numberOfBytes * 10 + digit;
            }
            return numberOfBytes;
        }

        private void WriteBinary(System.Net.Sockets.NetworkStream stream, byte[] data, int nSegmentLength, bool end)
        {
            System.DateTime dtstart = System.DateTime.Now;

            try
            {
                // Segments below 1024 bytes are raised to 1024. For example, 2500 bytes with 1000
                // requested becomes 1024-byte segments: 2 full writes plus a 452-byte remainder.
                nSegmentLength = System.Math.Max(1024, nSegmentLength);
                int dataLength = data.Length;
                int nSegments = (int)System.Math.Floor(dataLength / ((double)nSegmentLength));
                int nRemainder = dataLength - nSegments * nSegmentLength;
                int offset = 0;

                for (int i = 0; i < nSegments; i++)
                {
                    stream.Write(data, offset, nSegmentLength);
                    offset += nSegmentLength; 
                }

                if (nRemainder > 0)
                {
                    stream.Write(data, offset, nRemainder);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Sits in finally, so the zero byte is written even when a segment write threw;
                // the rethrow then passes the original exception on.
                stream.WriteByte((byte)0);                                              // write a zero-length termination character
            }

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteBinary", new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }
    }

    /// <summary>
    /// I/O Session that talks to the instrument through a VISA GPIB session.
    /// </summary>
    public class GpibIOSession : InstrumentIOSession
    {
        /// <summary>
        /// Connection state comes from the VisaSession's IsOpen, not from a flag kept here.
        /// </summary>
        public override bool IsConnected { get { return ((m_gpibSession == null) ? false : m_gpibSession.IsOpen); } }

        public override int TimeoutInMs
        {
            get { return (m_gpibSession == null) ? (-1) : ((int)m_gpibSession.Timeout); }
            // The value is cast to uint, so -1 is stored as 4294967295, and the getter's int cast
            // turns that back into -1.
            set { if (m_gpibSession != null) m_gpibSession.Timeout = (uint)value; }
        }

        private string m_gpibVisaResourceName = "";
        private VisaSession m_gpibSession = null;

        /// <summary>
        /// The VisaSession is created at once but not opened; Connect does that.
        /// </summary>
        public GpibIOSession(string gpibVisaResourceName)
        {
            m_gpibVisaResourceName = gpibVisaResourceName;
            m_gpibSession = new VisaSession(gpibVisaResourceName);
        }

        /// <summary>
        /// Opens only when the session is not already open, and returns the resulting IsOpen. Any
        /// exception from Open reaches the caller, unlike the LAN Connect, which catches it and
        /// returns false.
        /// </summary>
        public override bool Connect()                                                  // implements super class' abstract function
        {
            System.DateTime dtstart = System.DateTime.Now;

            if (m_gpibSession != null && !IsConnected)
                m_gpibSession.Open();

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("Connect " + m_gpibVisaResourceName, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
            
            return IsConnected;
        }

        public override void WriteLine(string str)                        // implements super class' abstract function
        {
            System.DateTime dtstart = System.DateTime.Now;

            if (m_gpibSession != null && IsConnected)
            {
                m_gpibSession.Write(str);

                System.DateTime dtend_ = System.DateTime.Now;
                debug_print_timing("WriteLine " + str, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));   
            }
            else
                throw (new InvalidOperationException("An I/O error occurred while attempting to write to GPIB connection " + m_gpibVisaResourceName));
        }

        public override string ReadLine()
        {
            System.DateTime dtstart = System.DateTime.Now;


            if (m_gpibSession != null && IsConnected)
            {
                string retValue = m_gpibSession.Read();

                System.DateTime dtend_ = System.DateTime.Now;
                debug_print_timing("ReadLine " + retValue, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));

                return retValue;
            }
            else
                throw (new InvalidOperationException("An I/O error occurred while attempting to read from GPIB connection " + m_gpibVisaResourceName));
        }

        /// <summary>
        /// Each byte is widened to the char with the same code, so bytes above 127 keep their
        /// values here, unlike the LAN char overload, which decodes through ASCII.
        /// </summary>
        public override void ReadIEEEBlock(string command, out char[] data)
        {
            System.DateTime dtstart = System.DateTime.Now;

            if (m_gpibSession != null && IsConnected)
            {
                byte[] buf = m_gpibSession.ReadIEEEBlock(command);

                // A null buffer gives null data and returns early, so the timing call is skipped.
                if (buf == null)
                {
                    data = null;
                    return;
                }

                data = new char[buf.Length];
                for (int i = 0; i < buf.Length; i++)
                    data[i] = (char)buf[i];
            }
            else
                throw (new InvalidOperationException("An I/O error occurred while attempting to read from GPIB connection " + m_gpibVisaResourceName));
            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("ReadIEEEBlock " + command, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void ReadIEEEBlock(string command, out byte[] data)
        {
            System.DateTime dtstart = System.DateTime.Now;

            if (m_gpibSession != null && IsConnected)
            {
                data = m_gpibSession.ReadIEEEBlock(command);
            }
            else
                throw (new InvalidOperationException("An I/O error occurred while attempting to read from GPIB connection " + m_gpibVisaResourceName));
            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("ReadIEEEBlock " + command, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        /// <summary>
        /// The reply is whatever Query's ReadLine returns, so this class does no '#' header parsing
        /// for it.
        /// </summary>
        public override string QueryArray(string query)        // this function is overridden because the VISA session already handles the IEEE block
        {
            return Query(query);
        }

        /// <summary>
        /// The session object is kept, not set to null, so a later Connect calls Open on the same
        /// VisaSession.
        /// </summary>
        public override void Close()
        {
            System.DateTime dtstart = System.DateTime.Now;

            if (m_gpibSession != null)
                m_gpibSession.Close();
            
            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("Close", new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        /// <summary>
        /// Unlike the read and line methods, the block writes here do no connection check; any
        /// error comes from the VisaSession call.
        /// </summary>
        public override void WriteBlock(string command, byte[] block)   // writes a block of bytes (e.g. for an ARB file)
        {                                                               // all the bytes MUST be ready, use 0 for padding
            System.DateTime dtstart = System.DateTime.Now;

            m_gpibSession.WriteBlock(command, block);

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteBlock " + command, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void WriteManyBlocksStart(string command, byte[] data, int totalBytes)
        {
            System.DateTime dtstart = System.DateTime.Now;

            m_gpibSession.WriteManyBlocksStart(command, data, totalBytes);
            
            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteManyBlocksStart " + command, new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void WriteManyBlocks(byte[] data)
        {
            System.DateTime dtstart = System.DateTime.Now;

            m_gpibSession.WriteManyBlocks(data);

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteManyBlocks", new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }

        public override void WriteManyBlocksEnd()
        {
            System.DateTime dtstart = System.DateTime.Now;

            m_gpibSession.WriteManyBlocksEnd();

            System.DateTime dtend_ = System.DateTime.Now;
            debug_print_timing("WriteManyBlocksEnd", new System.TimeSpan(dtend_.Ticks - dtstart.Ticks));
        }
        
    }
}
