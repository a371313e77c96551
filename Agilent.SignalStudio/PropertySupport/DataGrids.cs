/*
 * Provides a DataGrid that commits the current edit on Enter and turns keypad minus into a typed
 * '-', and an enum-like base class whose instances take their names, one per construction, from
 * the subclass's public static fields.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Security.Permissions;

namespace Agilent.SignalStudio.PropertySupport
{
	public class DataGrids : System.Windows.Forms.DataGrid
	{
		public DataGrids()
		{

		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if ( keyData == Keys.Return ) 
			{
				try
				{
					DataGridCell cell = base.CurrentCell;
					// Column styles come only from the first table style; a missing style throws
					// and is swallowed below.
					System.Windows.Forms.DataGridColumnStyle tableStyle =  this.TableStyles[0].GridColumnStyles[cell.ColumnNumber];
					if ( tableStyle.ReadOnly == false )
					{
						int column = cell.ColumnNumber - 1;
						if (column < 0 ) column = cell.ColumnNumber + 1;
						// Moving to the neighbouring column and back ends the edit so the value is
						// committed, leaving the same cell selected. Column 0 steps to column 1.
						base.CurrentCell = new DataGridCell( cell.RowNumber, column); 
						base.CurrentCell = cell; 
					}
				}
				catch{}
				// Enter counts as handled even when the commit fails.
				return true;
			}
			else if ( keyData == Keys.Subtract ) 
			{
				// Keypad minus is raised as a key press and also queued as a keystroke.
				this.OnKeyPress(new KeyPressEventArgs('-'));
				SendKeys.Send("-");
				return true;
			}
			else
			{
				return base.ProcessCmdKey(ref msg, keyData);
			}
		}
	}

	/// <summary>
	/// Summary description for EnumSim.
	/// </summary>
	[TypeConverter(typeof(EnumSimConverter))]
	public abstract class EnumSim
	{
		/// <summary>
		/// Per subclass type, the index of the last field handed out.
		/// </summary>
		static Hashtable hashType = new Hashtable();

		private string name = string.Empty;
		private string fullName = string.Empty;

		public string Name
		{
			get { return name; }
		}

		public string FullName
		{
			get { return fullName; }
		}

		protected EnumSim()
		{
			// With fields A, B, C, instances one to three get A, B and C; a fourth keeps empty
			// names.
			Type type = this.GetType();
			FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public);

			int i = 0;
			bool ok = true;

			if(hashType.Contains(type))
			{
				i = (int)hashType[type];
				if(i < fields.Length - 1)
					i++;
				else
					ok = false;
			}
			if(ok)
			{
				hashType[type] = i;
				FieldInfo info = fields[i];
				DescriptionAttribute[] attrs = info.GetCustomAttributes(typeof(DescriptionAttribute), true) as DescriptionAttribute[];
				// Uses the Description text when present, else the field name.
				fullName = (attrs.Length > 0) ? attrs[0].Description : info.Name;
				name = info.Name;
			}
		}

		public override string ToString()
		{
			return name;
		}
	}

}
