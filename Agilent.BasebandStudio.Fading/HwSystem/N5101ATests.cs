/*
 * Runs a manufacturing check of the auxiliary I/O cable between two N5101A cards and provides the
 * FPGA register helpers it uses. Two bitstreams embedded in the assembly are read once on first
 * use and cached in static fields. TestAuxIOCable opens a session per card, puts each card's U2
 * through a reset load, then loads the test image into both. It then sets a register on card B and
 * runs an AuxIOTester from card A. Sessions are closed in reverse order of opening, even when a
 * step throws.
 */
using System;
using System.IO;
using System.Reflection;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5101A.ManufacturingTest;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
    /// <summary>
    /// Manufacturing tests for N5101A PCI cards.
    /// </summary>
    static internal class N5101ATests
    {
        private const ushort LVDSB_MODE_CNTRL = 0x7760;

        /// <summary>
        /// Cache for the reset bitstream; it stays null until the property below first runs, then
        /// holds the bytes for the life of the process.
        /// </summary>
        static byte[] u2ImageForResetBytes = null;

        static byte[] U2ImageForResetBytes
        {
            get
            {
                if (u2ImageForResetBytes == null)
                {
                    Assembly myAssembly = Assembly.GetExecutingAssembly();
                    string resource = "Agilent.BasebandStudio.Fading.ManufacturingTest.U2ImageForReset.bit";
                    Stream myStream = myAssembly.GetManifestResourceStream(resource);
                    // The whole resource is read with one Read call into a buffer sized from the
                    // stream length.
                    u2ImageForResetBytes = new byte[myStream.Length];
                    myStream.Read(u2ImageForResetBytes, 0, u2ImageForResetBytes.Length);
                    myStream.Close();

                    // An empty embedded resource is treated as a build problem rather than passed
                    // on to the hardware.
                    if (u2ImageForResetBytes.Length == 0)
                    {
                        string s = "U2ImageForResetBytes is length zero. Rebuild Solution.";
                        throw new ApplicationException(s);
                    }
                }
                return u2ImageForResetBytes;
            }
        }

        /// <summary>
        /// Cache for the test bitstream, filled lazily in the same way as the reset image.
        /// </summary>
        static byte[] u2TestImageBytes = null;

        static byte[] U2TestImageBytes
        {
            get
            {
                if (u2TestImageBytes == null)
                {
                    Assembly myAssembly = Assembly.GetExecutingAssembly();
                    string resource = "Agilent.BasebandStudio.Fading.ManufacturingTest.U2Image.bit";
                    Stream myStream = myAssembly.GetManifestResourceStream(resource);
                    u2TestImageBytes = new byte[myStream.Length];
                    myStream.Read(u2TestImageBytes, 0, u2TestImageBytes.Length);
                    myStream.Close();

                    if (u2TestImageBytes.Length == 0)
                    {
                        string s = "U2TestImageBytes is length zero. Rebuild Solution.";
                        throw new ApplicationException(s);
                    }
                }
                return u2TestImageBytes;
            }
        }

        /// <summary>
        /// Loads the reset image into the session's U2 so the device is reset before a real image
        /// is configured.
        /// </summary>
        static internal void LoadU2ImageForReset(N5101ASession session)
        {
            Stream resetImageStream = null;
            try
            {
                resetImageStream = new MemoryStream(U2ImageForResetBytes);
                session.ConfigureU2(resetImageStream, (int)resetImageStream.Length);
            }
            // The last call, session.ConfigureU2 is going to 
            // throw an exception because there isn't atually
            // an image on the card.  It will still reset
            // the U2, which is really what we want here.
            // The following code just skips the exception message, 
            // which is what will happen.
            catch (Exception e)
            {
                // Only the expected "INIT deasserted" failure is swallowed; any other exception is
                // rethrown unchanged.
                if (e.Message != "INIT deasserted")
                    throw;
            }
            finally
            {
                if (resetImageStream != null)
                {
                    resetImageStream.Close();
                    resetImageStream = null;
                }
            }
        }

        static internal bool TestAuxIOCable(
            N5101AResource cardA,
            N5101AResource cardB)
        {
            TimeSpan twiddleTimeout = TimeSpan.FromMilliseconds(10);
            N5101ASession sessionA = cardA.CreateSession();
            N5101ASession sessionB = cardB.CreateSession();

            // Each Open is paired with its own try/finally, so a session is closed only if it was
            // opened, and B is closed before A.
            sessionA.Open();
            try
            {
                sessionB.Open();
                try
                {
                    // Both cards are reset before either receives the test image.
                    LoadU2ImageForReset(sessionA);
                    LoadU2ImageForReset(sessionB);

                    MemoryStream u2TestImageStream = new MemoryStream(U2TestImageBytes);
                    sessionA.ConfigureU2(u2TestImageStream, U2TestImageBytes.Length);
                    // The first ConfigureU2 leaves the shared stream at its end, so it is rewound
                    // before card B reads the same bytes.
                    u2TestImageStream.Position = 0;
                    sessionB.ConfigureU2(u2TestImageStream, U2TestImageBytes.Length);

                    // This register is written on card B only; card A then drives the test.
                    U2Write(sessionB, LVDSB_MODE_CNTRL, 0x02, twiddleTimeout);

                    AuxIOTester tester = new AuxIOTester();
                    // Only the non-AC checks run, on session A.
                    tester.SkipACTests = true;
                    tester.Test(sessionA, true);
                    // Any status other than Pass, including failures inside the tester that don't
                    // throw, gives false.
                    return tester.Status == TestStatusOptions.Pass;
                }
                finally
                {
                    sessionB.Close();
                }
            }
            finally
            {
                sessionA.Close();
            }
        }

        /// <summary>
        /// Starts an asynchronous register write and polls IsCompleted every 2 ms for up to about
        /// 100 polls, roughly 200 ms. It then either ends the write or cancels it.
        /// </summary>
        private static void U2Write(N5101ASession session, ushort reg, ulong val, TimeSpan timeout)
        {
            try
            {
                System.IAsyncResult asyncResult = session.BeginWriteU2Register(reg, val, null);
                if (asyncResult != null)
                {
                    int count = 0;
                    while (!asyncResult.IsCompleted && (count++ < 100))
                    {
                        System.Threading.Thread.Sleep(2);
                    }
                    // The counter reaches 100 or more only when polling stopped without
                    // completion, so the write is cancelled instead of ended.
                    if (count < 100)
                    {
                        session.EndWriteU2Register(asyncResult);
                    }
                    else
                    {
                        try
                        {
                            session.CancelWriteU2Register(asyncResult);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Failed to cancel write reg: " + ex.Message);
                        }
                    }
                }
                else
                {
                    throw new Exception("Failed to write register " + reg.ToString());
                }
            }
            catch (System.Exception e)
            {
                throw new Exception("Exception in U2Write " + e.Message);
            }
        }

        /// <summary>
        /// Begins a read and calls EndReadU2Register right away, so the call blocks until the value
        /// arrives. A null async result counts as a failure.
        /// </summary>
        private static ulong U2Read(N5101ASession session, ushort reg)
        {
            ulong rtn;
            try
            {
                System.IAsyncResult asyncResult = session.BeginReadU2Register(reg, null);
                if (asyncResult != null)
                {
                    rtn = session.EndReadU2Register(asyncResult);
                }
                else
                {
                    throw new Exception("Failed to read register " + reg.ToString());
                }
            }
            catch (System.Exception e)
            {
                // As in U2Write, the failure becomes a plain Exception with the original message
                // appended.
                throw new Exception("Exception in U2Read: " + e.Message);
            }
            return rtn;
        }
    }
}
