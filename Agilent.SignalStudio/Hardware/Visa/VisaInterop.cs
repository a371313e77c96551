/*
 * Declares the P/Invoke entry points into the VISA library visa32.dll. Each call returns a VISA
 * status code as an int, which VisaSession passes to CheckStatus. Sessions, resource managers and
 * find lists are all represented as uint handles. Resource names and expressions are marshalled as
 * ANSI strings, and byte-array out parameters are buffers the caller allocates for the native code
 * to fill.
 */
using System.Runtime.InteropServices;

namespace Agilent.SignalStudio.Hardware.Visa
{
    public static class VisaInterop
    {
        const string VISA32 = "visa32.dll";
        
        #region Public Standard API methods
        [DllImport(VISA32)]
        public extern static int OpenDefaultRM(out uint SesnPtr);
        
        /// <summary>
        /// OpenTimeOut is the time to wait for access to the resource; VisaSession passes 0 with
        /// VisaAccessMode.NoLock.
        /// </summary>
        [DllImport(VISA32)]
        public extern static int Open(uint ssn, [MarshalAs(UnmanagedType.LPStr)] string rsrcName, VisaAccessMode AccessMode, uint OpenTimeOut, out uint Vi);

        [DllImport(VISA32)]
        public extern static int FindRsrc(uint sesn, [MarshalAs(UnmanagedType.LPStr)] string expr, out uint vifindList, out uint retcnt, [MarshalAs(UnmanagedType.LPStr)] string desc);

        [DllImport(VISA32)]
        public extern static int FindNext(uint vifindList, [MarshalAs(UnmanagedType.LPStr)] string desc);

        [DllImport(VISA32)]
        public extern static int Close(uint Vi);

        [DllImport(VISA32)]
        public extern static int Clear(uint Vi);
        
        /// <summary>
        /// retcount reports how many bytes were actually accepted, which can be fewer than count;
        /// VisaSession.Write loops on it.
        /// </summary>
        [DllImport(VISA32)]
        public extern static int Write(uint Vi, byte[] buffer, uint count, out uint retcount);

        /// <summary>
        /// count is the capacity of buffer; retcount is the number of bytes actually received.
        /// </summary>
        [DllImport(VISA32)]
        public extern static int Read(uint Vi, byte[] buffer, uint count, out uint retcount);

        [DllImport(VISA32)]
        public extern static int ReadSTB(uint Vi, out uint status_byte);

        /// <summary>
        /// Attribute values are exchanged as uint; VisaSession uses this for END enable and
        /// timeout.
        /// </summary>
        [DllImport(VISA32)]
        public extern static int GetAttribute(uint Vi, VisaAttribute visaAttribute, out uint retVal);

        [DllImport(VISA32)]         
        public extern static int SetAttribute(uint Vi, VisaAttribute visaAttribute, uint AttrState);

        # endregion

        [DllImport(VISA32)]
        public extern static int ParseRsrc(uint Vi, [MarshalAs(UnmanagedType.LPStr)] string rsrcName, out ushort intfType, out ushort intfNum);

        /// <summary>
        /// The three byte arrays are filled by the native call and must be allocated by the caller
        /// large enough for the returned strings.
        /// </summary>
        [DllImport(VISA32)]
        public extern static int ParseRsrcEx(uint Vi, [MarshalAs(UnmanagedType.LPStr)] string rsrcName, out ushort intfType, out ushort intfNum, [MarshalAs(UnmanagedType.LPArray)] [Out] byte[] rsrcClass, [MarshalAs(UnmanagedType.LPArray)] [Out] byte[] unaliasedExpandedRsrcName, [MarshalAs(UnmanagedType.LPArray)] [Out] byte[] aliasIfExists);

        /// <summary>
        /// Fills status_desc with a text description of status; VisaSession passes a 256-byte
        /// buffer and session 0.
        /// </summary>
        [DllImport(VISA32)]
        public extern static int StatusDesc(uint Vi, int status, [MarshalAs(UnmanagedType.LPArray)] [Out] byte[] status_desc);        
    }
}
