using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
	///<summary>
	///This is a helper base class that can be used by clients of the Framework to derive specific
	///Tree nodes. Each node can carry a user control and a context menu.
	///</summary>
	///
	public class FrameworkTreeNodeBase : TreeNode
	{

		/// <summary>
		/// The ContextMenu property below hides TreeNode.ContextMenu rather than setting it, so a
		/// menu stored here is only held by this node; code handling the tree must read it and show
		/// it.
		/// </summary>
		private ContextMenu m_contextMenu = null;
		private UserControl m_userControl = null;

		/// <summary>
		/// userControl may be null, meaning the node has no editing panel.
		/// </summary>
		public FrameworkTreeNodeBase(string text, UserControl userControl)
		{
			Text = text;
			m_userControl = userControl;
		}

		public UserControl UserControl
		{
			get
			{
				return m_userControl;
			}

			set
			{
				m_userControl = value;
			}
		}

		/// <summary>
		/// Context Menu
		/// </summary>
		public ContextMenu ContextMenu
		{
			get
			{
				return m_contextMenu;
			}

			set
			{
				m_contextMenu = value;
			}
		}
	}

	///<summary>
	/// Instrument Node
	///</summary>
	public class InstrumentTreeNode : FrameworkTreeNodeBase
	{
		/// <summary>
		/// The hardware node is created without a panel; one can be assigned later through
		/// UserControl.
		/// </summary>
		public InstrumentTreeNode() : base("Hardware",null){}
	}
	

	///<summary>
	/// Waveform Node
	///</summary>
	public class WaveformTreeNode : FrameworkTreeNodeBase
	{
		public WaveformTreeNode(UserControl userControl) : base("Waveform Setup",userControl){}
	}

}
