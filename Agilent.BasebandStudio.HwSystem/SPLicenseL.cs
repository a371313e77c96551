/*
 * Declares an event delegate and plain value types and enums shaped like Windows token-privilege
 * data; there is no logic, only declarations.
 */
using System.Security.Permissions;

namespace Agilent.BasebandStudio.HwSystem
{
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);


    public struct Luid
    {
        public uint LowPart;
        public int HighPart;
    }
    public struct LuidAndAttributes
    {
        public Luid Luid;
        public PrivilegeAttribute Attributes;
    }
    public enum PrivilegeAttribute : int
    {
        EnabledByDefault = 0x00000001,
        Enabled = 0x00000002,
        /// <summary>
        /// The unchecked cast is needed because 0x80000000 exceeds int.MaxValue, so this value is
        /// the sign bit and reads as negative.
        /// </summary>
        UsedForAccess = unchecked((int)0x80000000),
    }
    public struct TokenPrivileges
    {
        public uint PrivilegeCount;
        /// <summary>
        /// Only one entry fits here, whatever PrivilegeCount says.
        /// </summary>
        public LuidAndAttributes Privileges;
    }
    /// <summary>
    /// Each value is a distinct single bit, so rights combine with bitwise OR.
    /// </summary>
    public enum TokenAccessRight : int
    {
        AssignPrimary = 0x0001,
        Duplicate = 0x0002,
        Impersonate = 0x0004,
        Query = 0x0008,
        QuerySource = 0x0010,
        AdjustPrivileges = 0x0020,
        AdjustGroups = 0x0040,
        AdjustDefault = 0x0080,
        AdjustSessionId = 0x0100,
    }
}
