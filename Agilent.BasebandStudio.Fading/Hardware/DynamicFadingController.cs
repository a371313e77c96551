using System;
using System.Threading;

using Agilent.BasebandStudio.N5101A;


namespace Agilent.BasebandStudio.Fading.Hardware {
    #region DynamicFadingController class definition

    /// <summary>
    /// The <see cref="DynamicFadingController"/> communicates rts_change data to hardware.  
    /// The rts_change data includes
    /// information to change path amplitudes, delays and doppler frequencies.  
    /// Start and stop methods are called from the main (UI) thread; a
    /// background thread pumps the data to the hardware queue.
    /// </summary>
    internal class DynamicFadingController {

        #region stuff taken from et4907.h

        // rt modes
        internal const int RTMODE_NONE         = 0;
        internal const int RTMODE_BIRTH_DEATH  = 1;
        internal const int RTMODE_MOVING_PROP  = 2;
        internal const int RTMODE_LOG_NORMAL   = 3;
        internal const int RTMODE_DYN_FADING   = 4;

        // constant registers and queues addresses in hardware
        private const uint QUE_BASE_ADR = 0x6100;
        private const uint QUE_STATUS = 0x6100;
        private const uint QUE_MAX_SIZE = 0x6104;
        private const uint QUE_WR_INDEX = 0x6108;
        private const uint QUE_RD_INDEX = 0x610C;
        private const uint QUE_DATA = 0x6110;

        #endregion stuff taken from et4907.h


        #region Member variables

        private readonly N5101AResource n5101AResource;
        private etherCommunications ether;
        private bool dynamicFadingEnabled = false;
        private Thread dynamicFadingPathStatePump = null;

        private uint[,] pathStateTable = null;
        private int nRows = 0;
        private int currentRow = 0;
        private readonly object pathStateLock = new object();
        private IFaderErrorListener errorListener = null;
        private Channel errorSourceChannel = null;
        /// <summary>
        /// Pump interval in milliseconds; the queue must hold at least this much playback time to
        /// avoid underflow.
        /// </summary>
        private int pumpPollingPeriod = 100;

        #endregion Member variables



        #region Properties
 
        /// <summary>
        /// Get the associated N5101A resource.
        /// </summary>
        internal N5101AResource N5101AResource {
            get {
                return this.n5101AResource;
            }
        }
        #endregion Properties



        #region Constructors
        internal DynamicFadingController(N5101AResource resource) {
            if (resource == null) {
                string msg = "N5101AResource cannot be null.";
                throw new ArgumentNullException("resource", msg);
            }
            this.n5101AResource = resource;
            this.ether = new etherCommunications(resource);
            // The connection is opened here and is never closed by this class.
            this.ether.open();
            this.dynamicFadingEnabled = false;
        }
        #endregion Constructors



        #region Methods

        //allow for RTPS or RTA mode
        internal void setRtModeNone(etherCommunications ether) {
            uint[] data = new uint[2];
            data[0] = RTMODE_NONE;
            data[1] = 0x0;
            ether.userReq(0, data, 1, 0);  //none mode
        }
        
        internal void setRtModeDynamicFading(etherCommunications ether) {
            uint[] data = new uint[2];
            data[0] = RTMODE_DYN_FADING;
            data[1] = 0x0;
            ether.userReq(0, data, 1, 0);  //dynamic fading
        }


        /// <summary>
        /// Sets the error listener to notify of buffer underflows. The errors
        /// are communicated via the passed channel, which is not directly
        /// maintained by the dynamic fade control.  Null error listener or
        /// null channel are acceptable, and in this case, no notifications
        /// occur if underflow occurs during dynamic fading.
        /// </summary>
        internal void SetErrorListener(IFaderErrorListener errorListener,
            Channel errorSourceChannel) {
            this.errorListener = errorListener;
            this.errorSourceChannel = errorSourceChannel;
        }

        /// <summary>
        /// Notifies the error listener, if any, that the hardware queue
        /// underflowed during dynamic fading.
        /// </summary>
        private void RaiseBufferUnderflowError() {
            if (errorListener != null) {
                errorListener.ErrorOccurred(new FaderError(
                    ErrorLevel.Error, 
                    "Dynamic fading buffer underflow!",
                    errorSourceChannel));
            }
        }

        /// <summary>
        /// Set the dynamic fading path state for this fading channel
        /// </summary>
        /// <param name="table">
        /// 2-dimensional matrix with the following structure: [nRows,nColumns+1].  Each
        /// row is a snapshot of amplitude/delay/etc. across all paths at time 't'.  Each
        /// column represents a different path.  The last column in each row should be the
        /// values for 't'.
        /// </param>
        internal void setFadingData(uint[,] table) {
            if (table == null) {
                throw new System.ArgumentNullException("table");
            }
            // Playback restarts at row zero whenever new data is set.
            lock (this.pathStateLock) {
                this.currentRow = 0;
                this.nRows = table.GetLength(0);
                this.pathStateTable = table;
            }
        }



        /// <summary>
        /// Runs on the background thread until stopDynamicFading clears the flag or the thread is
        /// interrupted.
        /// </summary>
        private void pathStatePump() {
            while (dynamicFadingEnabled) {
                lock (this.pathStateLock) {
                    pumpData();
                }
                try {
                    Thread.Sleep(this.pumpPollingPeriod);
                } catch (ThreadInterruptedException) {
                    // Main (UI) thread asked us to quit.
                    break;
                }
            }
        }

        private void pumpData() {
            // Pump data as needed to ensure that the hardware never underflows.
            
            // Check buffer status...
            int bufferUnderflow =
                (int) this.ether.readU2Register(QUE_STATUS);

            // Determine states of read and write queues...
            int queueMaxSize =
                (int) this.ether.readU2Register(QUE_MAX_SIZE);

            int queueWriteIndex =
                (int) this.ether.readU2Register(QUE_WR_INDEX);

            int queueReadIndex =
                (int) this.ether.readU2Register(QUE_RD_INDEX);

            // Compute how much data is in the queue.
            int queueSize = queueWriteIndex - queueReadIndex;
            
            if (queueSize < 0) {
                // The write index has wrapped behind the read index; adding the capacity gives the
                // true fill, e.g. write 2, read 10, max 16 gives 8.
                queueSize += queueMaxSize;
            }
           
            // Compute percent queue is full...
            int percentFull = queueSize*100/queueMaxSize;

            // If less than half full, write more to the queue...
            if (percentFull < 50) {
                if (queueReadIndex > queueWriteIndex) {
                    int rowsToTransfer =
                        queueReadIndex - queueWriteIndex - 1;

                    if (rowsToTransfer > 0) {
                        // Wrap...
                        this.TransferRowsToQueue(
                            rowsToTransfer,
                            queueWriteIndex,
                            queueMaxSize);
                    }
                }
                else {
                    int queueSpaceAvailable =
                        queueMaxSize - queueWriteIndex;
                        
                    if (queueReadIndex == 0) {
                        // Handle when queue is empty...
                        queueSpaceAvailable--;
                    }

                    if (queueSpaceAvailable > 0) {
                        this.TransferRowsToQueue(
                            queueSpaceAvailable, 
                            queueWriteIndex, 
                            queueMaxSize);
                    }

                    // Fills the start of the ring up to one slot before the read index. It uses
                    // the original write index, which the first transfer already moved on in
                    // hardware.
                    queueSpaceAvailable = queueReadIndex - 1;
                    if (queueSpaceAvailable > 0) {
                        // Wrap..
                        this.TransferRowsToQueue(
                            queueSpaceAvailable,
                            0,
                            queueMaxSize);

                    }
                }
            }
            
            // Reset and warn if buffer has underflowed...
            if (bufferUnderflow != 0) {
                this.ether.writeU2Register(DynamicFadingController.QUE_STATUS, 0);
                this.RaiseBufferUnderflowError();
            }
        }

        /// <summary>
        /// Transfers rows from user data memory to Hardware queue
        /// </summary>
        private void TransferRowsToQueue(int rowsToTransfer, 
            int queueWriteIndex, int queueMaxSize) {

            int cols = this.pathStateTable.GetLength(1);

            // The table is uint, but the data is sent as ulong words to the register write.
            ulong[] pathStateData = new ulong[rowsToTransfer*cols];
            int k = 0;
            for (int i = 0; i < rowsToTransfer; i++) {
                for (int j = 0; j < cols; j++) {
                    pathStateData[k++] = this.pathStateTable[this.currentRow, j];
                }
                this.currentRow++;
                // The table loops forever: after the last row, playback continues from row zero.
                if (this.currentRow >= this.nRows) {
                    this.currentRow = 0;
                }
            }

            uint queueSendAddress =
                (uint) (DynamicFadingController.QUE_DATA + (queueWriteIndex*4*cols));
            
            this.ether.writeU2Registers(queueSendAddress,
                pathStateData, 
                0, 
                pathStateData.Length);

            queueWriteIndex += rowsToTransfer;

            // Wrapping to zero assumes the transfer ended exactly at the end of the ring, which is
            // how the callers size it.
            if (queueWriteIndex >= queueMaxSize) {
                queueWriteIndex = 0;
            }

            this.ether.writeU2Register(
                DynamicFadingController.QUE_WR_INDEX, 
                (uint) queueWriteIndex);
        }

        /// <summary>
        /// Starts dynamic fading and the thread that pumps the path state table to hardware.
        /// </summary>
        internal void startDynamicFading() {
            if (this.dynamicFadingPathStatePump != null  &&  
                this.dynamicFadingPathStatePump.IsAlive) {
                // Left over from a previous dynamic fade run.
                this.dynamicFadingEnabled = false;
                this.dynamicFadingPathStatePump.Join();
                this.dynamicFadingPathStatePump = null;
            }
            this.dynamicFadingPathStatePump = new Thread(
                new ThreadStart(this.pathStatePump));
            this.dynamicFadingPathStatePump.Name = "DynamicFadingStatePump";


            this.dynamicFadingEnabled = true;

            //set rt_mode to dynamic fading
            this.setRtModeDynamicFading(ether);
            // Fills the queue once on this thread before the pump starts, so hardware has data as
            // soon as dynamic mode is on.
            pumpData();

            // Start thread(s)...
            this.dynamicFadingPathStatePump.Start();
        }

        /// <summary>
        /// Used for informing the DynamicFadingController when dynamic fading should be stopped
        /// </summary>
        internal void stopDynamicFading() {
            // Stop thread(s)...
            this.dynamicFadingEnabled = false;

            //set rt_mode to no fading (for safety)
            this.setRtModeNone(ether);

            if (this.dynamicFadingPathStatePump != null  &&  
                this.dynamicFadingPathStatePump.IsAlive) {
                this.dynamicFadingPathStatePump.Join();
                this.dynamicFadingPathStatePump = null;
            }
        }
        #endregion Methods
    }
    #endregion DynamicFadingController class definition
} //namespace Agilent.BasebandStudio.Fading.Hardware
