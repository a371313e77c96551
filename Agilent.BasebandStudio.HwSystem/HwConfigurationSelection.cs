/*
 * Lists one sample system per hardware configuration, in the order given, and shows the diagram of
 * the highlighted one. The list items line up by index with the stored array, so SelectedHwConfig
 * maps the list selection back to a system. Setting SupportedHwConfigs selects the first entry,
 * which raises SelectedIndexChanged and loads that entry's diagram from its type's assembly.
 */
using System.IO;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// User control that lists the hardware configurations (system types) that perform the
	/// selected function, with the diagram of the highlighted one.
	/// </summary>
	public class HwConfigurationSelection : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.ListBox hwConfigListBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.PictureBox diagramPictureBox;

		private Base_HwSystem[] m_supportedHwConfigs = new Base_HwSystem[0];

		public HwConfigurationSelection()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.hwConfigListBox = new System.Windows.Forms.ListBox();
			this.label4 = new System.Windows.Forms.Label();
			this.diagramPictureBox = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// hwConfigListBox
			this.hwConfigListBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.hwConfigListBox.Location = new System.Drawing.Point(27, 40);
			this.hwConfigListBox.Name = "hwConfigListBox";
			this.hwConfigListBox.Size = new System.Drawing.Size(380, 95);
			this.hwConfigListBox.TabIndex = 120;
			this.hwConfigListBox.SelectedIndexChanged += new System.EventHandler(this.hwConfigListBox_SelectedIndexChanged);
			// label4
			this.label4.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.label4.Location = new System.Drawing.Point(13, 12);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(400, 24);
			this.label4.TabIndex = 124;
			this.label4.Text = "Select a hardware configuration from the list below:";
			// diagramPictureBox
			this.diagramPictureBox.Location = new System.Drawing.Point(27, 144);
			this.diagramPictureBox.Name = "diagramPictureBox";
			this.diagramPictureBox.Size = new System.Drawing.Size(380, 144);
			this.diagramPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.diagramPictureBox.TabStop = false;
			// HwConfigurationSelection
			this.Controls.Add(this.diagramPictureBox);
			this.Controls.Add(this.hwConfigListBox);
			this.Controls.Add(this.label4);
			this.Name = "HwConfigurationSelection";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// One system of each configuration; the list shows their descriptions.
		/// </summary>
		public Base_HwSystem[] SupportedHwConfigs
		{
			set
			{
				// The array is stored before the list is refilled because selecting index 0 below
				// fires the change handler, which reads the array through SelectedHwConfig.
				m_supportedHwConfigs = value;
				hwConfigListBox.Items.Clear();
				foreach (Base_HwSystem config in value)
				{
					hwConfigListBox.Items.Add(config.SystemDescription);
				}
				if (hwConfigListBox.Items.Count > 0)
				{
					hwConfigListBox.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// The highlighted configuration; setting a system selects the configuration of its type.
		/// </summary>
		public Base_HwSystem SelectedHwConfig
		{
			get
			{
				int index = hwConfigListBox.SelectedIndex;
				return (index < 0 || index >= m_supportedHwConfigs.Length) ? null : m_supportedHwConfigs[index];
			}
			set
			{
				for (int i = 0; value != null && i < m_supportedHwConfigs.Length; i++)
				{
					// Matches by exact runtime type, not by name; a system of an unlisted type
					// leaves the selection unchanged.
					if (m_supportedHwConfigs[i].GetType() == value.GetType())
					{
						hwConfigListBox.SelectedIndex = i;
						break;
					}
				}
			}
		}

		private void hwConfigListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Base_HwSystem config = SelectedHwConfig;
			// Cleared first so a configuration with no diagram, or a missing resource, shows
			// nothing instead of the previous image.
			diagramPictureBox.Image = null;
			if (config == null || config.SystemDiagram == "")
			{
				return;
			}
			// The stream is null when the assembly has no resource of that name.
			Stream stream = config.GetType().Assembly.GetManifestResourceStream(config.SystemDiagram);
			if (stream != null)
			{
				diagramPictureBox.Image = System.Drawing.Image.FromStream(stream);
			}
		}
	}
}
