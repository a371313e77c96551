// Stand-in for the Office core command bar types (Microsoft.Office.Core) that the fading program uses
// to put its "Transfer to Fader" button into the spreadsheet host program, which is not on this
// machine. Only the called members; the bars are shown by the stand-in's window (ExcelWindow).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	public enum MsoBarPosition { msoBarTop = 1 }
	public enum MsoControlType { msoControlButton = 1 }

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	/// <summary>The command bars of the application.</summary>
	public class CommandBars : IEnumerable
	{
		internal readonly Interop.Excel.Application app;
		internal readonly List<CommandBar> bars = new List<CommandBar>();

		internal CommandBars(Interop.Excel.Application app) { this.app = app; }

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			CommandBar bar = new CommandBar(this, Name as string);
			bars.Add(bar);
			app.Changed();
			return bar;
		}

		public IEnumerator GetEnumerator() { return bars.ToArray().GetEnumerator(); }
	}

	public class CommandBar
	{
		private readonly CommandBars owner;
		private readonly CommandBarControls controls;
		private bool visible;

		internal CommandBar(CommandBars owner, string name)
		{
			this.owner = owner;
			Name = name;
			controls = new CommandBarControls(owner.app);
		}

		public string Name { get; }
		public CommandBarControls Controls { get { return controls; } }

		public bool Visible
		{
			get { return visible; }
			set { visible = value; owner.app.Changed(); }
		}

		public void Delete()
		{
			owner.bars.Remove(this);
			owner.app.Changed();
		}
	}

	public class CommandBarControls : IEnumerable
	{
		private readonly Interop.Excel.Application app;
		internal readonly List<CommandBarControl> controls = new List<CommandBarControl>();

		internal CommandBarControls(Interop.Excel.Application app) { this.app = app; }

		/// <summary>Adds a button to the bar.</summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarControl control = new CommandBarButton(app);
			controls.Add(control);
			app.Changed();
			return control;
		}

		public IEnumerator GetEnumerator() { return controls.ToArray().GetEnumerator(); }
	}

	public class CommandBarControl
	{
		internal readonly Interop.Excel.Application app;
		private string caption = "";
		private bool enabled = true;

		internal CommandBarControl(Interop.Excel.Application app) { this.app = app; }

		public string Caption
		{
			get { return caption; }
			set { caption = value; app.Changed(); }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; app.Changed(); }
		}
	}

	public class CommandBarButton : CommandBarControl
	{
		internal CommandBarButton(Interop.Excel.Application app) : base(app) { }

		public event _CommandBarButtonEvents_ClickEventHandler Click;

		/// <summary>Raised by the window when the user clicks the button.</summary>
		internal void PerformClick()
		{
			bool cancelDefault = false;
			if (Enabled && Click != null) { Click(this, ref cancelDefault); }
		}
	}
}
