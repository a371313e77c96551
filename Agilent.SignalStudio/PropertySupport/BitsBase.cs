/*
 * Packs the members of an object that carry BitsAttribute into a byte stream and unpacks them
 * again. Each member takes as many bits as its attribute's Count, written most significant bit
 * first. A derived class lists the members, supplies their widths through MakeCount, and reads or
 * writes them through the abstract accessors, all addressed by one shared index. ActiveNote holds
 * an on/off flag for each object and member name; MakeByte, ParseByte and GetTotalBitLength skip
 * members that are off, so later members move up to fill the gap. The static helpers do the bit
 * work: offset 0 is bit 7 of the byte at index, and fields may cross byte boundaries.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Derived constructors must call MakeCount before any packing, parsing or all-member method
	/// runs, because those loop over count.Length. Index i in the abstract accessors is the same
	/// position as in count.
	/// </summary>
	public abstract class BitsBase
	{
    	/// <summary>
    	/// For each object, the bool array built by MakeHashValid, keyed by the object itself.
    	/// </summary>
    	private Hashtable hashValid  = new Hashtable();
    	/// <summary>
    	/// Maps member name to its MemberInfo; the derived constructor fills it.
    	/// </summary>
    	private Hashtable hashMember = new Hashtable();
    	/// <summary>
    	/// Maps member name to its position in the index order shared with count.
    	/// </summary>
    	private Hashtable hashIndex  = new Hashtable();
    	private Type   targetType;
    	/// <summary>
    	/// Bit width of each member by index, copied from the list given to MakeCount; it stays
    	/// null until then.
    	/// </summary>
    	private int[]  count;

        /// <summary>
        /// Only stores the type. MakeByte and ParseByte refuse any object whose runtime type is not
        /// exactly this one, so subclasses of it are rejected too.
        /// </summary>
        protected BitsBase(Type targetType)
        {
            this.targetType = targetType;
        }

		/// <summary>
		/// All four accessors take the index that count uses, so index i must name the same member
		/// in each.
		/// </summary>
		protected abstract Type   GetMemberType(int index);
		protected abstract MemberInfo GetMemberInfo(int index);
		protected abstract object DoGetValue(object obj, int index);
		protected abstract void   DoSetValue(object obj, int index, object value);
        /// <summary>
        /// Converts the list of widths to the count array, so its elements must be ints; a null
        /// list leaves count unchanged.
        /// </summary>
        protected void MakeCount(ArrayList al)
        {
            if (al != null) count = al.ToArray(typeof(int)) as int[];
        }

        protected Hashtable HashValid  { get { return hashValid;  } }
        protected Hashtable HashMember { get { return hashMember; } }
        protected Hashtable HashIndex  { get { return hashIndex;  } }

        /// <summary>
        /// Checks a member's type against the width it can hold: bool 1, byte 8, short or ushort
        /// 16, int or uint 32, long or ulong 64. Any other type, such as sbyte or string, throws,
        /// and so does a Count above the width, for example a byte member with Count 9.
        /// </summary>
        protected static void VerifyType(Type type, BitsAttribute attr)
		{
            int maxLength = 0;
 			if (type == typeof(bool)) maxLength = 1;
            else if (type == typeof(byte)) maxLength = 8;
            else if (type == typeof(short) || type == typeof(ushort)) maxLength = 16;
            else if (type == typeof(int) || type == typeof(uint)) maxLength = 32;
            else if (type == typeof(long) || type == typeof(ulong)) maxLength = 64;
            else
            {
                string instring = String.Format(CultureInfo.InvariantCulture, "BitsAttribute applied to improper type.");

                throw new ArgumentOutOfRangeException("targetType", instring);
            }

            if (attr.Count > maxLength)
            {
                string instring = String.Format(CultureInfo.InvariantCulture, "Too large count in BitsAttribute.");

                throw new ArgumentOutOfRangeException("targetType", instring);
            }
        }

        /// <summary>
        /// Allocates the active bit total divided by eight, so 16 active bits give 2 bytes, and
        /// packs from offset 0 of byte 0.
        /// </summary>
        public byte[] MakeByte(object obj)
        {
            byte[] data = new byte[GetTotalBitLength(obj) / 8];

            MakeByte(data, 0, obj);

            return data;
        }

        public void MakeByte(byte[] data, int index, object obj)
        {
            MakeByte(data, index, 0, obj);
        }

        /// <summary>
        /// Writes the members that are on in index order, each into count[i] bits starting at the
        /// running bitOffset; a member that is off takes no space. Example: with widths 3 and 5 and
        /// both on, the first fills stream bits 0-2 and the second bits 3-7. With the first off,
        /// the second moves to bits 0-4.
        /// </summary>
        public void MakeByte(byte[] data, int index, int bitOffset, object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");

            if (obj.GetType() != targetType)
            {
                string instring = String.Format(CultureInfo.InvariantCulture, "Type doesn't match.");

                throw new InvalidOperationException(instring);
            }

            for (int i = 0; i < count.Length; i++)
            {
                if (ActiveNote.GetValue(obj, GetMemberInfo(i).Name))
                {
                    object value = DoGetValue(obj, i);
                    // The boxed runtime type picks the branch. Narrower values widen to int, and
                    // uint or ulong are cast to the signed type of the same size, which keeps the
                    // bit pattern in an unchecked context. Only the low count[i] bits reach the
                    // buffer.
                    if (value is bool)
                    {
                        // A bool is written as 1 or 0; VerifyType limits bool members to one bit.
                        int     val = (bool)value ? 1 : 0;
                        SetBitsFromInt32(data, index, bitOffset, val, count[i]);
                        bitOffset += count[i];
                    }
                    else if (value is byte)
                    {
                        byte val = (byte)value;
                        SetBitsFromInt32(data, index, bitOffset, (int)val, count[i]);
                        bitOffset += count[i];
                    }
                    else if (value is int)
                    {
                        int val = (int)value;
                        SetBitsFromInt32(data, index, bitOffset, val, count[i]);
                        bitOffset += count[i];
                    }
                    else if (value is uint)
                    {
                        uint    val = (uint)value;
                        SetBitsFromInt32(data, index, bitOffset, (int)val, count[i]);
                        bitOffset += count[i];
                    }
                    else if (value is short)
                    {
                        short   val = (short)value;
                        SetBitsFromInt32(data, index, bitOffset, val, count[i]);
                        bitOffset += count[i];
                    }
                    else if (value is ushort)
                    {
                        ushort  val = (ushort)value;
                        SetBitsFromInt32(data, index, bitOffset, val, count[i]);
                        bitOffset += count[i];
                    }
                    else if (value is long)
                    {
                        // Sixty-four-bit values use the Int64 writer, because SetBitsFromInt32
                        // rejects widths above 32.
                        long    val = (long)value;
                        SetBitsFromInt64(data, index, bitOffset, val, count[i]);
                        bitOffset += count[i];
                    }
                    else if (value is ulong)
                    {
                        ulong   val = (ulong)value;
                        SetBitsFromInt64(data, index, bitOffset, (long)val, count[i]);
                        bitOffset += count[i];
                    }
                    else
                    {
                        // Reached when the member's value is of any type not handled above,
                        // including a null value.
                        string instring = String.Format(CultureInfo.InvariantCulture, "Type not correct.");
                        throw new InvalidOperationException(instring);
                    }
                }
            }
        }

        public void ParseByte(byte[] data, int index, object obj)
        {
            ParseByte(data, index, 0, obj);
        }

        /// <summary>
        /// Mirrors MakeByte: it reads each active member from count[i] bits at the running offset
        /// and stores it. Packing and parsing must see the same active set and index order,
        /// otherwise the fields land at different offsets.
        /// </summary>
        public void ParseByte(byte[] data, int index, int bitOffset, object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");

            if (obj.GetType() != targetType)
            {
                string instring = String.Format(CultureInfo.InvariantCulture, "Type doesn't match when parsing byte.");
                throw new InvalidOperationException(instring);
            }

            for (int i = 0; i < count.Length; i++)
            {
                if (ActiveNote.GetValue(obj, GetMemberInfo(i).Name))
                {
                    // Widths up to 32 are read once here. For wider fields the value is 0, and the
                    // long and ulong branches read with GetBitsToInt64 instead. Bits are not
                    // sign-extended: a 4-bit int member holding 1111 reads back as 15, not -1.
                    int value = count[i] <= 32 ? GetBitsToInt32(data, index, bitOffset, count[i]) : 0;
                    // Unlike MakeByte, the branch here is chosen by the member's declared type,
                    // because the value to store comes from the buffer.
                    Type type = GetMemberType(i);

                    if (type == typeof(bool))
                    {
                        // Only a read value of exactly 1 gives true; with the one-bit limit from
                        // VerifyType, the value is 0 or 1.
                        bool val = value == 1 ? true : false;
                        DoSetValue(obj, i, val);
                        bitOffset += count[i];
                    }
                    else if (type == typeof(byte))
                    {
                        // The narrowing cast keeps the low bits. VerifyType capped the width at
                        // the member's size, so the read bits fit its bit pattern.
                        byte val = (byte)value;
                        DoSetValue(obj, i, val);
                        bitOffset += count[i];
                    }
                    else if (type == typeof(int))
                    {
                        int val = value;
                        DoSetValue(obj, i, val);
                        bitOffset += count[i];
                    }
                    else if (type == typeof(uint))
                    {
                        // A 32-bit field with the top bit set reads as a negative int; in an
                        // unchecked context the cast to uint restores the unsigned value.
                        uint val = (uint)value;
                        DoSetValue(obj, i, val);
                        bitOffset += count[i];
                    }
                    else if (type == typeof(short))
                    {
                        short val = (short)value;
                        DoSetValue(obj, i, val);
                        bitOffset += count[i];
                    }
                    else if (type == typeof(ushort))
                    {
                        ushort val = (ushort)value;
                        DoSetValue(obj, i, val);
                        bitOffset += count[i];
                    }
                    else if (type == typeof(long))
                    {
                        long val = GetBitsToInt64(data, index, bitOffset, count[i]);
                        DoSetValue(obj, i, val);
                        bitOffset += count[i];
                    }
                    else if (type == typeof(ulong))
                    {
                        // The signed result of the 64-bit read is cast to ulong, which keeps its
                        // bits.
                        long val = GetBitsToInt64(data, index, bitOffset, count[i]);
                        DoSetValue(obj, i, (ulong)val);
                        bitOffset += count[i];
                    }
                    else
                    {
                        string instring = String.Format(CultureInfo.InvariantCulture, "Type not correct.");
                        throw new InvalidOperationException(instring);
                    }
                }
            }
        }

        /// <summary>
        /// Sums the widths of active members only, which is the number of bits MakeByte will write
        /// for this object. Example: widths 3, 5 and 8 with the middle one off give 11.
        /// </summary>
        public int GetTotalBitLength(object obj)
        {
            int ret = 0;
            for (int i = 0; i < count.Length; i++)
            {
                if (ActiveNote.GetValue(obj, GetMemberInfo(i).Name))
                {
                    ret += count[i];
                }
            }

            return ret;
        }

        /// <summary>
        /// The answer comes straight from ActiveNote for this object and member name; hashValid is
        /// not consulted.
        /// </summary>
        public bool IsValid(object obj, string member)
        {
            return ActiveNote.GetValue(obj, member);
        }

        /// <summary>
        /// Turning a member on or off changes the packed layout, because MakeByte, ParseByte and
        /// GetTotalBitLength only count members that are on.
        /// </summary>
        public void Enable(object obj, string member)
        {
            ActiveNote.SetValue(obj, member, true);
        }

        public void Disable(object obj, string member)
        {
            ActiveNote.SetValue(obj, member, false);
        }

        /// <summary>
        /// Takes member names from GetMemberInfo, so it covers exactly the members in the index
        /// order.
        /// </summary>
        public void EnableAll(object obj)
        {
            for (int i = 0; i < count.Length; i++)
            {
                ActiveNote.SetValue(obj, GetMemberInfo(i).Name, true);
            }
        }

        public void DisableAll(object obj)
        {
            for (int i = 0; i < count.Length; i++)
            {
                ActiveNote.SetValue(obj, GetMemberInfo(i).Name, false);
            }
        }

        /// <summary>
        /// Builds the on/off array for obj and stores it in hashValid. A flag already in ActiveNote
        /// is kept. Otherwise a member marked Browsable(false) starts off and any other starts on,
        /// and that default is written back to ActiveNote so later calls read it.
        /// </summary>
        protected void MakeHashValid(object obj)
        {
            bool[] valid = new bool[count.Length];
            for (int i = 0; i < valid.Length; i++)
            {
                MemberInfo info = GetMemberInfo(i);
                if (ActiveNote.Contains(obj, info.Name))
                {
                    valid[i] = ActiveNote.GetValue(obj, info.Name);
                }
                else
                {
                    // The collection includes inherited attributes, and Matches compares them
                    // against BrowsableAttribute.No.
                    AttributeCollection attrs = new AttributeCollection(info.GetCustomAttributes(typeof(Attribute), true) as Attribute[]);
                    if (attrs.Matches(BrowsableAttribute.No))
                    {
                        ActiveNote.SetValue(obj, info.Name, false);
                        valid[i] = false;
                    }
                    else
                    {
                        ActiveNote.SetValue(obj, info.Name, true);
                        valid[i] = true;
                    }
                }
            }

            hashValid[obj] = valid;
        }

        /// <summary>
        /// Writes value into the named public instance field's bits of a packed buffer, using the
        /// type rather than an instance. The value must be a boxed int because the cast unboxes it,
        /// and the width comes from the field's BitsAttribute.
        /// </summary>
        public static void SetField(Type type, string name, object value, byte[] data, int index, int bitOffset)
        {
            if (type == null) throw new ArgumentNullException("type");

            FieldInfo[] info = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            SetMember(info, name, (int)value, data, index, bitOffset);
        }
    
        public static void SetProperty(Type type, string name, object value, byte[] data, int index, int bitOffset)
        {
            if (type == null) throw new ArgumentNullException("type");

            PropertyInfo[] info = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            SetMember(info, name, (int)value, data, index, bitOffset);
        }

        /// <summary>
        /// Finds the member's bit offset by adding the BitsAttribute Count of each member listed
        /// before it, whatever its on/off flag. Example: with members A (3 bits) then B (5 bits)
        /// and bitOffset 0, setting B writes 5 bits at offset 3. A match without BitsAttribute has
        /// width 0, so nothing is written. A name not in the list throws.
        /// </summary>
        private static void SetMember(MemberInfo[] info, string name, int value, byte[] data, int index, int bitOffset)
        {
            int offset = bitOffset;

            foreach (MemberInfo member in info)
            {
                if (member.Name == name)
                {
                    SetBitsFromInt32(data, index, offset, value, GetCount(member));
                    return;
                }

                object[] attrs = member.GetCustomAttributes(true);
                foreach (object attr in attrs)
                {
                    BitsAttribute bitsAttr = attr as BitsAttribute;
                    if (bitsAttr != null) offset += bitsAttr.Count;
                }
            }

            string instring = String.Format(CultureInfo.InvariantCulture, "Member not found when setting bit value.");
            throw new ArgumentOutOfRangeException("name", instring);
        }

        public static object GetField(Type type, string name, byte[] data, int index, int bitOffset)
        {
            if (type == null) throw new ArgumentNullException("type");

            FieldInfo[] info = type.GetFields(BindingFlags.Instance | BindingFlags.Public);

            return GetMember(info, name, data, index, bitOffset);
        }

        public static object GetProperty(Type type, string name, byte[] data, int index, int bitOffset)
        {
            if (type == null) throw new ArgumentNullException("type");

            PropertyInfo[] info = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            return GetMember(info, name, data, index, bitOffset);
        }

        /// <summary>
        /// Uses the same offset walk as SetMember and returns the bits read by GetBitsToInt32,
        /// which throws for a width above 32.
        /// </summary>
        private static int GetMember(MemberInfo[] info, string name, byte[] data, int index, int bitOffset)
        {
            int offset = bitOffset;

            foreach (MemberInfo member in info)
            {
                if (member.Name == name)
                {
                    return GetBitsToInt32(data, index, offset, GetCount(member));
                }

                object[] attrs = member.GetCustomAttributes(true);
                foreach (object attr in attrs)
                {
                    BitsAttribute bitsAttr = attr as BitsAttribute;
                    if (bitsAttr != null) offset += bitsAttr.Count;
                }
            }

            string instring = String.Format(CultureInfo.InvariantCulture, "Member not found when getting bit value.");
            throw new ArgumentOutOfRangeException("name", instring);
        }

        /// <summary>
        /// Writes the low bitLength bits of value, most significant first. Each loop pass fills the
        /// rest of one byte and moves to the next; the final block places the leftover bits.
        /// Example: bitOffset 5 and bitLength 6 set bits 2-0 of data[index] to value bits 5-3, then
        /// bits 7-5 of data[index+1] to value bits 2-0. A width of 0 changes nothing.
        /// </summary>
        public static void SetBitsFromInt32(byte[] data, int index, int bitOffset, int value, int bitLength)
        {
            if (bitLength > 32) throw new ArgumentOutOfRangeException("bitLength");

            //
            // byte offset
            //
            int byteIndex = index;
            int byteOffset;
            
            // DivRem splits the offset into whole bytes and a bit position, so bitOffset 13 gives
            // q 1 and byteOffset 5.
            int q = Math.DivRem(bitOffset, 8, out byteOffset);
            byteIndex += q;

            //
            // msb and lsb
            //
            int     bitLsb;
            // bitMsb is the bit number where writing starts in the current byte; offset 0 maps to
            // bit 7.
            int     bitMsb = 7 - byteOffset;
            int     length = bitLength;

            // True while the field runs past bit 0 of the current byte. In that case the byte is
            // filled from bitMsb down to 0 with the next most significant bits of value.
            while (bitMsb < (length - 1))
            {
                int     mask;

                mask    = GetMaskInt32(bitMsb, 0);
                bitLsb  = bitMsb + 1;

                // length becomes the number of bits still to write after this byte. It is also how
                // far value is shifted right to bring the wanted bits down.
                length -= bitLsb;
                
                // Masking the old byte keeps the bits outside the field, so neighbouring fields
                // packed into the same byte survive.
                data[byteIndex] = (byte)((data[byteIndex] & ~mask) | ((value >> length) & mask));

                byteIndex++;
                bitMsb = 7;
            }

            if (length > 0)
            {
                int mask;

                // The remaining bits end at bitLsb. Shifting value left by it moves them to bits
                // bitMsb down to bitLsb, and the mask drops everything higher.
                bitLsb  = bitMsb - length + 1;

                mask    = GetMaskInt32(bitMsb, bitLsb);

                data[byteIndex] = (byte)((data[byteIndex] & ~mask) | ((value << bitLsb) & mask));
            }
        }

        /// <summary>
        /// Uses the same walk as SetBitsFromInt32 with a long value and mask, so widths up to 64
        /// work. The byte assignment keeps only the low eight bits of each result.
        /// </summary>
        public static void SetBitsFromInt64(byte[] data, int index, int bitOffset, long value, int bitLength)
        {
            if (bitLength > 64) throw new ArgumentOutOfRangeException("bitLength");

            //
            // byte offset
            //
            int byteIndex = index;
            int byteOffset;
            
            int q = Math.DivRem(bitOffset, 8, out byteOffset);
            byteIndex += q;

            //
            // msb and lsb
            //
            int     bitLsb;
            int     bitMsb = 7 - byteOffset;
            int     length = bitLength;

            while (bitMsb < (length - 1))
            {
                long     mask;

                mask    = GetMaskInt64(bitMsb, 0);
                bitLsb  = bitMsb + 1;

                length -= bitLsb;
                
                data[byteIndex] = (byte)((data[byteIndex] & ~mask) | ((value >> length) & mask));

                byteIndex++;
                bitMsb = 7;
            }

            if (length > 0)
            {
                long mask;

                bitLsb  = bitMsb - length + 1;

                mask    = GetMaskInt64(bitMsb, bitLsb);

                data[byteIndex] = (byte)((data[byteIndex] & ~mask) | ((value << bitLsb) & mask));
            }
        }

        /// <summary>
        /// Reads bitLength bits, most significant first, with the same offset walk as
        /// SetBitsFromInt32, shifting the result left before adding each byte's bits. Example:
        /// bitOffset 5 and bitLength 6 take bits 2-0 of data[index] and then bits 7-5 of
        /// data[index+1]. A width of 0 returns 0, and a 32-bit field with the top bit set comes
        /// back negative.
        /// </summary>
        public static int GetBitsToInt32(byte[] data, int index, int bitOffset, int bitLength)
        {
            if (bitLength > 32) throw new ArgumentOutOfRangeException("bitLength");

            //
            // byte offset
            //
            int byteIndex = index;
            int byteOffset;
            
            int q = Math.DivRem(bitOffset, 8, out byteOffset);
            byteIndex += q;

            //
            // msb and lsb
            //
            int     bitLsb;
            int     bitMsb = 7 - byteOffset;
            int     length = bitLength;
            int     val    = 0;

            while (bitMsb < (length - 1))
            {
                int     mask;

                mask    = GetMaskInt32(bitMsb, 0);
                bitLsb  = bitMsb + 1;

                length -= bitLsb;
                
                val      = val << bitLsb;
                val     |= (data[byteIndex] & mask);

                byteIndex++;
                bitMsb = 7;
            }

            if (length > 0)
            {
                int mask;

                bitLsb  = bitMsb - length + 1;

                mask    = GetMaskInt32(bitMsb, bitLsb);

                // Makes room for the last length bits, then shifts them down from bitLsb to bit 0.
                val = val << length;

                val |= (data[byteIndex] & mask) >> bitLsb;
            }

            return val;
        }

        /// <summary>
        /// The 64-bit form of GetBitsToInt32. The byte is widened to long before masking, so the
        /// shift and OR work in 64 bits.
        /// </summary>
        public static long GetBitsToInt64(byte[] data, int index, int bitOffset, int bitLength)
        {
            if (bitLength > 64) throw new ArgumentOutOfRangeException("bitLength");

            //
            // byte offset
            //
            int byteIndex = index;
            int byteOffset;
            
            int q = Math.DivRem(bitOffset, 8, out byteOffset);
            byteIndex += q;

            //
            // msb and lsb
            //
            int     bitLsb;
            int     bitMsb = 7 - byteOffset;
            int     length = bitLength;
            long    val    = 0;

            while (bitMsb < (length - 1))
            {
                long     mask;

                mask    = GetMaskInt64(bitMsb, 0);
                bitLsb  = bitMsb + 1;

                length -= bitLsb;
                
                val      = val << bitLsb;
                val     |= (data[byteIndex] & mask);

                byteIndex++;
                bitMsb = 7;
            }

            if (length > 0)
            {
                long mask;

                bitLsb  = bitMsb - length + 1;

                mask    = GetMaskInt64(bitMsb, bitLsb);

                val = val << length;

                val |= ((long)data[byteIndex] & mask) >> bitLsb;
            }

            return val;
        }

        /// <summary>
        /// Returns an int with bits msb down to lsb set; msb 7 and lsb 5 give 0xE0, and msb 2 and
        /// lsb 0 give 7. The top is cleared by shifting -1 left by msb and then by one more, rather
        /// than by msb + 1 at once. C# masks a 32-bit shift count to five bits, so -1 &lt;&lt; 32
        /// would leave -1, while two shifts give 0 and msb 31 yields all ones.
        /// </summary>
        public static int GetMaskInt32(int msb, int lsb)
        {
            if (msb > 31 || msb < lsb) throw new ArgumentOutOfRangeException("msb");
            if (lsb < 0) throw new ArgumentOutOfRangeException("lsb");

            int tmp = -1 << msb;
            return (~(tmp << 1)) & (-1 << lsb);
        }

        /// <summary>
        /// Uses the same two-step shift for 64 bits, where the shift count is masked to six bits.
        /// </summary>
        public static long GetMaskInt64(int msb, int lsb)
        {
            if (msb > 63 || msb < lsb) throw new ArgumentOutOfRangeException("msb");
            if (lsb < 0) throw new ArgumentOutOfRangeException("lsb");

            long tmp = -1L << msb;
            return (~(tmp << 1)) & (-1L << lsb);
        }

        /// <summary>
        /// Computes the total bit width of a type from the BitsAttribute Count of its public
        /// instance fields or properties. Members without the attribute add 0. If both fields and
        /// properties carry widths, it throws.
        /// </summary>
        public static int GetLength(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");

            FieldInfo[] finfo = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            int fcount = 0;
            foreach (FieldInfo fi in finfo)
            {
                fcount += GetCount(fi);
            }

            PropertyInfo[] pinfo = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            int pcount = 0;
            foreach (PropertyInfo pi in pinfo)
            {
                pcount += GetCount(pi);
            }

            if (fcount > 0 && pcount > 0)
            {
                string instring = String.Format(CultureInfo.InvariantCulture, "Cannot apply BitsAttribute to both Fields and Properties.");
                throw new InvalidOperationException(instring);
            }

            return Math.Max(fcount, pcount);
        }

        /// <summary>
        /// Returns the Count of the first BitsAttribute found, inherited ones included, or 0 when
        /// there is none.
        /// </summary>
        private static int GetCount(MemberInfo info)
        {
            object[] attrs = info.GetCustomAttributes(true);
            foreach (object attr in attrs)
            {
                BitsAttribute ba = attr as BitsAttribute;
                if (ba != null) return ba.Count;
            }
            return 0;
        }

        /// <summary>
        /// Fields are searched before properties, so a field wins if both share the name. An
        /// unknown name or a member without the attribute gives 0.
        /// </summary>
        public static int GetCount(Type type, string name)
        {
            if (type == null) throw new ArgumentNullException("type");

            FieldInfo[] fi = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (FieldInfo info in fi)
            {
                if (info.Name == name)
                {
                    return GetCount(info);
                }
            }

            PropertyInfo[] pi = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo info in pi)
            {
                if (info.Name == name)
                {
                    return GetCount(info);
                }
            }

            return 0;
        }
    }
}
