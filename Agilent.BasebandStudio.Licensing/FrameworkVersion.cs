namespace Agilent.BasebandStudio
{
    /// <summary>
    /// Holds the version of the runtime framework.
    /// </summary>
    public class FrameworkVersion
    {
        /// <summary>
        /// Being const, callers compile this value in; rebuild them after changes.
        /// </summary>
        public const string Version = "4.1.0.0";
    }
}
