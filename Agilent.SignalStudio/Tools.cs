/*
 * Debug helpers in three groups: exchanging named numeric arrays with a host through replaceable
 * static delegates, printing values to the console, and reading and writing text and binary files.
 * GetBytes, GetInts and GetDoubles pull an Array through DeleGetData and convert each element from
 * double; PutBytes and PutInt32 widen their data to double[] and pass it to DelePutData. Display,
 * Dump and Append all route through DisplayEx with a writer delegate, either Console.Write or a
 * StreamWriter's Write. DisplayEx sends multidimensional arrays on to DisplayInOrder, which
 * recurses over the dimensions, printing a header per outer index and a row per innermost pair.
 * Until a host assigns them, the command and put delegates print to the console and the get
 * delegates return null.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.Runtime.InteropServices;
using System.IO;

namespace Agilent.SignalStudio
{
    /// <summary>
    /// 数据工具类,对于数据用户无需关心数据类型,可直接调用。
    /// 此类中函数只供调试使用;<see cref="Agilent.SignalStudio.Tools"/>
    /// </summary>
    public sealed class Tools
    {
        //用于脚本命令分发;
        public delegate void OneArgDelegate(object obj);
        public delegate void TwoArgsDelegate(object a, object b);

        //想脚本命令发送/SS主机交互数据
        public static OneArgDelegate    DeleCommand  = new OneArgDelegate(Display);
        /// <summary>
        /// By default both outgoing delegates print locally. DeleCommand binds to Display(object)
        /// and DelePutData to the two-argument Display. For a name string and an array, neither of
        /// which is an IList, that overload prints the name next to the array's type name.
        /// </summary>
        public static TwoArgsDelegate   DelePutData  = new TwoArgsDelegate(Display);
        public delegate Complex[] ComplexArrayDelegate(string name);
        public static ComplexArrayDelegate DeleGetComplex = new ComplexArrayDelegate(DummyComplex);
        public delegate object ObjectDelegate(string name);
        /// <summary>
        /// The default lookup returns null, so the Get methods throw ArgumentOutOfRangeException
        /// until a host assigns a real lookup.
        /// </summary>
        public static ObjectDelegate DeleGetData = new ObjectDelegate(DummyObject);

#region 构造函数
        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private Tools()
        {
        }
#endregion

        #region 空实现
        private static Complex[] DummyComplex(string name)
        {
            return null;
        }
        private static object DummyObject(string name)
        {
            return null;
        }
        #endregion

        #region 获取/发送 数据

        /// <summary>
        /// 提取指定名称的数据(只限于)
        /// </summary>
        /// <param name="name">变量名称</param>
        /// <returns>返回变量的字节值</returns>
        public static byte[] GetBytes(string name)
        {
            // Each element is unboxed as double, so the host's array must hold doubles; any other
            // element type throws InvalidCastException in the foreach. The byte cast drops the
            // fraction toward zero, so 3.9 gives 3. Values outside 0 to 255 give unspecified
            // results in an unchecked context.
            Array a = DeleGetData(name) as Array;
            if (a == null)
            {
                throw new ArgumentOutOfRangeException("name", "Variable not retrieved");
            }
            byte[] bytes = new byte[a.Length];
            int i=0;
            // foreach walks every element of a multidimensional array in row-major order, so the
            // result is flattened to a.Length items.
            foreach (double m in a)
            {
                bytes[i++] = (byte)m;
            }
            return bytes;
        }
        /// <summary>
        /// 提取指定名称变量的值
        /// </summary>
        /// <param name="name">变量名称</param>
        /// <returns>返回变量的整形值</returns>
        public static int[] GetInts(string name)
        {
            Array a = DeleGetData(name) as Array;
            if (a == null)
            {
                throw new ArgumentOutOfRangeException("name", "Variable not retrieved");
            }
            int[] data = new int[a.Length];
            int i = 0;
            foreach (double m in a)
            {
                // Truncates toward zero: -2.7 becomes -2.
                data[i++] = (int)m;
            }
            return data;
        }
        /// <summary>
        /// 提取指定名称变量的值
        /// </summary>
        /// <param name="name">变量名称</param>
        /// <returns>返回变量的双精度值</returns>
        public static double[] GetDoubles(string name)
        {
            Array a = DeleGetData(name) as Array;
            if (a == null)
            {
                throw new ArgumentOutOfRangeException("name", "Variable not retrieved");
            }
            // The copy is made element by element, so the caller gets a new one-dimensional array
            // even when the host's array is multidimensional.
            double[] data = new double[a.Length];
            int i = 0;
            foreach (double m in a)
            {
                data[i++] = m;
            }
            return data;
        }
        /// <summary>
        /// 传任意定名称的byte数据
        /// </summary>
        /// <param name="name">变量名称</param>
        /// <param name="data">数据</param>
        public static void PutBytes(string name, byte[] data)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // Each element widens exactly to double, so the host receives a double[] whatever the
            // input type.
            double[] inputArray = new double[data.Length];
            for (int i=0; i<data.Length; i++)
            {
                inputArray[i] =  data[i];
            }
            DelePutData(name, inputArray);
        }
        /// <summary>
        /// 传任意定名称的整形数据
        /// </summary>
        /// <param name="name">变量名称</param>
        /// <param name="data">数据</param>
        public static void PutInt32(string name, int[] data)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            double[] inputArray = new double[data.Length];
            for (int i= 0; i < data.Length; i++)
            {
                inputArray[i] = data[i];
            }

            DelePutData(name, inputArray);
        }
        #endregion
#region 向控制台显示
        //以指定的分隔符显示对象内容
        public static void DisplayEx(object obj, OneArgDelegate deleDisplay, string separator)
        {
            // A null writer makes the call do nothing.
            if (deleDisplay == null)
            {
                return;
            }
            // Strings are not ICollection, so a string is written whole. Any other non-collection
            // is written once, with no separator or newline.
            ICollection coll = obj as ICollection;
            if (coll != null)
            {
                Array array = coll as Array;
                // For arrays of rank two or more, the identity order 0..Rank-1 prints the
                // dimensions in their natural order. The separator argument is not used on this
                // path.
                if (array != null && array.Rank > 1)
                {
                    int[] order = new int[array.Rank];
                    int i;
                    for (i = 0; i < order.Length; i++)
                    {
                        order[i] = i;
                    }
                    int[] current = new int[array.Rank];
                    Array.Clear(current, 0, current.Length);
                    DisplayInOrder(array, order, 0, current, deleDisplay);
                }
                else
                {
                    // Each item is followed by the separator, and the list ends with a newline: an
                    // int[] {1, 2} with " " writes "1 2 \n".
                    foreach (object o in coll)
                    {
                        deleDisplay(o);
                        deleDisplay(separator);
                    }
                    deleDisplay("\n");
                }
            }
            else
            {
                deleDisplay(obj);
            }
        }

        //以指定的分隔符和多维数组的维度顺序显示对象内容
        public static void DisplayEx(object obj, OneArgDelegate deleDisplay,
            string separator, int[] order)
        {
            // Same as the overload above, except the caller chooses the dimension order, which
            // should list each dimension index once. A dimension left out stays at index 0 in
            // every element read, and an entry not below Rank makes GetLength throw.
            if (deleDisplay == null)
            {
                return;
            }
            ICollection coll = obj as ICollection;
            if (coll != null)
            {
                Array array = coll as Array;
                if (array != null && array.Rank > 1)
                {
                    int[] current = new int[array.Rank];
                    Array.Clear(current, 0, current.Length);
                    DisplayInOrder(array, order, 0, current, deleDisplay);
                }
                else
                {
                    foreach (object o in coll)
                    {
                        deleDisplay(o);
                        deleDisplay(separator);
                    }
                    deleDisplay("\n");
                }
            }
            else
            {
                deleDisplay(obj);
            }
        }

        //按指定的维度顺序显示多维矩阵
        private static void DisplayInOrder(Array data, int[] order, int current, int[] ix,
            OneArgDelegate deleDisplay)
        {
            // Base case at the second-to-last position of order. For each index of dimension
            // order[current], one row is gathered across dimension order[current+1] and printed as
            // space-separated values ending in a newline. An int[2,3] with order {0,1} reaches
            // this at once and prints two rows of three values.
            if (current == order.Length - 2)
            {
                for (int i = 0; i < data.GetLength(order[current]); i++)
                {
                    ix[order[current]] = i;
                    ArrayList alist = new ArrayList();
                    for (int j = 0; j < data.GetLength(order[current + 1]); j++)
                    {
                        ix[order[current + 1]] = j;
                        alist.Add(data.GetValue(ix));
                    }
                    DisplayEx(alist, deleDisplay, " ");
                }
                return;
            }

            // Builds a header from the runtime type name. The loop finds the (order[current]+1)-th
            // comma so the index can be inserted at that dimension's position; for
            // System.Int32[,,] and dimension 0 the header shows System.Int32[0,,].
            string str = data.GetType().ToString();
            int extent = 0;
            for (int ii = 0; ii < order[current] + 1; ii++)
            {
                extent = str.IndexOf(",", extent + 1);
            }
            if (extent < 0)
            {
                // The last dimension has no comma after it, so its index goes before the closing bracket.
                extent = str.LastIndexOf(']');
            }

            for (int j = 0; j < data.GetLength(order[current]); j++)
            {
                // Each outer index gets its own header line before the lower dimensions are
                // printed beneath it; for dimension 2 of the same type the header reads
                // System.Int32[,,0].
                string separator = str.Insert(extent, j.ToString(CultureInfo.InvariantCulture));
                string block = string.Format(CultureInfo.InvariantCulture,
                    "-------------- {0} --------------\n", separator);
                DisplayEx(block, deleDisplay, "\r\n");
                // The index is fixed in ix before recursing, so the deeper levels read only
                // elements within this slice.
                ix[order[current]] = j;
                DisplayInOrder(data, order, current + 1, ix, deleDisplay);
            }
        }
        //指定显示内容
        public static void Display(object obj)
        {
            OneArgDelegate dele = new OneArgDelegate(Console.Write);
            DisplayEx(obj, dele, " ");
        }

        //指定显示顺序
        public static void Display(object obj, int[] order)
        {
            OneArgDelegate dele = new OneArgDelegate(Console.Write);
            DisplayEx(obj, dele, " ", order);
        }
        //指定显示两个内容
        public static void Display(object a, object b)
        {
            // A length of 0 tells the five-argument overload to use the shorter list's count.
            Display(a, 0, b, 0, 0);
        }
        //并排显示两个序列的内容
        public static void Display(object a, int ia, object b, int ib, int length)
        {
            IList la = a as IList;
            IList lb = b as IList;
            // Only when both are ILists are they printed as rows pairing la[ia+i] with lb[ib+i].
            // ia+length and ib+length must stay within each list's count, or the indexer throws.
            // Otherwise the two objects are printed once on a single line.
            if (la != null && lb != null)
            {
                if (length <= 0)
                {
                    length = Math.Min(la.Count, lb.Count);
                }
                for (int i = 0; i < length; i++)
                {
                    Console.WriteLine("{0}  \t{1}", la[ia + i], lb[ib + i]);
                }
            }
            else
            {
                Console.WriteLine("{0}  \t{1}", a, b);
            }
        }

        // 从index位置开始显示总共长度为length的序列
        public static void Display(object obj, int index, int length)
        {
            OneArgDelegate deleDisplay = new OneArgDelegate(Console.Write);
            ICollection ic = obj as ICollection;
            if (ic != null)
            {
                ArrayList list = new ArrayList(ic);
                ArrayList sublist = new ArrayList(length);
                // The slice is clipped at the end of the collection, so 10 items with index 8 and
                // length 5 print items 8 and 9. A negative length throws from the ArrayList
                // constructor.
                int end = Math.Min(index + length, list.Count);
                for (int i = index; i < end ; i++)
                {
                    sublist.Add(list[i]);
                }
                DisplayEx(sublist, deleDisplay, " ");
            }
            else
            {
                // A non-collection is written once, so the newline separator has no effect there.
                DisplayEx(obj, deleDisplay, "\n");
            }
        }
        // 以n位二进制数显示
        public static void DisplayBin(object obj, int n, bool firstMsb)
        {
            ICollection coll = obj as ICollection;
            if (coll != null)
            {
                foreach (object o in coll)
                {
                    // Each element gets its own line of bits.
                    DisplayOneBin(o, n, firstMsb);
                }
            }
            else
            {
                DisplayOneBin(obj, n, firstMsb);
            }
        }
        private static void DisplayOneBin(object item, int n, bool firstMsb)
        {
            // Reference types are skipped silently. Among value types only byte, short, int,
            // ushort, uint and ulong are accepted; others, such as long or float, throw
            // ArgumentException.
            if (item is ValueType)
            {
                byte b;
                short s;
                int i;
                ushort us;
                uint ui;
                ulong ul;
                ulong number;
                if (item is byte)
                {
                    b = (byte)item;
                    number = b;
                }
                else if (item is short)
                {
                    s = (short)item;
                    // Negative values sign-extend in the default unchecked context. (short)-1
                    // becomes all 64 bits set, so every displayed bit is 1.
                    number = (ulong)s;
                }
                else if (item is int)
                {
                    i = (int)item;
                    number = (ulong)i;
                }
                else if (item is ushort)
                {
                    us = (ushort)item;
                    number = us;
                }
                else if (item is uint)
                {
                    ui = (uint)item;
                    number = ui;
                }
                else if (item is ulong)
                {
                    ul = (ulong)item;
                    number = ul;
                }
                else
                {
                    string info = string.Format(CultureInfo.InvariantCulture,
                        "Invalid value type.");
                    throw new ArgumentException(info, "item");
                }
                // One byte per bit, each 0 or 1, covering the low n bits: 3 with n = 4 shows 0 0 1
                // 1 with firstMsb and 1 1 0 0 without. A ulong shift uses only the low six bits of
                // the count, so for n above 64 the bit pattern repeats from bit 0.
                byte[] bytes = new byte[n];
                // MSB in bytes[0]
                if (firstMsb)
                {
                    int j = 0;
                    for (int bit = bytes.Length - 1; bit >= 0; bit--)
                    {
                        bytes[j++] = (byte)((number >> bit) & 1u);
                    }
                }
                else //LSB in bytes[0]
                {
                    int j = 0;
                    for (int bit = 0; bit < bytes.Length; bit++)
                    {
                        bytes[j++] = (byte)((number >> bit) & 1u);
                    }
                }
                // Printed through Display, so the bits come out space-separated and followed by a
                // newline.
                Display(bytes);
            }
        }
        public static void DisplayLine(object obj)
        {
            OneArgDelegate deleDisplay = new OneArgDelegate(Console.Write);
            // A newline separator puts each collection item on its own line.
            DisplayEx(obj, deleDisplay, "\n");
        }

        //显示16进制格式
        public static void DisplayHex(object data)
        {
            // Defaults to most-significant byte first within each element.
            DisplayHex(data, true);
        }
        //是否要msb
        public static void DisplayHex(object data, bool msbFirst)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // A non-array or an empty array prints nothing.
            Array array = data as Array;
            if (array != null && array.Length > 0)
            {
                object sample = array.GetValue(0);
                Array sampleArray = sample as Array;
                if (sampleArray != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        // Nested arrays, such as jagged ones, recurse through the one-argument
                        // overload. Each inner array is therefore printed with msbFirst true,
                        // whatever the caller passed.
                        DisplayHex(array.GetValue(i));
                    }
                    return;
                }
                // The element size comes from the first element. Buffer.BlockCopy accepts only
                // arrays of primitive types and throws ArgumentException for others.
                int sampleSize = Marshal.SizeOf(sample);
                byte[] bytes = new byte[array.Length * sampleSize];
                Buffer.BlockCopy(array, 0, bytes, 0, bytes.Length);
                // BlockCopy keeps the machine's byte order. On a little-endian machine an int
                // 0x01020304 arrives as 04 03 02 01, and reversing each element-sized group prints
                // 01 02 03 04.
                if (msbFirst)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        Array.Reverse(bytes, i * sampleSize, sampleSize);
                    }
                }
                // bytes is typed byte[], so this call binds to the byte[] overload instead of
                // recursing here.
                DisplayHex(bytes);
            }
        }
        //对指定的字节数据,显示16进制值
        public static void DisplayHex(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            int number = 0;
            foreach (byte b in data)
            {
                Console.Write("{0:X2} ", b);
                // The counter wraps at 16: an extra gap follows the eighth byte and a line break
                // follows the sixteenth. Twenty bytes print one full line split 8 + 8, then a line
                // of four.
                number = (number + 1) % 16;
                if (number == 8)
                {
                    Console.Write("  ");
                }
                if (number == 0)
                {
                    Console.WriteLine();
                }
            }
            // Always ends the output with a newline, which leaves a blank line when the length is
            // a multiple of 16.
            Console.WriteLine();
        }

        //枚举指定对象中的字段,及其值
        public static void PrintFeild(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            Type type = obj.GetType();
            // Only public instance fields are listed here, and public instance properties below.
            // Each name is followed by a tab and its value printed through Display.
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo field in fields)
            {
                Console.Write(field.Name);
                Console.Write(" \t");
                object value = field.GetValue(obj);
                if (value != null)
                {
                    Display(value);
                    Console.WriteLine();
                }
                else
                {
                    Console.WriteLine("<undefined value>");
                }
            }

            Console.WriteLine();
            {
                PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo property in properties)
                {
                    Console.Write(property.Name);
                    Console.Write(" \t");
                    // No index arguments are passed, so a type with a public indexer makes this
                    // throw. An exception from a getter propagates wrapped in
                    // TargetInvocationException.
                    object value = property.GetValue(obj, null);
                    if (value != null)
                    {
                        Display(value);
                        Console.WriteLine();
                    }
                    else
                    {
                        Console.WriteLine("<undefined value>");
                    }
                }
                Console.WriteLine();
            }
        }
#endregion
#region 写到外部文件
        //将指定内容,转储到外部文件
        public static void Dump(string path, object obj)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // The default separator puts each collection item on its own line.
            Dump(path, obj, "\r\n");
        }

        //将指定内容,转储到外部文件,并以指定序列的分割符表示
        public static void Dump(string path, object obj, string separator)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // StreamWriter(path) creates or overwrites the file. The writer's Write becomes the
            // output delegate, so the file's layout follows DisplayEx.
            using (StreamWriter writer = new StreamWriter(path))
            {
                OneArgDelegate deleDisplay = new OneArgDelegate(writer.Write);
                DisplayEx(obj, deleDisplay, separator);
            }
        }

        //将指定内容,转储到外部文件,并以指定序列的分割符表示(保持排序的
        public static void Dump(string path, object obj, int[] order)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // The order overloads default to a space separator. It affects only collections that
            // are not multidimensional arrays, since those print through DisplayInOrder.
            Dump(path, obj, order, " ");
        }
        //将指定内容,转储到外部文件,并以指定序列的分割符表示
        public static void Dump(string path, object obj, int[] order, string separator)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            using (StreamWriter writer = new StreamWriter(path))
            {
                OneArgDelegate dele = new OneArgDelegate(writer.Write);
                DisplayEx(obj, dele, separator, order);
            }
        }
        //将指定的字节序列，写入到外部bin格式文件中
        public static void DumpBin(string path, byte[] data)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // FileMode.Create overwrites an existing file, and the raw bytes are written with no
            // length prefix.
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
            {
                writer.Write(data);
            }
        }
        //指定内容追加到外部文件
        public static void Append(string path, object obj)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            Append(path, obj, "\r\n");
        }
        //指定内容追加到外部文件
        public static void Append(string path, object obj, string separator)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // The true flag appends to the file, creating it if it does not exist.
            using (StreamWriter writer = new StreamWriter(path, true))
            {
                OneArgDelegate deleDisplay = new OneArgDelegate(writer.Write);
                DisplayEx(obj, deleDisplay, separator);
            }
        }
        //指定内容追加到外部文件,按指定的序列
        public static void Append(string path, object obj, int[] order)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            Append(path, obj, order, " ");
        }
        //指定内容追加到外部文件,按指定的序列
        public static void Append(string path, object obj, int[] order, string separator)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            using (StreamWriter writer = new StreamWriter(path, true))
            {
                OneArgDelegate deleDisplay = new OneArgDelegate(writer.Write);
                DisplayEx(obj, deleDisplay, separator, order);
            }
        }
        //指定二进制内容追加到外部文件
        public static void AppendBin(string path, byte[] data)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // FileMode.Append creates the file if needed and writes after any existing content.
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Append, FileAccess.Write)))
            {
                writer.Write(data);
            }
        }
        //将指定的数据逐行写入到文本文件中
        public static void WriteFile(string path, object data)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            using (StreamWriter writer = new StreamWriter(path))
            {
                // Writes one line per item using its ToString; a non-collection becomes a single
                // line.
                ICollection coll = data as ICollection;
                if (coll != null)
                {
                    foreach (object o in coll)
                    {
                        writer.WriteLine(o);
                    }
                }
                else
                {
                    writer.WriteLine(data);
                }
            }
        }
#endregion
#region 二进制文件操作
        //指定位置,从指定的二进制文件中读取指定长度的数据
        public static byte[] ReadBin(string path, int index, int count)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            byte[] tempBytes;
            using (BinaryReader reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
            {
                // The first read only skips index bytes, and its result is discarded. The second
                // read returns up to count bytes, fewer at end of file: a 10-byte file with index
                // 8 and count 5 yields 2 bytes.
                tempBytes = reader.ReadBytes(index);
                tempBytes = reader.ReadBytes(count);
            }

            return tempBytes;
        }
        //从二进制文件中,读取指定长度的数据
        public static byte[] ReadBin(string path, int count)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            byte[] bytes;
            using (BinaryReader reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
            {
                // Returns up to count bytes from the start of the file, fewer if the file is
                // shorter.
                bytes = reader.ReadBytes(count);
            }
            return bytes;
        }
        //将指定二进制文件的所有内容读取为byte数组
        public static byte[] ReadBin(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            byte[] bytes = new byte[0];

            // A missing file yields an empty array instead of an exception.
            if (File.Exists(path))
            {
                // Binary file
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                int c = (int)fs.Length;
                using (br)
                {
                    bytes = br.ReadBytes(c);
                }
            }

            return bytes;
        }
        //将指定二进制文件的所有内容读取为float数组
        public static float[] ReadSingleBin(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            float[] values = new float[0];

            if (File.Exists(path))
            {
                // Binary file
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                int c = (int)fs.Length;
                // Reads four bytes per float and ignores 1 to 3 trailing bytes, so a 10-byte file
                // gives 2 values. BinaryReader reads each float in little-endian order.
                values = new float[c/4];
                using (br)
                {
                    for (int i = 0; i < c / 4; i++)
                    {
                        values[i] = br.ReadSingle();
                    }
                }
            }

            return values;
        }
#endregion
#region 文本文件操作
        //指定指定的文本文件的内容,以整形参数存储,要求文本文件每行为单个数据
        public static void ReadFile(string path, int[] data)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            using (StreamReader reader = new StreamReader(path))
            {
                string line = reader.ReadLine();
                // Fills exactly data.Length entries from the first lines of the file. Lines beyond
                // that are ignored, and positions with no line become 0. A blank or non-numeric
                // line throws FormatException.
                for (int i = 0; i < data.Length; i++)
                {
                    if (line != null)
                    {
                        data[i] = int.Parse(line, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        data[i] = 0;
                    }
                    line = reader.ReadLine();
                }
            }
        }
        //指定指定的文本文件的内容,以byte型参数存储,要求文本文件每行为单个数据
        public static void ReadFile(string path, byte[] data)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            using (StreamReader reader = new StreamReader(path))
            {
                string line = reader.ReadLine();
                for (int i = 0; i < data.Length; i++)
                {
                    if (line != null)
                    {
                        // Values outside 0 to 255 throw OverflowException.
                        data[i] = byte.Parse(line, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        data[i] = 0;
                    }
                    line = reader.ReadLine();
                }
            }
        }
        //从指定文本文件中,将文件的每行读取到字符串数组,并返回
        public static string[] ReadFile(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            StreamReader streamReader = new StreamReader(path);
            System.Collections.Specialized.StringCollection lines = new System.Collections.Specialized.StringCollection();
            string line;
            // Every line is kept, blank ones included, with line endings removed.
            while ((line = streamReader.ReadLine()) != null)
            {
                lines.Add(line);
            }
            streamReader.Close();
            string[] returnArray = new string[lines.Count];
            lines.CopyTo(returnArray, 0);

            return returnArray;
        }
#endregion
#region other;
        //将指定的内容,转换为双精度型数据
        public static double[] ReadDoubles(string path)
        {
            // The default delimiters are space, CR and LF. ReadLine already removes line endings,
            // so in practice only spaces separate values, and tab-separated values fail to parse.
            return ReadDoubles(path, " \r\n");
        }
        //将指定的内容,转换为双精度型数据，并指定分隔符
        public static double[] ReadDoubles(string path, string delimiter)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (delimiter == null)
            {
                throw new ArgumentNullException("delimiter");
            }

            ArrayList samples = new ArrayList();
            using (StreamReader reader = new StreamReader(path))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Each delimiter character splits on its own, and the empty tokens left by
                    // repeated delimiters are skipped, so "1.5  2" gives 1.5 and 2. Parsing uses
                    // the invariant culture, so the decimal separator is a period, and a bad token
                    // throws FormatException.
                    string[] array = line.Split(delimiter.ToCharArray());
                    for (int loop = 0; loop < array.Length; loop++)
                    {
                        if (array[loop].Length != 0)
                        {
                            samples.Add(
                                double.Parse(array[loop], CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            // An empty file yields an empty array.
            return samples.ToArray(typeof(double)) as double[];
        }

        //将指定的内容,转换为byte数组
        public static byte[] ReadBytes(string path)
        {
            // Uses the same splitting rules as ReadDoubles, and each token must parse as a byte
            // from 0 to 255.
            return ReadBytes(path, " \r\n");
        }

        //将指定的内容,转换为byte数组
        public static byte[] ReadBytes(string path, string delimiter)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (delimiter == null)
            {
                throw new ArgumentNullException("delimiter");
            }

            ArrayList samples = new ArrayList();
            using (StreamReader reader = new StreamReader(path))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] array = line.Split(delimiter.ToCharArray());
                    for (int loop = 0; loop < array.Length; loop++)
                    {
                        if (array[loop].Length != 0)
                        {
                            samples.Add(
                                byte.Parse(array[loop], CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            return samples.ToArray(typeof(byte)) as byte[];
        }
#endregion
    }
}
