/*
 * Exposes functions of the native VISA library visa32.dll as static P/Invoke methods, and each one
 * returns the library's integer status code. A caller opens the default resource manager to get a
 * session handle. It can list instruments with FindRsrc and then FindNext, open an instrument
 * session with Open, exchange bytes with Write and Read, and release handles with Close.
 */
using System.Runtime.InteropServices;

namespace Agilent.BasebandStudio.Visa
{
    public class VisaInterop
    {
        [DllImport("visa32.dll", EntryPoint = "viClear")]
        public static extern int Clear(uint session);

        [DllImport("visa32.dll", EntryPoint = "viClose")]
        public static extern int Close(uint session);

        /// <summary>
        /// The caller passes desc as a byte buffer, and the native side fills it with the next
        /// resource name; managed code must size that buffer and decode the bytes itself.
        /// </summary>
        [DllImport("visa32.dll", EntryPoint = "viFindNext")]
        public static extern int FindNext(uint findList, byte[] desc);


        [DllImport("visa32.dll", EntryPoint = "viFindRsrc")]
        public static extern int FindRsrc(uint session, string expr, out uint findList, out uint retCnt, byte[] desc);


        [DllImport("visa32.dll", EntryPoint = "viGetAttribute")]
        public static extern int GetAttribute(uint vi, VisaAttribute attribute, out uint attrState);


        [DllImport("visa32.dll", EntryPoint = "viOpen")]
        public static extern int Open(uint session, string rsrcName, VisaAccessMode accessMode, uint timeout, out uint vi);

        [DllImport("visa32.dll", EntryPoint = "viOpenDefaultRM")]
        public static extern int OpenDefaultRM(out uint session);

        /// <summary>
        /// retCount reports how many bytes were actually transferred, which can be fewer than
        /// count.
        /// </summary>
        [DllImport("visa32.dll", EntryPoint = "viRead")]
        public static extern int Read(uint session, byte[] buf, uint count, out uint retCount);

        [DllImport("visa32.dll", EntryPoint = "viSetAttribute")]
        public static extern int SetAttribute(uint vi, VisaAttribute attribute, uint attrState);
        
        /// <summary>
        /// Fills desc with text describing the given status code, so a numeric result can be turned
        /// into a readable message.
        /// </summary>
        [DllImport("visa32.dll", EntryPoint = "viStatusDesc")]
        public static extern int StatusDesc(uint vi, int status, byte[] desc);

        [DllImport("visa32.dll", EntryPoint = "viWrite")]
        public static extern int Write(uint session, byte[] buf, uint count, out uint retCount);

       
    }
}
