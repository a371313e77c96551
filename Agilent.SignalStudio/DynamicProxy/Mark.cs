/*
 * Three ordinal values: Target, Name and Attribute, numbered 0 to 2.
 */
namespace Agilent.SignalStudio.DynamicProxy
{
    public enum Mark
    {
        Target,
        Name,
        Attribute
    }
}
