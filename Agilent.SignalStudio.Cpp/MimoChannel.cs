using System;
using Agilent.SignalStudio;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security.Permissions;

namespace Agilent.SignalStudio.Cpp
{
    public class MimoChannel
    {
        [DebuggerStepThrough]
        private static unsafe void MarshalString(string s, std.k* os)
        {
            // Allocates unmanaged memory that must be released with FreeHGlobal; characters
            // outside the ANSI code page are converted lossily.
            System.IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi( (string) s );
            sbyte* olestr = (sbyte*) ptr.ToPointer();

            // qt must finish using olestr before the buffer is freed below; a throw here would
            // skip the free and leak it.
            Module.qt((std.k*) os, olestr);
            System.IntPtr val = new System.IntPtr((void *) olestr);
            System.Runtime.InteropServices.Marshal.FreeHGlobal( (System.IntPtr) val );
        }

        /// <summary>
        /// Finalization is suppressed first so that the cleanup in Finalize runs only once for this
        /// object.
        /// </summary>
        public void __dtor()
        {
            System.GC.SuppressFinalize(this);
            this.Finalize();
        }


        #region Fields

        private int ModelType;                   /* channel model type              */
        private int CorrelationCoefType;         /* correlation coefficient type    */
        private int IncludePathloss;		       	/* include pathloss                */

        private float TxRxDistance;              /* tx to rx distance               */
        private float CarrierFrequency;          /* carrier frequency               */
        private float PowerLineFrequency;        /* power line frequency            */

        /*****************************************/
        /* random generator seed                 */
        /*****************************************/

        private int Seed;

        /*****************************************/
        /* Tx antenna                            */
        /*****************************************/

        private int NumTxAntennas;               /* number of transmit antennas     */
        private int TxArrayType;	                /* tx array geometry type          */

        private float TxArrayDimension;          /* dimension of tx array           */
        private unsafe std.k* TxArrayFileName;

        /*****************************************/
        /* Rx antenna                            */
        /*****************************************/

        private int NumRxAntennas;               /* number of receive antennas      */
        private int RxArrayType;	                /* rx array geometry type          */

        private float RxArrayDimension;          /* dimension of rx array           */
        private unsafe std.k* RxArrayFileName;

        private int PASType;		                  /* power angular spectrum type     */

        private float RiceanFactor;              /* ricean K factor                 */
        private float EnvironmentSpeed;          /* environment speed               */
        private float PathLoss;                  /* path loss                       */
        private unsafe std.k* MPathFileName;

        private double TimeStep;                 /* fading time step                */

        /// <summary>
        /// Native channel state owned by this wrapper.
        /// </summary>
        private unsafe WLAN_11n_Channel* channel;
        private object[] buffer;
        #endregion
    }
}
