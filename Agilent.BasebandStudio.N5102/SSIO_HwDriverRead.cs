using System;

namespace Agilent.BasebandStudio.N5102
{
    public partial class SSIO_HwDriver
    {
        /// <summary>
        /// Mirrors the bits of one byte, so bit 0 becomes bit 7, from a table built on first use.
        /// </summary>
        public byte reverse_bits(byte b)
        {
            if (!reverseBitsInitialized)
            {
                for (int i = 0; i < 256; i++)
                {
                    byte r = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        if ((i & (1 << bit)) != 0)
                            r |= (byte)(0x80 >> bit);
                    }
                    reverseBits[i] = r;
                }
                reverseBitsInitialized = true;
            }
            return reverseBits[b];
        }

        /// <summary>
        /// Reads the selected register of the current length: after the register select and a
        /// PAR_READ instruction, a data frame (command 0x60) makes the device send the register
        /// bytes, low byte first, which are read one by one and closed with the 0x00 trailer.
        /// </summary>
        public unsafe int register_read(UInt32 reg_addr, byte* in_data, int num_bytes)
        {
            int reg_bytes = Convert.ToInt32(((m_reg_length - 1) / 8) + 1);
            if (num_bytes < reg_bytes)
            {
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__BUFFER_TOO_SMALL);
            }

            select_register(reg_addr);
            send_instruction(SSIO_Instruction.PAR_READ);

            write_byte(0x60, false);
            int result = Convert.ToInt16(SSIO_Error.SSIO_ERR__NO_ERR);
            for (int i = 0; i < reg_bytes && result == Convert.ToInt16(SSIO_Error.SSIO_ERR__NO_ERR); i++)
            {
                result = read_byte(in_data + i);
            }
            write_byte(0x00, false);

            debug_print(String.Format("register_read(reg_addr: {0:X} num_bytes: {1:X} result: {2})", reg_addr, reg_bytes, result));
            return result;
        }
    }
}
