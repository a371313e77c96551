/*
 * Drives the SSIO serial link through six registers at fixed offsets from a base address on an
 * N5101A session. Commands go out one byte at a time, or large blocks are streamed from a
 * streaming buffer. Each byte command is framed in one of these kinds: chip select, register
 * length, page, register, instruction, or a 0x60 … 0x00 data frame. The driver remembers the last
 * length, page, register and instruction it sent and skips a command that repeats them;
 * construction, reset and select_device clear that memory. A parallel write needs
 * set_register_length first; register_write then selects the register, sends PAR_WRITE and sends
 * the bytes. Without a session the register properties read 0 and ignore writes, while members
 * that use Session directly throw.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Agilent.BasebandStudio.N5101A;
using Verbose_Debug = Agilent.BasebandStudio.Visa.Verbose_Debug_Timing;

namespace Agilent.BasebandStudio.N5102
{
    public partial class SSIO_HwDriver
    {
        #region [private constants and members]
        /// <summary>
        /// Sentinels for the mirrored register and page addresses; both are above 0x3FF, the
        /// largest address select_register and select_page can encode, so after
        /// init_mirrored_states the next selection of any encodable address counts as a change and
        /// is sent.
        /// </summary>
        private const UInt32 NO_REG_SELECTED = 0xFFFF;
        private const UInt32 NO_PAGE_SELECTED = 0xFFFF;
        /// <summary>
        /// Zero marks the register length as unknown, so the next set_register_length call with any
        /// nonzero size sends its command.
        /// </summary>
        private const UInt32 REG_LEN_NOT_SET = 0;
        private const int SSIO_READ_TIME_OUT = 2;  // in seconds

        private Verbose_Debug m_debugPrint;
        internal void debug_print(string s)
        {
        }

        /// <summary>
        /// Bits written to UART_CTRL_REG: write_byte keeps SSIO_RESET_L_BIT set in both of its
        /// writes, TX_SEND_BIT starts a send, and read_byte clears and then sets RX_NEXT_BIT around
        /// each received byte.
        /// </summary>
        private const UInt16 SSIO_RESET_L_BIT = 0x01;
        private const UInt16 TX_SEND_BIT = 0x02;
        private const UInt16 RX_NEXT_BIT = 0x04;

        /// <summary>
        /// Bits read from UART_STATUS_REG; TX_COMPLETE_BIT has the same value, 0x01, as
        /// SSIO_RESET_L_BIT, but it belongs to a different register.
        /// </summary>
        private const UInt16 TX_COMPLETE_BIT = 0x01;
        private const UInt16 RX_DATA_READY_BIT = 0x02;

        /// <summary>
        /// Streaming buffer kept between stream_blk calls and reused while it is at least as long
        /// as the padded block; transferBlkAllocated tells whether it has been set yet.
        /// </summary>
        private StreamingBuffer m_sBuf;
        Boolean transferBlkAllocated = false;

        /// <summary>
        /// The Session setter keeps HasSession in step with m_hgSession, and the register
        /// properties test HasSession first so they never reach the throwing Session getter.
        /// </summary>
        private bool HasSession = false;
        private N5101ASession m_hgSession;

        private ushort m_baseAddress;
        bool reverseBitsInitialized = false;
        byte[] reverseBits = new byte[256];

        /// <summary>
        /// Instruction words that send_instruction indexes by the integer value of
        /// SSIO_Instruction, so their order must follow that enum: there are seven entries for its
        /// seven members, with NONE at index 0.
        /// </summary>
        ushort[] SSIO_Instructions = { 0x0000, 0x0F02, 0x2F02, 0x4F02, 0x6F02, 0x8F02, 0xAF02 };

        /// <summary>
        /// These record what was last sent to the device: the register length as the caller gave it
        /// in bits (not the reduced value on the wire), the register address, the page address and
        /// the instruction. Each sending method compares its argument with these and skips the
        /// command when it is unchanged.
        /// </summary>
        private uint m_reg_length, m_reg_address, m_page_address;
        private SSIO_Instruction m_instruction;

        #endregion

        #region [constructors]
        /// <summary>
        /// Starts with cleared mirrors and no session; Session must be assigned before any register
        /// access has an effect.
        /// </summary>
        public SSIO_HwDriver(UInt16 baseAddress)
        {

            init_mirrored_states();

            transferBlkAllocated = false;
            m_baseAddress = baseAddress;
            HasSession = false;
        }

        /// <summary>
        /// Same as the other constructor, but also keeps the verbose debug object.
        /// </summary>
        public SSIO_HwDriver(UInt16 baseAddress, Verbose_Debug _verbose)
        {

            init_mirrored_states();

            transferBlkAllocated = false;
            m_baseAddress = baseAddress;
            m_debugPrint = _verbose;
            HasSession = false;
        }
        #endregion

        #region [public properties requiring Agilent N510XA driver]
        // Registers starting at 0 are in the SSIO component
        public UInt64 UART_TX_DATA_REG
        {
            // Offset 0 from the base address; without a session a read gives 0 and a write is
            // dropped.
            get
            {
                if (!HasSession) { return 0; }
                return Session.ReadU2Register(m_baseAddress);
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register(m_baseAddress, value);
            }
        }
        /// <summary>
        /// Control register at base + 1. write_byte sets it outright, while read_byte, stream_blk
        /// and transfer_prog read, modify and write it back; without a session that read gives 0
        /// and the write does nothing.
        /// </summary>
        public UInt32 UART_CTRL_REG
        {
            get
            {
                if (!HasSession) { return 0; }
                return Convert.ToUInt32(Session.ReadU2Register(Convert.ToUInt16(m_baseAddress + 1)));
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register(Convert.ToUInt16(m_baseAddress + 1), value);
            }
        }

        // Registers starting at 1 are in the  FPGA IO
        internal UInt32 UART_STATUS_REG
        {
            // Status register at base + 2, polled for TX_COMPLETE_BIT and RX_DATA_READY_BIT; reset
            // and resetOnly write 0 to it.
            get
            {
                if (!HasSession) { return 0; }
                return Convert.ToUInt32(Session.ReadU2Register(Convert.ToUInt16(m_baseAddress + 2)));
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register(Convert.ToUInt16(m_baseAddress + 2), value);
            }
        }

        // Registers starting at 1 are in the  FPGA IO
        internal UInt32 UART_RX_DATA_REG
        {
            // Receive register at base + 3; read_byte keeps only its low 8 bits.
            get
            {
                if (!HasSession) { return 0; }
                return Convert.ToUInt32(Session.ReadU2Register(Convert.ToUInt16(m_baseAddress + 3)));
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register(Convert.ToUInt16(m_baseAddress + 3), value);
            }
        }

        internal UInt32 UART_FIFO_STATUS
        {
            get
            {
                if (!HasSession) { return 0; }
                // Read-only, at base + 6.
                return Convert.ToUInt32(Session.ReadU2Register(Convert.ToUInt16(m_baseAddress + 6)));
            }
        }


        /// <summary>
        /// Programming-status register at base + 5; send_serial_word, stream_blk and transfer_prog
        /// write values such as 0x01, 0x02, 0x03 and 0x00 to it around their transfers.
        /// </summary>
        public uint UART_PROG_STAT_REG
        {
            get
            {
                if (!HasSession) { return 0; }
                return Convert.ToUInt32(Session.ReadU2Register(Convert.ToUInt16(m_baseAddress + 5)));
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register(Convert.ToUInt16(m_baseAddress + 5), value);
            }
        }

        #endregion

        #region [private/internal methods/properties requiring Agilent N510XA driver]
        /// <summary>
        /// reset, select_device and both constructors call this, so that later length, page,
        /// register and instruction calls send their commands instead of trusting the old state.
        /// </summary>
        private void init_mirrored_states()
        {
            m_reg_length = REG_LEN_NOT_SET;
            m_reg_address = NO_REG_SELECTED;
            m_page_address = NO_PAGE_SELECTED;
            m_instruction = SSIO_Instruction.NONE;
        }

        internal N5101ASession Session
        {
            // The getter throws ApplicationException when no session is set, so stream_blk and
            // recurseTransferBlk, which read Session without checking HasSession, throw as well.
            get { if (!HasSession) throw new ApplicationException("N5101A session is not open."); return m_hgSession; }
            // Assigning null detaches the session and turns every register property back into a
            // no-op.
            set { m_hgSession = value; HasSession = (m_hgSession == null ? false : true); }
        }

        /// <summary>
        /// Sends the high byte first, then the low byte, with neither bit-reversed; 0x96D8 goes out
        /// as 0x96 and then 0xD8.
        /// </summary>
        private void write_UInt16(ushort output)
        {
            write_byte(Convert.ToByte((output >> 8) & 0xFF), false);
            write_byte(Convert.ToByte(output & 0xFF), false);
        }

        public void write_byte(byte output, bool lsb_first)
        {
            if (lsb_first)
                output = reverse_bits(output);

            // The control register is first set to SSIO_RESET_L_BIT alone, which clears
            // TX_SEND_BIT; the data is loaded and then TX_SEND_BIT is raised, so the bit goes from
            // clear to set once for every byte. Nothing waits for TX_COMPLETE_BIT between bytes.
            UART_CTRL_REG = SSIO_RESET_L_BIT;
            UART_TX_DATA_REG = output;
            UART_CTRL_REG = (UInt16)(SSIO_RESET_L_BIT | TX_SEND_BIT);

        }

        /// <summary>
        /// Writes all 64 bits straight to the TX data register without touching the control
        /// register; send_serial_word calls it while UART_PROG_STAT_REG holds 0x01.
        /// </summary>
        public void write_word(UInt64 output)
        {
            UART_TX_DATA_REG = output;


        }

        public unsafe int read_byte(byte* in_buff)
        {
            // ~RX_NEXT_BIT & 0xFF is 0xFB, so this read-modify-write clears bit 2 and also every
            // control bit above bit 7.
            UART_CTRL_REG &= (UInt32)(~RX_NEXT_BIT & 0xFF);

            // The counter starts at 1 and is tested after each poll that finds no data: 1 and 2
            // pass, and 3 exceeds SSIO_READ_TIME_OUT. The third empty poll therefore writes 0 to
            // *in_buff and returns the timeout code, after two sleeps.
            int timeOut = 1;
            while ((UART_STATUS_REG & RX_DATA_READY_BIT) == 0)
            {
                if (timeOut++ > SSIO_READ_TIME_OUT)
                {
                    *in_buff = 0;
                    return Convert.ToInt16(SSIO_Error.SSIO_ERR__READ_TIME_OUT);
                }
                // new TimeSpan(10) is ten ticks of 100 ns, which is one microsecond.
                Thread.Sleep(new TimeSpan(10));
            }

            // Sets RX_NEXT_BIT again once data is ready, pairing with the clear at the top, and
            // then takes the low 8 bits of the receive register as the byte.
            UART_CTRL_REG |= RX_NEXT_BIT;

            *in_buff = Convert.ToByte(UART_RX_DATA_REG & 0xFF);

            // The SSIO_Error code comes back as an int; SSIO_ERR__NO_ERR is 0.
            return Convert.ToInt16(SSIO_Error.SSIO_ERR__NO_ERR);
        }

        /// <summary>
        /// Mirrors a 16-bit value, so bit 0 becomes bit 15. Bytes go to the byte overload.
        /// </summary>
        public UInt16 reverse_bits(UInt16 b)
        {
            UInt16 rtn = 0;
            UInt16 bitLocation = 1;

            // bitLocation stays 1 while b shifts right, so each pass takes the next low bit of the
            // input and places it at position 15 - bit; 0x0001 becomes 0x8000 and 0x0003 becomes
            // 0xC000.
            for (UInt16 bit = 0; bit < 16; bit++)
            {
                rtn |= Convert.ToUInt16((b & bitLocation) << ((15 - bit)));

                b >>= 1;
            }
            return rtn;
        }

        /// <summary>
        /// Clears the control, status and receive registers, then sends the word 0xFF7F. Unlike
        /// reset it leaves the mirrored length, page, register and instruction as they were, so
        /// later calls may still skip commands they treat as already sent.
        /// </summary>
        public void resetOnly()
        {
            // Writing 0 also drops SSIO_RESET_L_BIT; the first write_byte afterwards sets it
            // again.
            UART_CTRL_REG = 0;

            UART_STATUS_REG = 0;
            UART_RX_DATA_REG = 0;
            write_UInt16(0xFF7F);
    

        }

        /// <summary>
        /// Clears the UART registers, sends the words 0xFF7F (0xFF7E with SSIO_RESET_L_BIT added)
        /// and 0x96D8, then a zero byte, and finally forgets all mirrored state so the next
        /// commands are sent in full.
        /// </summary>
        public void reset()
        {
            UART_CTRL_REG = 0;

            UART_STATUS_REG = 0;
            UART_RX_DATA_REG = 0;
            write_UInt16(0xFF7E | SSIO_RESET_L_BIT);
            write_UInt16(0x96D8);
            write_byte(0, false);

            init_mirrored_states();
        }

        /// <summary>
        /// Used to wake up the SSIO Slave. 
        /// This may be necessary if the SSIO ends up in a state
        /// where it is not receiving serial data on its RX line, or 
        /// holding on to data created from its transmission. 
        /// This function will kick it out of its unknown state and 
        /// turn it back on. SSIO Errata document describes this issue.
        /// </summary>
        public void wake_up()
        {
            // 16386 words of 0xFFFF, which is 32772 bytes with every bit set, go out before the
            // reset.
            for (int i = 0; i < 16386; i++)
            {
                write_UInt16(0xffff);
            }
            reset();
        }

        public void select_device(int chip_select)
        {
            // Sends 0x7F and then the chip number; the mask keeps only its low four bits, so chip
            // 17 selects the same device as chip 1.
            write_byte(0x7F, false);
            byte do_data = Convert.ToByte(chip_select & 0x0F);
            write_byte(do_data, false);
            
            // The mirrors describe the previously selected device, so they are cleared to make the
            // new device receive its own length, page, register and instruction.
            init_mirrored_states();
        }

        /// <summary>
        /// Sends a length command only when the bit count differs from the mirror. The wire value
        /// is reg_size - 3, split into bit 0 (above the 0x3F low bits of the first byte), bits 1-8
        /// and bits 9-15, followed by a zero byte. For 16 bits the wire value is 13, which sends
        /// 0xBF, 0x06, 0x00, 0x00.
        /// </summary>
        public void set_register_length(UInt32 reg_size)
        {
            // 3 more bits for instruction needed
            if (reg_size != m_reg_length)
            {
                debug_print(String.Format("reg len sent: {0:X}", reg_size));
                reg_size -= 3;
                byte do_data = Convert.ToByte(0x3F | ((reg_size & 0x1) << 7));
                write_byte(do_data, false);
                do_data = Convert.ToByte((reg_size & 0x1FE) >> 1);
                write_byte(do_data, false);
                do_data = Convert.ToByte((reg_size & 0xFE00) >> 9);
                write_byte(do_data, false);
                write_byte(0x00, false);
                // Stores the caller's value rather than the reduced one, so the comparison above
                // matches the next identical request.
                m_reg_length = reg_size + 3;
            }
        }

        /// <summary>
        /// Page bits 0-1 go in the top of a byte whose low bits are 0x1F, bits 2-9 go in the next
        /// byte, and a zero byte follows. Higher bits are dropped, but the mirror keeps the full
        /// value. Page 5 sends 0x5F, 0x01, 0x00.
        /// </summary>
        public void select_page(UInt32 page_addr)
        {
            debug_print(String.Format("ssio sel page: {0:X}", page_addr));
            if (page_addr != m_page_address)
            {
                byte do_data = Convert.ToByte(0x1F | ((page_addr & 0x3) << 6));
                write_byte(do_data, false);
                do_data = Convert.ToByte((page_addr & 0x3FC) >> 2);
                write_byte(do_data, false);
                write_byte(0x00, false);
                m_page_address = page_addr;
            }
        }

        /// <summary>
        /// Register bits 0-3 fill the top nibble of a byte whose low bits are 0x07, bits 4-9 go in
        /// the next byte, and a zero byte follows. Register 75 (0x4B) sends 0xB7, 0x04, 0x00.
        /// </summary>
        public void select_register(UInt32 reg_addr)
        {
            debug_print(String.Format("ssio select reg: {0:X}", reg_addr));
            if (reg_addr != m_reg_address)
            {
                byte do_data = Convert.ToByte(0x07 | ((reg_addr & 0xF) << 4));
                write_byte(do_data, false);
                do_data = Convert.ToByte((reg_addr & 0x3F0) >> 4);
                write_byte(do_data, false);
                write_byte(0x00, false);
                m_reg_address = reg_addr;
            }
        }

        /// <summary>
        /// Sends the matching SSIO_Instructions word only when it differs from the last instruction
        /// sent; PAR_WRITE, with value 1, uses the entry at index 1.
        /// </summary>
        internal void send_instruction(SSIO_Instruction instruction)
        {
            if (instruction != m_instruction)
            {
                write_UInt16(SSIO_Instructions[Convert.ToInt16(instruction)]);
                m_instruction = instruction;
            }
        }

        /// <summary>
        /// Frames the payload as 0x60, num_bytes data bytes, then 0x00; num_bytes must not exceed
        /// out_data.Length, or indexing throws.
        /// </summary>
        public void send_data(byte[] out_data, int num_bytes, bool lsb_first)
        {
            write_byte(0x60, false);

            for (int i = 0; i < (num_bytes); i++)
            {
                write_byte(out_data[i], lsb_first);
            }

            write_byte(0x00, false);
        }


        /// <summary>
        /// Same framing as send_data; serial_write uses it after sending SER_WRITE.
        /// </summary>
        public void send_serial_data(byte[] out_data, int num_bytes, bool lsb_first)
        {
            write_byte(0x60, false);

            for (int i = 0; i < (num_bytes); i++)
            {
                write_byte(out_data[i], lsb_first);
            }

            write_byte(0x00, false);
        }

        /// <summary>
        /// Frames like send_data, but moves the payload as 64-bit words through the TX data
        /// register while UART_PROG_STAT_REG holds 0x01. The loop steps by eight, so each group of
        /// eight bytes becomes one word; num_bytes should be a multiple of 8, and out_data must
        /// cover every group the loop reads.
        /// </summary>
        public void send_serial_word(byte[] out_data, int num_bytes, bool lsb_first, bool fWord)
        {
            UInt64 word = 0;

            write_byte(0x60, false);


            UART_PROG_STAT_REG = 0x01;


            // word is not cleared between groups, but the eight 8-bit shifts push every older bit
            // out, so each word holds only its own group.
            for (int i = 0; i < (num_bytes); i += 8)
            {
                // With fWord the first byte of a group lands in the top byte; without it the last
                // byte does. Bytes 01 through 08 give 0x0102030405060708 with fWord and
                // 0x0807060504030201 without.
                if (fWord)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        word <<= 8;
                        if (lsb_first)
                        {
                            word |= reverse_bits(out_data[i + j]);
                        }
                        else
                        {
                            word |= out_data[i + j];
                        }
                    }
                }
                else
                {
                    for (int j = 7; j >= 0; j--)
                    {
                        word <<= 8;
                        if (lsb_first)
                        {
                            word |= reverse_bits(out_data[i + j]);
                        }
                        else
                        {
                            word |= out_data[i + j];
                        }
                    }
                }

                write_word(word);
            }
            UART_PROG_STAT_REG = 0x00;

            write_byte(0x00, false);

        }

        /// <summary>
        /// Splits the value into bytes, lowest byte first, and passes them to the byte-array
        /// overload; register lengths over 32 bits return SSIO_ERR__NOT_ENOUGH_DATA without sending
        /// anything.
        /// </summary>
        public int register_write(UInt32 reg_addr, UInt32 out_data)
        {
            if (m_reg_length > 32)
            {
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);
            }
            else
            {
                if (m_reg_length == 0)
                    Console.Write("stop!\n");
                // This is the byte count needed to hold m_reg_length bits; a 12-bit register gives
                // (11 / 8) + 1 = 2 bytes.
                int num_bytes = Convert.ToInt32(((m_reg_length - 1) / 8) + 1);
                byte[] bytes = new byte[num_bytes];

                for (int i = 0; i < num_bytes; i++)
                {
                    bytes[i] = Convert.ToByte(out_data & 0xFF);
                    out_data >>= 8;
                }

                return register_write(reg_addr, bytes, num_bytes);
            }
        }

        /// <summary>
        /// Same as the 32-bit overload, but limited to register lengths of 16 bits or less.
        /// </summary>
        public int register_write(UInt32 reg_addr, UInt16 out_data)
        {
            if (m_reg_length > 16)
            {
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);
            }
            else
            {
                int num_bytes = Convert.ToInt32(((m_reg_length - 1) / 8) + 1);
                byte[] bytes = new byte[num_bytes];

                for (int i = 0; i < num_bytes; i++)
                {
                    bytes[i] = Convert.ToByte(out_data & 0xFF);
                    out_data >>= 8;
                }

                return register_write(reg_addr, bytes, num_bytes);
            }
        }


        /// <summary>
        /// Limited to register lengths of 8 bits or less, which need a single byte.
        /// </summary>
        public int register_write(UInt32 reg_addr, byte out_data)
        {
            if (m_reg_length > 8)
            {
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);
            }
            else
            {
                byte[] bytes = { out_data };
                return register_write(reg_addr, bytes, 1);
            }
        }


        /// <summary>
        /// The register length must be set beforehand, because it decides how many bytes go out. If
        /// fewer bytes than that are passed, the method returns SSIO_ERR__NOT_ENOUGH_DATA and sends
        /// nothing. Otherwise it selects the register, sends PAR_WRITE and sends exactly that many
        /// bytes, even when more are passed.
        /// </summary>
        public int register_write(UInt32 reg_addr, byte[] out_data, int num_bytes)
        {
            debug_print(String.Format("register_write(reg_addr: {0:X} out_data: {1:X} num_bytes: {2:X}", reg_addr, out_data[0], num_bytes));
            if (num_bytes < ((m_reg_length - 1) / 8) + 1)
            {
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);
            }
            else
            {
                select_register(reg_addr);

                send_instruction(SSIO_Instruction.PAR_WRITE);

                send_data(out_data, Convert.ToInt32(((m_reg_length - 1) / 8) + 1), false);

                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NO_ERR);
            }
        }

        public void serial_write(byte[] data_buffer, UInt16 num_bytes, bool lsb_first)
        {
            // A 4-byte buffer gives a 32-bit length, which goes out as 29; SER_WRITE and the data
            // frame follow in that order.
            set_register_length(Convert.ToUInt32(num_bytes * 8));
            send_instruction(SSIO_Instruction.SER_WRITE);
            send_serial_data(data_buffer, num_bytes, lsb_first);
        }

        public void serial_word(byte[] data_buffer, int num_bytes, bool lsb_first, bool fWord)
        {
            // Same sequence as serial_write, but the payload goes out as 64-bit words, so
            // num_bytes should be a multiple of 8.
            set_register_length(Convert.ToUInt32(num_bytes * 8));
            send_instruction(SSIO_Instruction.SER_WRITE);
            send_serial_word(data_buffer, num_bytes, lsb_first, fWord);
        }

        /// <summary>
        /// Used to refer to Transfer block objects to be attached to session.
        /// Depends upon Exception being thrown from AllocStreamingBuffer() since the
        /// only way you have to verify a valid transfer block is trapping an exception.
        /// In fact, the source for AllocStreamingBuffer appears to never return a NULL object.
        ///  
        /// The Recursive function indirectly determines whether or not the block will cross a page boundary.
        /// If so, it returns that buffer to the pool and requests another one.  Since it will keep getting larger, 
        /// and be separate from the last one we tried, it will eventually have to select one that is on a new page.
        /// 
        /// There is obviously room for improvement here.
        /// </summary>
        /// <param name="blkLen"></param>
        /// <returns>StreamingBuffer object</returns>
        Agilent.BasebandStudio.N5101A.StreamingBuffer recurseTransferBlk(int blkLen)
        {
            Agilent.BasebandStudio.N5101A.StreamingBuffer transferBlock = Session.AllocStreamingBuffer(blkLen);

            // Only a block at offset zero is returned; any other offset leads to another
            // allocation of the same length, with no limit on the number of tries.
            if (transferBlock.Offset == 0)
            {
                return transferBlock;
            }
            else
            {
                return recurseTransferBlk(blkLen);
            }
        }

        /// <summary>
        /// Streams one block: it pads the length to a multiple of 8, copies bit-reversed data into
        /// the reused buffer, sets the register length and SER_WRITE, opens the 0x60 frame, runs
        /// the asynchronous transfer, waits for TX_COMPLETE_BIT and closes the frame.
        /// </summary>
        public void stream_blk(byte[] buf, int blkLen)
        {
            int dataLen = blkLen;
            // A 13-byte block gives 13 % 8 = 5, so the pad is 3 and the length becomes 16. A
            // 16-byte block gives a pad of 8, which the test skips, so the length stays 16.
            int BlkPad = 8 - ((blkLen) % 8);
            if (BlkPad < 8) 
                blkLen += BlkPad;    // make sure we get enough bytes to send
            // The flag is tested first so that m_sBuf is not read before the first allocation; a
            // block larger than the cached buffer replaces it.
            if (!transferBlkAllocated || blkLen > m_sBuf.Length)
            {
                m_sBuf = recurseTransferBlk(blkLen);  // for shorter lengths, pad with 0.  the padding should occur after the important data.  not before.
                transferBlkAllocated = true;
            }
            // Reads the caller's length from buf and fills the padded tail with zeros.
            for (int count = 0; count < blkLen; count++)
            {
                m_sBuf.Bytes[count] = count < dataLen ? this.reverse_bits(buf[count]) : (byte)0;

            }
            //the nonpadding iq data now exists in the Transfer Block.
            set_register_length(Convert.ToUInt32(blkLen * 8));  // changes global variable so next call to set register wont change it 
            send_instruction(SSIO_Instruction.SER_WRITE);

            write_byte(0x60, false);


            // Writes 0x03 to the programming-status register and adds TX_SEND_BIT to the control
            // bits before the stream starts.
            UART_PROG_STAT_REG = 0x03;
            UART_CTRL_REG |= TX_SEND_BIT;

            try
            {
                // Streams the padded length from the buffer's offset and waits up to 1000 ms. A
                // timeout, or any failure in the begin, wait or end calls, surfaces as one generic
                // Exception, without the original exception attached.
                IAsyncResult r = Session.BeginStreamToU2(m_sBuf, m_sBuf.Offset, blkLen, null);
                bool completed = r.AsyncWaitHandle.WaitOne(1000, false);
                if (!completed)
                {
                    throw new Exception("Failed to complete and async transfer.");
                }
                Session.EndStreamToU2(r);
            }
            catch (Exception)
            {
                throw new Exception("Failed to complete and async transfer.");
            }


            // Waits, with no time limit, until the status register reports TX_COMPLETE_BIT.
            while ((UART_STATUS_REG & TX_COMPLETE_BIT) != TX_COMPLETE_BIT)
            {
                System.Threading.Thread.Sleep(new TimeSpan(10));
            }

            // The programming-status register then goes through 0x02, 0x00 and 0x02 before the
            // closing zero byte ends the 0x60 frame.
            UART_PROG_STAT_REG = 0x02;

            UART_PROG_STAT_REG = 0x00;
            UART_PROG_STAT_REG = 0x02;

            write_byte(0x00, false);

        }


        /// <summary>
        /// Streams a programming image. Without a session it returns at once; otherwise it reads
        /// from the stream's current position into a new streaming buffer and sends it while
        /// UART_PROG_STAT_REG holds 0x01.
        /// </summary>
        public void transfer_prog(Stream prog_image, bool revBits)
        {
            if (!HasSession)
                return;

            // Guards the int conversion below; a stream longer than Int32.MaxValue throws.
            if (Int32.MaxValue < prog_image.Length)
                throw new Exception("Image to large!!");

            // Adds two bytes, then padding that runs from 1 to 8, because a full 8 is not skipped
            // here. A 13-byte image gives 15 bytes plus a pad of 1, for 16; a 14-byte image gives
            // 16 bytes plus a pad of 8, for 24.
            int num_bytes = Convert.ToInt32(prog_image.Length + 2);
            int BlkPad = 8 - (num_bytes % 8);
            num_bytes += BlkPad;

            StreamingBuffer transferBlock = Session.AllocStreamingBuffer(num_bytes);
            prog_image.Read(transferBlock.Bytes, 0, num_bytes);      // Get file into streaming buffer.

            //  now reverse the bits on only the stuff THE FILE SET INTO THE BUFFER
            int count;

            // Only the image length plus two bytes are bit-reversed and streamed; the padding is
            // allocated but never sent.
            if (revBits)
            {
                for (count = 0; count < num_bytes - BlkPad; count++)
                {
                    transferBlock.Bytes[count] = this.reverse_bits(transferBlock.Bytes[count]);
                }
            }

            // Starting Programming
            UART_PROG_STAT_REG = 0x01;
            UART_CTRL_REG |= TX_SEND_BIT;
            IAsyncResult r = Session.BeginStreamToU2(transferBlock, transferBlock.Offset, num_bytes - BlkPad, null);
            // Stops polling as soon as the asynchronous transfer reports completion or the status
            // register shows TX_COMPLETE_BIT, whichever comes first.
            while ((!r.IsCompleted) && ((UART_STATUS_REG & TX_COMPLETE_BIT) != TX_COMPLETE_BIT))
            {
                System.Threading.Thread.Sleep(new TimeSpan(10));
            }
            // Finished Programming
            UART_PROG_STAT_REG = 0x00;

        }

        /// <summary>
        /// Returns SSIO_ERR__BUFFER_TOO_SMALL for register lengths above 32 bits. Otherwise it
        /// zeroes all four bytes of the target before passing its address on as a 4-byte buffer, so
        /// any byte the read leaves untouched stays zero.
        /// </summary>
        public unsafe int register_read(UInt32 reg_addr, UInt32* in_data)
        {
            if (m_reg_length > 32)
            {
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__BUFFER_TOO_SMALL);
            }
            else
            {
                *in_data = 0;
                return register_read(reg_addr, (byte*)in_data, 4);
            }
        }

        /// <summary>
        /// The 16-bit version applies the same check at 16 bits, zeroes the target and passes a
        /// 2-byte buffer.
        /// </summary>
        public unsafe int register_read(UInt32 reg_addr, UInt16* in_data)
        {
            if (m_reg_length > 16)
            {
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__BUFFER_TOO_SMALL);
            }
            else
            {
                *in_data = 0;
                return register_read(reg_addr, (byte*)in_data, 2);
            }
        }

        /// <summary>
        /// The 8-bit version passes the caller's byte as a 1-byte buffer without zeroing it first.
        /// </summary>
        public unsafe int register_read(UInt32 reg_addr, byte* in_data)
        {
            if (m_reg_length > 8)
            {
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__BUFFER_TOO_SMALL);
            }
            else
            {
                return register_read(reg_addr, in_data, 1);
            }
        }

         #endregion

    }
}
