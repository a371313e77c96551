/*
 * PropertyBag subclass that keeps its values in its own Hashtable, keyed by property name.
 */
using System.Collections;

namespace Agilent.SignalStudio.PropertySupport
{
	public class PropertyTable : PropertyBag
	{
      // new storage for PropertyBag
      private Hashtable propValues;
      public PropertyTable()
		{
         // new storage for PropertyBag
         this.propValues = new Hashtable();
      }

		public object this[string key]
		{
			get {return propValues[key];}
			set 
			{
				propValues[key] = value;
			}
		}

		protected override void OnGetValue(PropertySpecEventArgs e)
		{
			// The grid reads and writes the same table as the indexer, so a value set either way
			// is seen by the other; a name never set gives null.
			e.Value = propValues[e.Property.Name];
			base.OnGetValue(e);
		}

		protected override void OnSetValue(PropertySpecEventArgs e)
		{
			propValues[e.Property.Name] = e.Value;
			base.OnSetValue(e);
		}
	}
}
