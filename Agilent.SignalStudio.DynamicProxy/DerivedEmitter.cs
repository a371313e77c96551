/*
 * Abstract layer between BaseEmitter and the emitters for derived proxies; it adds nothing beyond
 * the table.
 */
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal abstract class DerivedEmitter : BaseEmitter
    {
        public DerivedEmitter(DataTable table)
            : base(table)
        {
        }
    }
}
