namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
    /// <summary>
    /// Enumerates the options for pass/fail status
    /// </summary>
    internal enum TestStatusOptions
    {
        /// <summary>Use value when test has not yet run</summary>
        NotRun,
        /// <summary>Set test to this value if previously run and passed</summary>
        Pass,
        /// <summary>Use value when test failed</summary>
        Fail
    }
}
