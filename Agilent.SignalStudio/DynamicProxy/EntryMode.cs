/*
 * Three ordinal values, Pre 0, Replace 1 and Post 2.
 */
namespace Agilent.SignalStudio.DynamicProxy
{
    public enum EntryMode
    {
        Pre,
        Replace,
        Post
    }
}
