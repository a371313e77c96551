/*
 * Holds a Complex array in a public field, which the parameterless constructor leaves null.
 */
namespace Agilent.SignalStudio.Cpp
{

    public class WrappedArray
    {
        public Complex[] Target;

        public WrappedArray()
        {
            Target = null;
        }

        public WrappedArray(Complex[] target)
        {
            // Only the reference is stored, so callers share the same array.
            Target = target;
        }

    }

}
