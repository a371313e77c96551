/*
 * Plain data holder for the selected hardware system and function, written by both serializers as
 * the CurrentSystem element; they override HardwareSystem's element mapping with the concrete
 * hardware types.
 */
using System.Resources;
using System.Xml.Serialization;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Summary description for CurrentSystem.
	/// </summary>

	public class CurrentSystem
	{
		public CurrentSystem()
		{
		}

		[XmlElement("Function")]
		public string Function
		{
			get{ return _function; }
			set{ _function = value; }
		}

		[XmlElement("HardwareSystem")]
		public Base_HwSystem HardwareSystem
		{
			get{ return _system; }
			set{ _system = value; }
		}

		private Base_HwSystem _system = null;
		private string _function = "";
	}
}
