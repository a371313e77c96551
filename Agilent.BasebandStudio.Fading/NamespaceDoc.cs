/*
 * Empty type that cannot be instantiated outside itself.
 */
namespace Agilent.BasebandStudio.Fading
{
    class NamespaceDoc
    {
        private NamespaceDoc()
        {
        }
    }
}
