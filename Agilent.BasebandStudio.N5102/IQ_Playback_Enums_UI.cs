namespace Agilent.BasebandStudio.N5102
{
    /*
        Please see the Manual End User Interface Control description for 
        information about the purpose of each of the setting types
     */


    public enum Err
    {
        N5102NoError,
        N5102ClockRateClippedToUpper,
        N5102ClockRateClippedToLower,
        N5102FreqValueConflictsWithPhaseSetting,
        N5102FreqChangeSetSkewToZero,
        N5102ForcedOffAfterDisconnect,
        N5102NotConnectedLoopbackFailed

    };

    /// <summary>
    /// NUM_N5102_FPGAS must stay last; it equals the number of entries before it.
    /// </summary>
    public enum N5102Fpgas
    {
	    N5102_SSIO_FPGA,
	    N5102_APPS_FPGA,
	    N5102_IO_BUFF_FPGA,


	    NUM_N5102_FPGAS
    
    };

    public enum N5102AppsFpgas
    {
        DEFAULT_APPS_FPGA
    };

    public enum N5102IoBuffFpgas
    {
        DigBus_IOB_FPGA,
        CMOS_IOB_FPGA
    };

}
