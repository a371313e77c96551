/*
 * Drives the comServer program on the board's MicroBlaze through an N5101A session's U2 register
 * interface. open() must run first: it creates and opens the session that the register and
 * transaction methods use, and sendRequest and readResponse refuse to work until it has.
 * sendRequest builds a packet and writes it to the request area. doTransaction starts the transfer
 * through the control register and polls readResponse until a checksum-valid response with the
 * same sequence number appears. The request helpers wrap doTransaction for one message type each.
 * The sequence counter and the register-write mode are static, so all instances share them, and
 * downloadStream copies a stream into board memory in chunks through writeWords.
 */
using System;
using System.IO;
using System.Threading;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Fading.Hardware
{
    /*
     * Communication with the comServer running on the board's MicroBlaze.
     *
     * A request packet is written at REQ_ADDR, either register by register or
     * streamed after writing the start address to START_ADR. The transfer is
     * started by writing 0x2 and then 0x0 to the control register.
     * The response packet is read from RSP_ADDR.
     *
     * comServer packet:
     *
     * +----+----+----+----+----+...+----+----+----+----+
     * | payload length in words; the high word is the  |
     * | one's complement of the low word                |
     * +----+----+----+----+----+...+----+----+----+----+
     * | message type                                    |
     * +----+----+----+----+----+...+----+----+----+----+
     * | payload word 0 ... payload word N               |
     * +----+----+----+----+----+...+----+----+----+----+
     * | xor checksum of all other words of the packet   |
     * +----+----+----+----+----+...+----+----+----+----+
     * | sequence number                                 |
     * +----+----+----+----+----+...+----+----+----+----+
     */
    internal class etherCommunications
    {

        #region ETHER COMM CONSTANTS

        /// <summary>
        /// Upper limit, in payload words, for outgoing requests and for the length decoded from a
        /// response header.
        /// </summary>
        internal const int MAXMESSAGELEN = 2000;
        /// <summary>
        /// Message types; REQ_USER is the base that a user request number is added to, so
        /// userReq(5, ...) sends type 261.
        /// </summary>
        internal const int REQ_VERS = 0;
        internal const int REQ_WRITE_MEM = 1;
        internal const int REQ_READ_MEM = 2;
        internal const int REQ_TXFR = 3;
        internal const int REQ_USER = 256; // new comServer packet
        /// <summary>
        /// Shared by every instance and incremented before each packet is built, so the first
        /// packet carries 2; doTransaction matches responses against its current value.
        /// </summary>
        internal static UInt32 seqNo = 1;

        #endregion
 
        /// <summary>
        /// Static, so choosing register-by-register writes through DoRegisterWrites affects all
        /// instances; false selects the streaming path.
        /// </summary>
        private static bool doRegisterWrites = false;

        private readonly Address n5101AAddress;
        private readonly N5101AResource n5101AResource;
        /// <summary>
        /// Created in open(); the register methods use it without a null check, so they need open()
        /// first.
        /// </summary>
        private N5101ASession mercurySession;

        /// <summary>
        /// Bit mask of LOG_LEVEL_REGS and LOG_LEVEL_DPRAM; the request helpers call logMessage only
        /// when it is nonzero.
        /// </summary>
        private int etherSessionLogLevel;

        /// <summary>
        /// Set by open(); while it is false, sendRequest and readResponse return an error text.
        /// </summary>
        private bool mercuryConnected = false;
        /// <summary>
        /// Per-call timeout passed to each timed register access.
        /// </summary>
        private TimeSpan driverTimeout;
        /// <summary>
        /// Holds -1 until logMessage first checks the environment, then 0 or 1 for the rest of the
        /// object's life.
        /// </summary>
        private int logWanted = -1;

        const UInt16 REQ_ADDR = 0x4000;         // user request pkt addr
        const UInt16 RSP_ADDR = 0x6000;         // response pkt addr 
        const UInt16 START_ADR = 0x8300;        // MicroBlaze start addr
        const UInt16 CTRL_REG = 0x8304;         // control register addr
        const UInt16 INT_REG = 0x8308;          // interrupt register addr
        const UInt16 UB_STATUS = 0x830C;        // MicroBlaze status addr

        /// <summary>
        /// Deadline in milliseconds that the request helpers pass to doTransaction.
        /// </summary>
        private const int SERVERTIMEOUTMS = 100;
        /// <summary>
        /// Board addresses reached through comServer memory requests; getRevisionNo reads
        /// GPIO0_ADDR.
        /// </summary>
        private const UInt32 GPIO0_ADDR = 0xFFF10000;
        private const UInt32 GPIO1_ADDR = 0xFFF10100;

        /// <summary>
        /// Keeps the resource and its address; no session exists until open().
        /// </summary>
        internal etherCommunications(N5101AResource resource)
        {
            n5101AResource = resource;
            n5101AAddress = resource.Address;
            driverTimeout = TimeSpan.FromSeconds(1);
            // Only the presence of ETHER_REG_LOG matters (see logMessage), so both levels are logged.
            etherSessionLogLevel = LOG_LEVEL_REGS | LOG_LEVEL_DPRAM;
        }

        internal Address N5101AAddress
        {
            get { return n5101AAddress; }
        }

        internal String CardName
        {
            get { return ((Resource)n5101AResource).Name; }
        }

        /*
         * Log functions are executed when ETHER_REG_LOG is set as envirionment variable.
         */
        private const int LOG_LEVEL_REGS = 1;
        private const int LOG_LEVEL_DPRAM = 2;
        /// <summary>
        /// Select the log prefix: reads print "dl addr = val" and writes print "wl addr val", both
        /// in eight hex digits.
        /// </summary>
        private const int LOG_READ = 0;
        private const int LOG_WRITE = 1;
        /// <summary>
        /// Prints one access to the console when ETHER_REG_LOG exists in the environment, whatever
        /// its value. Addresses 0xfff14000 to 0xfff17fff count as DPRAM and all others as
        /// registers, and each class is printed only if its bit is set in etherSessionLogLevel.
        /// </summary>
        private void logMessage(int typ, UInt32 addr, UInt32 val)
        {
            if (logWanted == -1)
            {
                Object logperm = System.Environment.GetEnvironmentVariable("ETHER_REG_LOG");
                if (logperm == null)
                {
                    logWanted = 0;
                }
                else
                {
                    logWanted = 1;
                }
            }
            if (logWanted != 1) return;
            bool isregwrite = false;
            int isdpram = 0;
            if (addr >= 0xfff14000L && addr <= 0xfff17fffL) isdpram = 1;
            if ((etherSessionLogLevel & LOG_LEVEL_REGS) > 0)
            {
                if (isdpram == 0) isregwrite = true;
            }
            if ((etherSessionLogLevel & LOG_LEVEL_DPRAM) > 0)
            {
                if (isdpram != 0) isregwrite = true;
            }
            if (isregwrite)
            {
                Console.Write((typ == LOG_READ) ? "dl " : "wl ");
                Console.Write(" {0:x8}", addr);
                Console.WriteLine((typ == LOG_READ) ? " = {0:x8}" : " {0:x8}", val);
            }
        }


        /// <summary>
        /// Opens a new session and pulses AppSignal3ToU2 high then low; returns "OK" once these
        /// steps complete.
        /// </summary>
        internal String open()
        {
            mercurySession = n5101AResource.CreateSession();

            mercurySession.Open();

            mercuryConnected = true;

            mercurySession.AppSignal3ToU2 = true;
            mercurySession.AppSignal3ToU2 = false;

            return "OK";
        }

        /// <summary>
        /// Builds the header length word, with the length in the low half and its one's complement
        /// in the high half. For 3 words: 0x0003 | 0xFFFC0000 = 0xFFFC0003.
        /// </summary>
        private UInt32 payloadLen(UInt32 a)
        {
            return ((a & 0xffff) | (~(a & 0xffff) << 16));
        }

        /// <summary>
        /// Packs a status into the high half and a type into the low half, each first cut to 16
        /// bits: s = 1 and t = 2 give 0x00010002.
        /// </summary>
        private UInt32 msgTypeAndStatus(UInt32 s, UInt32 t)
        {
            return (((s & 0xffff) << 16) | (t & 0xffff));
        }


        /// <summary>
        /// Checks PCI access to the request area in five passes of two tests, returning the first
        /// failure text or "OK". The register test writes 0x100 random words one at a time from
        /// 0x4004 up to 0x4400 and reads them back. The streaming test writes 1000 words in one
        /// stream from the same start and reads each back as a register. Either way the request
        /// area is overwritten with random data.
        /// </summary>
        internal String testPciComm()
        {
            UInt32 addr;
            UInt32 wsize = 0x100;
            String prompt = "Register test failed";
            String streamPrompt = "Streaming test failed";
            // we will use this location for register access tests
            UInt32 req_region_addr = REQ_ADDR + 4;

            #region Register Test

            int firstLadderStep = 0;
            int endLadderStep = 5;
            int currentLadderStep;
            Random randomNumberGenerator = new Random();

            for (currentLadderStep = firstLadderStep; currentLadderStep < endLadderStep; currentLadderStep++)
            {
                UInt32 myAddr = req_region_addr;
                UInt32[] writeValues = new UInt32[wsize];
                for (addr = 0; addr < wsize; addr++)
                {
                    UInt32 wval = (UInt32)randomNumberGenerator.Next();
                    writeValues[addr] = wval;
                    bool tret = mercurySession.WriteU2Register((UInt16)myAddr, wval, driverTimeout);
                    if (!tret)
                    {
						return (prompt + "-pci timeout");
                    }
                    myAddr += 4;
                }
                //verify address lines 
                int nerrors = 0;
                myAddr = req_region_addr;
                UInt32 perAddr = 0;
                UInt64 expected = 0;
                UInt64 actual = 0;
                for (addr = 0; addr < wsize; addr++)
                {
                    UInt64 prr = 0xffffffff; // pci read value
                    bool tret = mercurySession.ReadU2Register((UInt16)myAddr, out prr, driverTimeout);
                    if (!tret)
                    {
						return (prompt + "-pci timeout");
                    }
                    // Only the low 32 bits of the read are compared, since the written values are
                    // 32-bit.
                    if ((UInt32)prr != writeValues[addr])
                    {
                        // Only the last mismatch is kept for the message, and its address and
                        // values print in decimal.
                        perAddr = myAddr;
                        expected = writeValues[addr];
                        actual = prr;
                        nerrors++;
                    }
                    myAddr += 4;
                }
                if (nerrors > 0)
                {
                    return prompt + "-data miscompare at " + perAddr + " expected " + expected + ", got " + actual;

                }
            } // multiple pass

            #endregion

            #region Streaming Tests

            // 1000 words cover 0x4004 through 0x4FA0.
            wsize = 1000;
            for (currentLadderStep = firstLadderStep; currentLadderStep < endLadderStep; currentLadderStep++)
            {
                UInt32 myAddr = req_region_addr;
                UInt64[] writeValues = new UInt64[wsize];
                for (addr = 0; addr < wsize; addr++)
                {
                    UInt64 wval = (UInt32)randomNumberGenerator.Next();
                    writeValues[addr] = wval;
                }
                // Streamed words go to the address last written to START_ADR, so the start is set
                // before each stream.
                bool tret = mercurySession.WriteU2Register(START_ADR, req_region_addr, driverTimeout);
                if (!tret)
                {
                    return (prompt);
                }
                tret = mercurySession.StreamToU2(writeValues, driverTimeout);
                if (!tret)
                {
                    return streamPrompt;
                }
                myAddr = req_region_addr;
                int nerrors = 0;
                for (addr = 0; addr < wsize; addr++)
                {
                    UInt64 prr = 0xffffffff; // pci read value
                    tret = mercurySession.ReadU2Register((UInt16)myAddr, out prr, driverTimeout);
                    if (!tret)
                    {
                        return (prompt);
                    }
                    myAddr += 4;
                    // Here the full 64-bit read value is compared, so the upper 32 bits must read
                    // back as zero to match.
                    if (prr != writeValues[addr])
                    {
                        nerrors++;
                    }
                }
                if (nerrors > 0)
                {
                    return streamPrompt;

                }
            } // multiple pass

            #endregion

            return "OK";
        }


        // Returns the payload length held in a comServer length word, or -1 when the
        // high word is not the complement of the low word or the length is too large.
        private int comServerMsgLength(int val)
        {
            // For 0xFFFC0003 the low half is 3 and ~val >> 16, masked, is also 3, so 3 is
            // returned. An all-zero word gives a low half of 0 but a complement half of 0xFFFF, so
            // -1; this is how readResponse tells an empty response area from a packet.
            int length = val & 0xffff;
            int negpart = ~val >> 16;
            negpart = negpart & 0xffff;
            if (length != negpart || length > MAXMESSAGELEN)
                return (-1);
            else
                return length;
        }


        /// <summary>
        /// Untimed single write whose session result is ignored; the address is cut to 16 bits, so
        /// 0x18304 becomes 0x8304.
        /// </summary>
        internal void writeU2Register(UInt32 addr, UInt32 word)
        {
            mercurySession.WriteU2Register((UInt16)addr, word);
        }


        /// <summary>
        /// Writes words[offset] through words[offset + count - 1] starting at address. It either
        /// writes one register at a time, advancing the address by 4, or sends one stream after
        /// loading START_ADR. Returns "Device timeout" at the first failed access, else "OK".
        /// </summary>
        internal String writeU2Registers(UInt32 address, UInt64[] words, int offset, int count)
        {
            UInt16 myAddr = (UInt16)address;

            if (doRegisterWrites)
            {
                for (int i = offset; i < offset + count; ++i)
                {
                    bool ret = mercurySession.WriteU2Register(myAddr, words[i], driverTimeout);

                    if (!ret)
                        return "Device timeout";

                    myAddr += 4;
                }
            }
            else
            {
                bool ret = mercurySession.WriteU2Register(START_ADR, myAddr, driverTimeout);
                
                if (!ret)
                    return "Device timeout";

                ret = mercurySession.StreamToU2(words, offset, count, driverTimeout);
                
                if (!ret)
                    return "Device timeout";
            }

            return "OK";
        }


        /// <summary>
        /// Untimed read whose 64-bit result is cut to its low 32 bits.
        /// </summary>
        internal UInt32 readU2Register(UInt32 addr)
        {
            return ((uint)mercurySession.ReadU2Register((UInt16)addr));
        }


        internal bool DoRegisterWrites
        {
            get { return doRegisterWrites; }
            set { doRegisterWrites = value; }
        }


        /// <summary>
        /// Builds a packet of reqLen + 4 words and writes it at REQ_ADDR without starting the
        /// transfer; payload must hold at least reqLen words. The checksum is the XOR of every
        /// other word, so all words together XOR to zero. For reqLen 2 the packet occupies 0x4000
        /// through 0x4014, with the checksum at 0x4010.
        /// </summary>
        internal String sendRequest(Int32 msgType, Int32 reqLen, UInt32[] payload)
        {
            if (!mercuryConnected)
            {
                return ("Mercury board is not connected.");
            }

            if (reqLen > MAXMESSAGELEN)
            {
                return ("Requested message size is to large");
            }
            UInt64 payloadLength = payloadLen((UInt32)reqLen);

            UInt64 checksum = 0;

            // construct packet
            UInt64[] pkt = new UInt64[reqLen + 4];
            pkt[0] = payloadLength;
            checksum = payloadLength;
            pkt[1] = (UInt64)msgType;
            checksum = checksum ^ (UInt64)msgType;
            for (int i = 0; i < reqLen; i++)
            {
                pkt[i + 2] = (UInt64)payload[i];
                checksum = checksum ^ (UInt64)payload[i];
            }
            // The counter moves on before use, so afterwards getLastSeqNo reports this packet's
            // number.
            seqNo += 1;
            checksum = checksum ^ (UInt64)seqNo;
            pkt[reqLen + 2] = checksum;
            pkt[reqLen + 3] = (UInt64)seqNo;
            int nelems = reqLen + 4;
            UInt16 myAddr = REQ_ADDR;
            if (doRegisterWrites)
            {
                for (int i = 0; i < nelems; ++i)
                {
                    bool ret = mercurySession.WriteU2Register(myAddr, pkt[i], driverTimeout);
                    if (!ret)
                    {
                        return ("Device timeout");
                    }
                    myAddr += 4;
                }
            }
            else
            {
                // The stream lands at REQ_ADDR because START_ADR is loaded with it first.
                bool ret = mercurySession.WriteU2Register(START_ADR, REQ_ADDR, driverTimeout);
                if (!ret)
                {
                    return ("Device timeout");
                }
                ret = mercurySession.StreamToU2(pkt, driverTimeout);
                if (!ret)
                {
                    return ("Device timeout");
                }
            }
            return ("OK");
        }

        /// <summary>
        /// Sends a request, starts it and waits up to timeoutMs for the matching response; any send
        /// or register failure ends the call with its error text. rsp and rspLengthWords describe
        /// the last packet read, so they describe the matching response only when "OK" is returned.
        /// </summary>
        internal String doTransaction(int msgType, int reqLen, UInt32[] payload, out UInt32[] rsp, out int rspLengthWords, int timeoutMs)
        {
            rsp = null;
            rspLengthWords = 0;
            String ret = this.sendRequest(msgType, reqLen, payload); // calls doRegisterWrites or stream
            if (!ret.StartsWith("OK"))
            {
                return ret;
            }
            // issue transaction
            uint myAddr;
            myAddr = CTRL_REG;
            bool b = mercurySession.WriteU2Register((UInt16)myAddr, 2, driverTimeout);
            if (!b)
            {
                return "Device timeout";
            }
            myAddr = CTRL_REG;
            b = mercurySession.WriteU2Register((UInt16)myAddr, 0, driverTimeout);
            if (!b)
            {
                return "Device timeout";
            }
            // Read after sendRequest, so it equals the sequence number just sent.
            int mySequenceId = getLastSeqNo();
            // wait for response
            DateTime startTime = DateTime.Now;
            TimeSpan runForMS = new TimeSpan(0, 0, 0, 0, timeoutMs);
            DateTime endTime = startTime + runForMS;
            bool gotit = false;
            // Each pass makes a single readResponse attempt. A checksum-valid response with
            // another sequence number, such as one left from an earlier transaction, is ignored,
            // and polling goes on without delay until the deadline.
            while (DateTime.Now < endTime)
            {
                ret = this.readResponse(out rsp, out rspLengthWords, 1);
                if (ret.StartsWith("OK"))
                {
                    int rspSequenceId = getMsgSeqNo(rsp);
                    if (mySequenceId == rspSequenceId)
                    {
                        gotit = true;
                        break;
                    }
                }
            }
            if (!gotit)
            {
                return "Transaction timed out.";
            }
            return "OK";
        }

        internal int getMsgType(UInt32[] msg)
        {
            return (int)msg[1];
        }

        internal int getMsgPayloadLength(UInt32[] msg)
        {
            return this.comServerMsgLength((Int32)msg[0]);
        }

        /// <summary>
        /// The sequence number is the last word, at index length + 3, so a packet with 2 payload
        /// words has it at index 5.
        /// </summary>
        internal int getMsgSeqNo(UInt32[] msg)
        {
            int reqlen = comServerMsgLength((int)msg[0]);
            return (int)msg[0+ reqlen + 3];
        }

        internal int getLastSeqNo()
        {
            return (int)seqNo;
        }

        /// <summary>
        /// timeout counts read attempts, not time. Each attempt reads the length word at RSP_ADDR
        /// and stops at the first valid one, and a failed read ends the wait. With timeout 1, a
        /// valid word leaves timeout at 0 and reading continues; an invalid one runs the loop test
        /// again, leaves timeout at -1 and reports a time-out.
        /// </summary>
        internal String readResponse(out UInt32[] rsp, out int rspLengthWords, int timeout)
        {
            rsp = null;
            rspLengthWords = 0;
            if (! mercuryConnected)
            {
                return ("Mercury board is not connected.");
            }
            int rspLen = 0;
            UInt32 myAddr = RSP_ADDR;
            while (timeout-- > 0)
            {
                UInt64 lengthWord = 0;
                bool ret = mercurySession.ReadU2Register((UInt16)myAddr, out lengthWord, driverTimeout);
                if (!ret) 
                {
                    timeout = -1;
                    break;
                }

                rspLen = comServerMsgLength((int)lengthWord);
                if (rspLen >= 0)
                    break;
            }
            if (timeout < 0 || rspLen < 0)
            {
                return ("read response timed out");
            }
            rspLen = rspLen + 4;  // add 4 words for length, type, checksum and sequence number
            rspLengthWords = rspLen;
            rsp = new UInt32[rspLen];
            UInt32 cksum = 0; ;
            // Reading restarts at RSP_ADDR, so rsp holds the whole packet including its header;
            // these reads are untimed.
            for (int i = 0; i < rspLen; i++)
            {
                UInt64 rsp64 = mercurySession.ReadU2Register((UInt16)myAddr);
                rsp[i] = (UInt32)rsp64;
                cksum = cksum ^ rsp[i];
                myAddr += 4;
            }
            // A valid packet's checksum is the XOR of all its other words, so XOR over the whole
            // packet is zero; a nonzero result rejects the packet.
            if (cksum != 0) 
            {
                return ("bad crc");
            }
            return ("OK");
        }



        // dedicated requests

        internal UInt32 versionReq(UInt32 testWord, out int errFlag)
        {
            // Sends testWord and its complement as a REQ_VERS request and returns the first
            // response payload word, rsp[2]; on failure errFlag is -1 and 0 is returned.
            errFlag = 0;
            UInt32[] payload = { 0, 0 };
            payload[0] = testWord;
            payload[1] = ~testWord;
            UInt32[] rsp = new UInt32[4];
            int reqLen = 2;
            int rspLengthWords = 0;
            int rspPayloadIndex = 2;
            String ret = doTransaction(REQ_VERS, reqLen, payload,
                                                 out rsp, out rspLengthWords,
                                                 SERVERTIMEOUTMS);

            if (!ret.StartsWith("OK")) 
            {
                errFlag = -1;
                return 0;
            }
            return rsp[rspPayloadIndex];
        }

        internal UInt32 pingTest(UInt32 testWord, int wordCount, out int errFlag)
        {
            // Sends wordCount words testWord, testWord + 1, ... as a REQ_VERS request and returns
            // response word 4, the third payload word. errFlag stays -1 on failure, and also when
            // wordCount is below 1, in which case testWord is returned without sending.
            errFlag = -1;
            if (wordCount < 1) return testWord;
            UInt32[] payload = new UInt32[wordCount];
            for (int i = 0; i < wordCount; i++)
            {
                payload[i] = (UInt32)(testWord + i);
            }
            UInt32[] rsp = new UInt32[4];
            int reqLen = wordCount;
            int rspLengthWords = 0;
            int rspPayloadIndex = 4;
            String ret = doTransaction(REQ_VERS, reqLen, payload,
                                                 out rsp, out rspLengthWords,
                                                 SERVERTIMEOUTMS);

            if (!ret.StartsWith("OK"))
            {
                return 0;
            }
            errFlag = 0;
            return rsp[rspPayloadIndex];
        }

        internal UInt32 readWord(UInt32 addr, out int errFlag)
        {
            // Asks comServer to read one word of board memory: the payload is the address and a
            // count of 1, and the value is the first response payload word. Logging then depends
            // only on ETHER_REG_LOG, since the constructor sets etherSessionLogLevel to 3.
            errFlag = -1;
            UInt32[] req = { addr, 1 };
            UInt32[] rsp = new UInt32[4];
            int reqLen = 2;
            int rspLengthWords = 0;
            int rspPayloadIndex = 2;
            String ret = doTransaction(REQ_READ_MEM, reqLen, req,
                                                 out rsp, out rspLengthWords,
                                                 SERVERTIMEOUTMS);

            if (!ret.StartsWith("OK")) 
            {
                errFlag = -1;
                return 0;
            }
            UInt32 val = rsp[rspPayloadIndex];
            if (etherSessionLogLevel != 0)
            {
                logMessage(LOG_READ, addr, val);
            }
            errFlag = 0;
            return val;
        }

        internal UInt32[] readWords(UInt32 addr, int nwords)
        {
            // Reads up to 30 consecutive words in one request and returns them from response index
            // 2 onward. A request for more than 30 returns null without sending, as does a failed
            // transaction; logged addresses step by 4 bytes per word.
            if (nwords > 30)
            {
                return null;
            }
            UInt32[] req = { addr, (UInt32)nwords };
            UInt32[] rsp = new UInt32[5 + nwords];
            int reqLen = 2;
            int rspLengthWords = 0;
            int rspPayloadIndex = 2;
            String ret = doTransaction(REQ_READ_MEM, reqLen, req,
                                                 out rsp, out rspLengthWords,
                                                 SERVERTIMEOUTMS);

            if (!ret.StartsWith("OK"))
            {
                return null;
            }
            UInt32[] vals = new UInt32[nwords];
            for (int i = 0; i < nwords; i++)
            {
                vals[i] = rsp[i + rspPayloadIndex];
                if (etherSessionLogLevel != 0)
                {
                    logMessage(LOG_READ, (UInt32)(addr + i * 4), vals[i]);
                }
            }
            return vals;
        }

        internal int writeWords(UInt32 addr, UInt32[] words, int nwords, int startWord)
        {
            // The payload is the target address followed by words[startWord] through
            // words[startWord + nwords - 1], so it is nwords + 1 words long. Returns 0 or -1; on
            // success only nonzero values are logged.
            int reqLen = 1 + nwords;
            UInt32[] req = new UInt32[reqLen];
            req[0] = addr;
            for (int i = 0; i < nwords; i++)
            {
                req[i + 1] = words[i + startWord];
            }
            UInt32[] rsp = new UInt32[4];
            int rspLengthWords = 0;
            String ret = doTransaction(REQ_WRITE_MEM, reqLen, req,
                                                 out rsp, out rspLengthWords,
                                                 SERVERTIMEOUTMS);

            int retVal = ret.StartsWith("OK") ? 0 : -1;
            if (etherSessionLogLevel != 0 && retVal == 0)
            {
                for (int i = 0; i < nwords; i++)
                {
                    UInt32 val = req[i + 1];
                    if (val != 0)
                    {
                        logMessage(LOG_WRITE, (UInt32)(addr + 4 * i), val);
                    }
                }
            }
            return retVal;
        }

        internal UInt32[] userReq(UInt32 reqNo, UInt32[] words, int nwords, int startWord)
        {
            // Sends a slice of words as a user request of type REQ_USER + reqNo, and returns null
            // on failure. Otherwise it returns a copy of the response from index 2 to the end,
            // rspLengthWords - 2 words: the payload followed by the checksum and sequence number
            // words.
            int reqLen = nwords;
            UInt32[] payload = new UInt32[reqLen];
            for (int i = 0; i < nwords; i++)
            {
                payload[i] = words[i + startWord];
            }
            UInt32[] rsp = new UInt32[36];
            int rspLengthWords = 0;
            String ret = doTransaction(REQ_USER + (int)reqNo, reqLen, payload,
                                                 out rsp, out rspLengthWords,
                                                 SERVERTIMEOUTMS);

            if (!ret.StartsWith("OK"))
            {
                return null;
            }
            int myPayloadLength = rspLengthWords - 2;  // word 0 and 1 of header not part of payload
            if (myPayloadLength < 1)
            {
                myPayloadLength = 1;  // force legal value
                rsp[2] = 0;
            }
            UInt32[] rspPayload = new UInt32[myPayloadLength];
            for (int i = 0; i < myPayloadLength; i++)
            {
                rspPayload[i] = rsp[i+2];
            }
            return rspPayload;
        }

        internal int writeWord(UInt32 addr, UInt32 word)
        {
            // Same request as writeWords with a single word: the payload is {addr, word}, two
            // words in all.
            int reqLen = 1;
            int payloadSize = 1 + reqLen; // 1 address + reqLen
            UInt32[] req = new UInt32[payloadSize];
            req[0] = addr;
            req[1] = word;
            UInt32[] rsp = new UInt32[4];
            int rspLengthWords = 0;
            String ret = doTransaction(REQ_WRITE_MEM, payloadSize, req,
                                                 out rsp, out rspLengthWords,
                                                 SERVERTIMEOUTMS);

            int retVal = ret.StartsWith("OK") ? 0 : -1;
            if (etherSessionLogLevel != 0 && retVal == 0)
            {
                logMessage(LOG_WRITE, addr, word);
            }
            return retVal;
        }


        internal int uBlazeTXFR(UInt32 addr)
        {
            // Sends a REQ_TXFR request carrying only addr; returns 0 on an "OK" transaction and -1
            // otherwise, without examining the response content.
            int reqLen = 1;
            UInt32[] req = new UInt32[reqLen];
            req[0] = addr;
            UInt32[] rsp = new UInt32[4];
            int rspLengthWords = 0;
            String ret = doTransaction(REQ_TXFR, reqLen, req,
                                                 out rsp, out rspLengthWords,
                                                 SERVERTIMEOUTMS);

            int retVal = ret.StartsWith("OK") ? 0 : -1;
            return retVal;
        }


        internal int getRevisionNo()
        {
            // Reads GPIO0_ADDR through comServer; -1 signals a failed transaction.
            int errFlag = 0;
            UInt32 rev = readWord(GPIO0_ADDR, out errFlag);
            if (errFlag != 0)
            {
                return (-1);
            }
            return (int)rev;
        }

        internal Int32 resetMicroBlaze()
        {
			// set bit 0 of the control register
            mercurySession.WriteU2Register(CTRL_REG, 1);
			// clear the bit
            mercurySession.WriteU2Register(CTRL_REG, 0);
            return 0;
        }

        internal int getUBStatus()
        {
            // Direct register read of UB_STATUS, cut to int.
            return (int)mercurySession.ReadU2Register(UB_STATUS);            
        }

        internal int downloadFile(string fName, UInt32 startAddr)
        {
            // Opens the file for shared reading and returns -1 if that throws; otherwise it
            // returns downloadStream's result and then closes the file.
            FileStream inp = null;
            try
            {
                inp = new FileStream(fName, FileMode.Open,
                                     FileAccess.Read, FileShare.Read);
            }
            catch
            {
                return (-1);
            }
            if (inp == null)
            {
                return (-1);
            }
            int rv = downloadStream(inp, startAddr);
            inp.Close();
            return rv;
        }

        internal int downloadStream(Stream inp, UInt32 startAddr)
        {
            // Copies a stream into board memory from startAddr in chunks of up to 4096 bytes. Each
            // chunk becomes one writeWords request of up to 1024 words plus the address, within
            // MAXMESSAGELEN. Returns 0 at end of stream, and -1 on a read or write failure or,
            // with verify on, on a read-back problem.
            int maxbytes = 4096;
            UInt32 addr = startAddr;
            bool verify = false; // set this to perform read verification after each write operation

            Byte[] buffer = new Byte[maxbytes];
            UInt32[] fbuffer = new UInt32[maxbytes / 4];
            while (true)
            {
                int readCount = 0;
                try
                {
                    readCount = inp.Read(buffer, 0, maxbytes);
                } 
                catch
                {
                    return -1;
                }
                // Waits 250 ms after every read, including the final empty one; a 10240-byte
                // stream is read as 4096, 4096, 2048 and 0 bytes, so four pauses, one second in
                // all.
                System.Threading.Thread.Sleep(250);
                if (readCount == 0) 
                { 
                    break; 
                }
                int maxWord = 0;
                int ele = 0;
                while (ele < readCount)
                {
                    // Bytes are packed big-endian, so 0x12, 0x34, 0x56, 0x78 become 0x12345678.
                    UInt32 t1 = buffer[ele];
                    UInt32 t2 = buffer[ele + 1];
                    UInt32 t3 = buffer[ele + 2];
                    UInt32 t4 = buffer[ele + 3];
                    fbuffer[maxWord] = ((t1 << 24) | (t2 << 16) |( t3 << 8) | t4);
                    maxWord++;
                    ele += 4;
                }
                int rv = writeWords(addr, fbuffer, maxWord, 0);
				if(rv == -1) return -1;
                if (verify)
                {
                    int miscompares = 0;
                    int devErrors = 0;
                    // Each word is read back through a separate comServer request, counting failed
                    // requests and mismatches separately.
                    for (int i = 0; i < maxWord; i++)
                    {
                        int errFlag = 0;
                        UInt32 wordAddress = (UInt32)(addr + 4 * i);
                        UInt32 val = readWord(wordAddress, out errFlag);
                        if (errFlag != 0) 
                        { 
                            devErrors++; 
                        }
                        if (val != fbuffer[i])
                        {
                            miscompares++;
                        }
                    }
                    if (miscompares != 0 || devErrors != 0)
                    {
                        return -1;
                    }
                }
                // The address advances by the bytes consumed, 4 per word, so the next chunk lands
                // right after this one.
                addr = (uint)(addr + readCount);
            }
            return 0;
        }

    }
}
