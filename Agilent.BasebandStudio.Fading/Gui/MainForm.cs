/*
 * Main window of the fading-simulation editor. It owns one FadingSimulationProject and sends the
 * menu and toolbar actions to it: new, open and save; turning the fader on, applying settings and
 * turning it off; uploading settings; and copying settings between channels. The project's events
 * drive the window: the title, the Apply button, the fader radio buttons, the elapsed-time timer
 * and one tab per channel. The window's size and state are written to the current user's registry
 * when it closes and read back when it loads. Many handlers treat tab i as channel i, which holds
 * because tabs are kept sorted by channel number.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Fading;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.Fading.Hardware;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : Form
	{
        /// <summary>
        /// Registry key under HKEY_CURRENT_USER. OnLoad reads LastWindowState and LastWindowSize
        /// from it, and MainForm_Closing writes both values.
        /// </summary>
        private const string registrySubKey = 
            @"Software\Agilent\Baseband Studio for Fading";
        /// <summary>
        /// Height the error window opens to the first time an error arrives. AddError limits it to
        /// the height of the containing panel.
        /// </summary>
        private const int ERROR_WINDOW_HEIGHT = 147;
        /// <summary>
        /// Fallback "width,height" string that OnLoad uses when the registry has no saved size. It
        /// is split on SEP_WINDOW_SIZE.
        /// </summary>
        private const string DEFAULT_WINDOW_SIZE = "800,600";
        private const char SEP_WINDOW_SIZE = ',';
        /// <summary>
        /// Saved sizes smaller than these minimums are raised to them in OnLoad, matching the
        /// form's MinimumSize.
        /// </summary>
        private const int MIN_WINDOW_WIDTH = 800;
        private const int MIN_WINDOW_HEIGHT = 600;
	    /// <summary>
	    /// Set only by the constructor that takes a file. OnLoad uses it to decide whether to show
	    /// the startup dialog and build a fresh project.
	    /// </summary>
	    private readonly bool initialFileLoaded = false;
        /// <summary>
        /// Set just before Application.Exit in MainForm_Closing. A second Closing call then returns
        /// at once instead of asking about unsaved changes again.
        /// </summary>
        private bool exiting = false;
        private readonly FadingSimulationProject project = 
            new FadingSimulationProject();
        private readonly AboutForm aboutForm = new AboutForm();
        private readonly SplashScreen splashScreen = new SplashScreen();
        private MainMenu mainMenu;
        private MenuItem fileMenuItem;
        private MenuItem toolsMenuItem;
        private MenuItem helpMenuItem;
        private MenuItem newMenuItem;
        private MenuItem openMenuItem;
        private MenuItem saveMenuItem;
        private MenuItem saveAsMenuItem;
        private MenuItem separator1MenuItem;
        private MenuItem exitMenuItem;
        private MenuItem aboutMenuItem;
        private ToolBarButton newToolBarButton;
        private ToolBarButton openToolBarButton;
        private ToolBarButton saveToolBarButton;
        private MenuItem separator2MenuItem;
        private StatusBar statusBar;
        private Timer timer;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private MenuItem faderHelpMenuItem;
        private ToolBarButton separatorToolBarButton;
        private readonly ErrorWindow errorWindow = new ErrorWindow();
        private readonly Splitter splitter = new Splitter();
        private ImageList imageList;
        private Panel faderStatePanel;
        private RadioButton faderOnRadioButton;
        private RadioButton faderOffRadioButton;
        private ToolBar toolBar;
        private ToolTip toolTip1;
        private ToolBarButton separator1ToolBarButton;
        private ToolBarButton applyNeededToolBarButton;
        private ImageList imageList1;
        private ToolBarButton correlationToolBarButton;
        private ToolBarButton advancedToolBarButton;
        private MenuItem licenseInfoMenuItem;
        private MenuItem systemConfigurationMenuItem;
        private Panel panel;
        private Panel tabControlPanel;
        private TabControl tabControl;
        private TabPage tabPage1;
        private StatusBarPanel faderStateStatusBarPanel;
        private StatusBarPanel elapsedTimeStatusBarPanel;
        private ToolBar toolBar2;
        private ToolBar toolBar1;
        private ToolBarButton copyChannelToolBarButton;
        private ContextMenu copyChannelContextMenu;
        private MenuItem copyChannelFromMenuItem;
        private MenuItem copyChannelToMenuItem;
        private MenuItem copyChannelToAllMenuItem;
        private MenuItem copyChannelSeparator1MenuItem;
        private MenuItem copyChannelExcludingPowerFromMenuItem;
        private MenuItem copyChannelExcludingPowerToMenuItem;
        private MenuItem copyChannelExcludingPowerToAllMenuItem;
        private ToolBarButton separator2ToolBarButton;
        private ToolBarButton separator3ToolBarButton;
        private ToolBarButton separator4ToolBarButton;
        private ToolBarButton separator5ToolBarButton;
        private StatusBarPanel preReleaseWarningStatusBarPanel;
        private MenuItem optionsMenuItem;
        private MenuItem startMenuItem;
        private ToolBar toolBar3;
        private ToolBarButton uploadSettingsToolBarButton;
        private MenuItem separator3MenuItem;
        private MenuItem separator4MenuItem;
        /// <summary>
        /// Status text per channel ("Impairments On", "Impairments Off" or "Disabled"), in channel
        /// order. RecordChannelStatuses fills it only while the fader is on.
        /// UpdateFaderStateStatusBarPanel looks it up by the selected tab index.
        /// </summary>
        private StringCollection channelStatuses = new StringCollection();
        /// <summary>
        /// Index of the channel whose tab was active when the copy-channel menu was opened. The
        /// copy handlers use it as the source or destination; -1 means no channel tab was active.
        /// </summary>
        private int activeChannelIndex = -1;
        private MenuItem faderApiHelpMenuItem;
        private IContainer components;

		private TimeSpan ElapsedTime
		{
			get { return elapsedTimePropertyValue; }
			// Hours come from the floored TotalHours, so they go past 23 instead of wrapping. For
			// example, 26 h 5 min 3 s is shown as "Elapsed Time: 26:05:03".
			set
			{
				elapsedTimePropertyValue = value;
				int hours = (int) Math.Floor(elapsedTimePropertyValue.TotalHours);
				int minutes = elapsedTimePropertyValue.Minutes;
				int seconds = elapsedTimePropertyValue.Seconds;
				string str = string.Format("Elapsed Time: {0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
				elapsedTimeStatusBarPanel.Text = str;
			}
		}

        internal FadingSimulationProject Project
        {
            get { return project; }
        }

        private FadingSimulation FadingSimulation
        {
            get { return Project.Simulation; }
        }

        private string FileName
        {
            get { return Project.FileName; }
        }

		private TimeSpan elapsedTimePropertyValue;
		private DateTime settingsAppliedDateTime;

        internal MainForm()
        {
            // Show the splashscreen during startup.
            splashScreen.Show();
            // Update paints the splash screen right away, because the message loop is not running
            // yet during construction.
            splashScreen.Update();

            // Note the time we start.
            DateTime start = DateTime.Now;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Ignore any build for release (such as RC1).
            if (BuildConfiguration.IsRelease)
            {
                // Not a pre-release version, remove the warning panel.
                statusBar.Panels.Remove(preReleaseWarningStatusBarPanel);
            }

            // These handlers keep the title, the Apply button, the fader controls and the channel
            // tabs in step with the project. They are attached before Project.New so that the
            // first simulation's events already reach the UI.
            Project.ApplyNeededChanged +=
                new EventHandler(Project_ApplyNeededChanged);
            Project.FaderEnabledChanged +=
                new EventHandler(Project_FaderEnabledChanged);
            Project.SimulationChanged +=
                new EventHandler(Project_SimulationChanged);
            Project.FileNameChanged +=
                new EventHandler(Project_FileNameChanged);
            Project.NeedsSaveChanged +=
                new EventHandler(Project_NeedsSaveChanged);
            Project.Error += new FaderErrorEventHandler(Project_Error);
            // Empty project is necessary for work in case
            // if initial file will not be opened
            Project.New();

			// Application specific settings.
			string ext = "fdr";
			string filter = string.Format("Fader files (*.{0})|*.{1}", ext, ext);
			openFileDialog.DefaultExt = ext;
			openFileDialog.Filter = filter;
			openFileDialog.FilterIndex = 1;
			saveFileDialog.DefaultExt = ext;
			saveFileDialog.Filter = filter;
			saveFileDialog.FilterIndex = 1;

			// Good practice.
			splitter.Dock = DockStyle.Bottom;
			// The splitter stays disabled while the error window has zero height, so the user
			// cannot drag it open. AddError enables it, and closing the error window disables it
			// again.
			splitter.Enabled = false; // Need splitter for error window to be resizable
			errorWindow.Dock = DockStyle.Bottom;
			errorWindow.Height = 0;
            panel.Controls.Add(splitter);
            panel.Controls.Add(errorWindow);
			errorWindow.CloseButtonClicked += new EventHandler(errorWindow_CloseButtonClicked);

            // Time taken to create form.
			TimeSpan elapsed = DateTime.Now - start;

            // Minimum splash time of 1 second.
            TimeSpan minFormTime = new TimeSpan(0, 0, 1);
            // Only the part of the one-second minimum that construction has not already used is
            // slept. For example, if construction took 300 ms, the thread sleeps 700 ms.
            if (elapsed < minFormTime)
            {
                System.Threading.Thread.Sleep(minFormTime - elapsed);
            }
            // Hide the splashscreen.
            splashScreen.Hide();
        }

        internal MainForm(string file) : this()
        {
            // The base constructor has already created an empty project. If opening fails, New
            // starts a fresh project instead, which also uploads each channel's default settings.
            initialFileLoaded = Open(file);
            // Project is initialized in constructor if file was not opened
            if (initialFileLoaded == false)
                New();
        }

        private void Project_ApplyNeededChanged(object sender, EventArgs e)
        {
            // Mirrors the project's flag onto the button, so Apply can only be pressed when the
            // project has changes not yet sent.
            applyNeededToolBarButton.Enabled = Project.ApplyNeeded;
        }

        private void Project_FaderEnabledChanged(object sender, EventArgs e)
        {
            // The elapsed-time timer ticks only while the fader is enabled. The radio buttons have
            // AutoCheck off, so this handler is the only place their checked state changes.
            timer.Enabled = Project.FaderEnabled;
            faderOnRadioButton.Checked = Project.FaderEnabled;
            faderOffRadioButton.Checked = !Project.FaderEnabled;
            applyNeededToolBarButton.Enabled = Project.ApplyNeeded;
        }

        private void Project_SimulationChanged(object sender, EventArgs e)
        {
            // A replaced simulation needs a new set of channel tabs; the old tabs still point at
            // the old channels.
            ResetChannelDetailsTabPages();
        }

        private void Project_FileNameChanged(object sender, EventArgs e)
        {
            UpdateText();
        }

        private void Project_NeedsSaveChanged(object sender, EventArgs e)
        {
            UpdateText();
        }

        private void AddError(FaderError error)
        {
            // Only the first error after the window was hidden sets its height. Later errors are
            // appended without resizing, so a height the user dragged to is kept.
            errorWindow.Add(error);
            if (splitter.Enabled == false)
            {
                errorWindow.Height = Math.Min(ERROR_WINDOW_HEIGHT, panel.Height);
                splitter.Enabled = true;
            }
        }

        private void Project_Error(object sender, FaderErrorEventArgs e)
        {
            AddError(e.FaderError);
        }

        private void errorWindow_CloseButtonClicked(object sender, EventArgs e)
        {
            // Height zero plus a disabled splitter is the hidden state. The next AddError reopens
            // the window at its default height.
            errorWindow.Height = 0;
            splitter.Enabled = false;
        }

        private void EndPendingEditProcedures()
        {
            // Hacking away that textboxes commit their changes when focus is lost.
            faderStatePanel.Focus();
        }

		private void New()
		{
            // Focus is moved away first so that pending text edits reach the project before
            // NeedsSave is checked. Every file and apply operation starts this way.
            EndPendingEditProcedures();

            if (Project.NeedsSave)
            {
                DialogResult result = SaveChangesDialog();
                // SaveChangesDialog returns Cancel when the user cancels the prompt or the save
                // dialog. Yes (after a save) and No both go on to discard the current simulation.
                if (result == DialogResult.Cancel) return;
            }

            Project.New();

            // Set all the channel settings to the new state
            for (int i = 0; i < Project.Simulation.Channels.Count; i++)
            {
                Channel channel = Project.Simulation.Channels[i];
                // The FileNew marker is present only while this channel's upload runs, so upload
                // code can tell a reset to defaults from an ordinary upload. The loop index
                // doubles as the tab index, which relies on the tabs being sorted by channel.
                channel.ExtendedProperties["FileNew"] = "True";
                UploadChannelSettings(i);
                channel.ExtendedProperties.Remove("FileNew");
            }
            // The default state does not need saving.
            Project.NeedsSave = false;
		}

		private void Open()
		{
            EndPendingEditProcedures();

            if (Project.NeedsSave)
            {
                DialogResult result = SaveChangesDialog();
                if (result == DialogResult.Cancel) return;
            }

            // The Open File dialog calls Open(filename).
			openFileDialog.ShowDialog(this);
		}

        private bool Open(string path)
        {
            EndPendingEditProcedures();

            try
            {
                // GetFullPath turns a relative path, such as a command-line argument, into an
                // absolute path before the project stores it as its file name.
                Project.Open(System.IO.Path.GetFullPath(path));
            }
            catch (Exception ex)
            {
                string boxText = "Error occurred while opening file.\r\n" +
                    ex.Message;
                MessageBox.Show(this, boxText, ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning false lets callers react: the constructor falls back to New, and the
                // open dialog stays open.
                return false;
            }
            return true;
        }

        private DialogResult Save()
        {
            DialogResult result = DialogResult.OK;
            EndPendingEditProcedures();

            // A project without a saved file goes through the save dialog; its FileOk handler does
            // the actual write. Otherwise the project is written straight back to its current
            // file.
            if (Project.SimulationFileExists == false)
            {
                // It is safe to assume *.fdr exists at this point.
                string ext = "fdr";
                string suggestedFilename = saveFileDialog.FileName;
                string directory = null;
                // Only the directory of the dialog's last file name is reused. The designer's
                // initial "fader1" has an empty directory, so Directory.Exists is false and the
                // suggestion stays "fader1.fdr".
                if (suggestedFilename != null)
                {
                    directory = System.IO.Path.GetDirectoryName(suggestedFilename);
                }
                suggestedFilename = "fader1." + ext;
                if (System.IO.Directory.Exists(directory))
                {
                    // Find the existing fader files.
                    string[] fileNames =
                        System.IO.Directory.GetFiles(directory, "fader*." + ext);
                    StringCollection baseNames = new StringCollection();
                    for (int i = 0; i < fileNames.Length; i++)
                    {
                        baseNames.Add(System.IO.Path.GetFileName(fileNames[i]));
                    }

                    // Make sure we don't overwrite an existing fader file.
                    suggestedFilename = null;
                    int fileIndex = 1;
                    // Picks the lowest unused number. For example, if the directory holds
                    // fader1.fdr and fader2.fdr, the candidates fader1 and fader2 are skipped and
                    // fader3.fdr is suggested.
                    while (suggestedFilename == null)
                    {
                        string candidateFilename = string.Format("fader{0}.{1}", fileIndex++, ext);
                        if (baseNames.Contains(candidateFilename) == false)
                        {
                            suggestedFilename = candidateFilename;
                        }
                    }
                }
                saveFileDialog.FileName = suggestedFilename;
                result = saveFileDialog.ShowDialog(this);
            }
            else
            {
                // SaveAs returns None on success and Cancel on failure. Callers of Save act only
                // on Cancel, so a successful direct save counts as proceed.
                result = SaveAs(Project.FileName);
            }
            return result;
        }

        private DialogResult SaveAs(string path)
        {
            DialogResult result = DialogResult.None;
            EndPendingEditProcedures();

            try
            {
                Project.SaveAs(System.IO.Path.GetFullPath(path));
            }
            catch (Exception ex)
            {
                result = DialogResult.Cancel;
                // The full exception text, stack included, is shown rather than only the message.
                // Returning Cancel makes the save dialog stay open and aborts a pending New, Open
                // or close.
                string boxText = "Error occurred while saving file\r\n" + ex.ToString();
                MessageBox.Show(this, boxText, ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        private DialogResult SaveChangesDialog()
        {
            DialogResult result = DialogResult.Cancel;

            string str = "Do you want to save the changes you made to the" +
                " fading simulation?";
            // Yes triggers Save and passes its result through. No is returned unchanged, which
            // callers treat as discard.
            result = MessageBox.Show(this, str, ProductName,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                result = Save();
            }
            return result;
        }

        /// <summary>
        /// Disable the fader.
        /// </summary>
        private void DisableFader()
        {
            EndPendingEditProcedures();
            try
            {
                Cursor = Cursors.WaitCursor;
                // Old errors are cleared before turning off, so the error window shows only
                // problems from this attempt.
                errorWindow.Clear();
                Project.DisableFader();
            }
            catch (Exception ex)
            {
                string boxText = "Error occurred while turning fader off.\r\n" +
                    ex.ToString();
                MessageBox.Show(this, boxText, ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs in finally so the status panel reflects the project's real state even if
                // disabling threw.
                UpdateFaderStateStatusBarPanel();
                Cursor = Cursors.Arrow;
            }
        }

        private void RecordChannelStatuses()
        {
            channelStatuses.Clear();
            // When the fader is off, the list is left empty, so the status panel shows no
            // per-channel suffix.
            if (Project.FaderEnabled == true &&
                Project.Simulation != null)
            {
                foreach (Channel channel in Project.Simulation.Channels)
                {
                    if (channel.Enabled == true)
                    {
                        if (channel.ImpairmentsEnabled == true)
                        {
                            channelStatuses.Add("Impairments On");
                        }
                        else
                        {
                            channelStatuses.Add("Impairments Off");
                        }
                    }
                    else
                    {
                        channelStatuses.Add("Disabled");
                    }
                }
            }
        }

        private void UpdateFaderStateStatusBarPanel()
        {
            if (Project.FaderEnabled == true)
            {
                faderStateStatusBarPanel.Text = "Fader On";

                // Get string which reports status of the channel we are looking at.
                int selectedIndex = tabControl.SelectedIndex;
                // SelectedIndex is -1 when there are no tabs, and then only "Fader On" is shown.
                if (selectedIndex != -1)
                {
                    ChannelDetailsTabPage tab = (ChannelDetailsTabPage)
                        tabControl.SelectedTab;
                    string channelStatusString = "";
                    // The status list may be shorter than the tab count, for example after
                    // channels were added since the last apply, so the suffix is added only when
                    // an entry exists. A full example: "Fader On    (Ch 2 - Disabled)".
                    if (selectedIndex < channelStatuses.Count)
                    {
                        channelStatusString = " - " +
						    channelStatuses[selectedIndex];
                    }
                    faderStateStatusBarPanel.Text +=
					    "    (Ch " + tab.ChannelNumber +
					    channelStatusString + ")";
				}
            }
            else
            {
                faderStateStatusBarPanel.Text = "Fader Off";
            }
        }

        private void UpdateText()
        {
            string fileName = null;
            if (Project.FileName != null)
            {
                // Exceptions from the path call are swallowed, so a malformed file name shows as
                // "Untitled".
                try
                {
                    fileName = System.IO.Path.GetFileNameWithoutExtension(Project.FileName);
                }
                catch
                {
                }
            }
            // For a project saved as test.fdr with unsaved edits, the title becomes the product
            // title followed by " - test*".
            Text = "Agilent Baseband Studio for Fading - ";
            Text += fileName != null ? fileName : "Untitled";
            if (Project.NeedsSave) Text += "*";
        }

        private void AddChannelDetailsTabPage(Channel channel)
        {
            ChannelDetailsTabPage tab = new ChannelDetailsTabPage(Project);
			tab.Channel = channel;
			tabControl.TabPages.Add(tab);
			// Sorting after every add keeps tab i on channel i, which the upload, status and copy
			// code rely on.
			SortChannelDetailsTabPages();
        }

        private void ResetChannelDetailsTabPages()
        {
            // With no simulation there are no channels to show, so only the clearing is done; the
            // copy and correlation buttons keep their last state.
            if (Project.Simulation == null)
            {
                tabControl.TabPages.Clear();
                return;
            }
            Control parent = tabControl.Parent;
            // The tab control is detached while its pages are rebuilt and put back in finally. It
            // is restored to the same parent even if adding a page throws.
            tabControl.Parent = null;
            try
            {
                tabControl.TabPages.Clear();
                foreach (Channel channel in Project.Simulation.Channels)
                {
                    AddChannelDetailsTabPage(channel);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                tabControl.Parent = parent;
            }
            // Copying and correlation need a second channel, so both buttons are disabled for a
            // single-channel simulation.
            copyChannelToolBarButton.Enabled =
                FadingSimulation.Channels.Count >= 2;
            correlationToolBarButton.Enabled =
                FadingSimulation.Channels.Count >= 2;
        }

        private void SortChannelDetailsTabPages()
        {
            // Clearing the pages loses the selection, so the selected page is remembered and
            // reselected after re-adding.
            TabPage selectedTab = tabControl.SelectedTab;
            ArrayList array = new ArrayList(tabControl.TabPages);
            // ArrayList.Sort uses ChannelDetailsTabPage.CompareTo, which orders the pages by
            // channel number.
            array.Sort();
            tabControl.TabPages.Clear();
            tabControl.TabPages.AddRange((TabPage[]) array.ToArray(
                typeof(TabPage)));
            tabControl.SelectedTab = selectedTab;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            // components holds the designer-created timer, image lists and tooltip. The project
            // and the owned forms created in field initializers are not disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources =
                new System.Resources.ResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.fileMenuItem = new System.Windows.Forms.MenuItem();
            this.newMenuItem = new System.Windows.Forms.MenuItem();
            this.openMenuItem = new System.Windows.Forms.MenuItem();
            this.separator1MenuItem = new System.Windows.Forms.MenuItem();
            this.saveMenuItem = new System.Windows.Forms.MenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.MenuItem();
            this.separator2MenuItem = new System.Windows.Forms.MenuItem();
            this.exitMenuItem = new System.Windows.Forms.MenuItem();
            this.toolsMenuItem = new System.Windows.Forms.MenuItem();
            this.systemConfigurationMenuItem = new System.Windows.Forms.MenuItem();
            this.optionsMenuItem = new System.Windows.Forms.MenuItem();
            this.startMenuItem = new System.Windows.Forms.MenuItem();
            this.helpMenuItem = new System.Windows.Forms.MenuItem();
            this.faderHelpMenuItem = new System.Windows.Forms.MenuItem();
            this.aboutMenuItem = new System.Windows.Forms.MenuItem();
            this.licenseInfoMenuItem = new System.Windows.Forms.MenuItem();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.newToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.openToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.saveToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.separatorToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.faderStateStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.elapsedTimeStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.preReleaseWarningStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.faderStatePanel = new System.Windows.Forms.Panel();
            this.faderOffRadioButton = new System.Windows.Forms.RadioButton();
            this.faderOnRadioButton = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.separator1ToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.applyNeededToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.separator2ToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.copyChannelToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.toolBar2 = new System.Windows.Forms.ToolBar();
            this.separator3ToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.correlationToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.separator4ToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.advancedToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.separator5ToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel = new System.Windows.Forms.Panel();
            this.tabControlPanel = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.copyChannelContextMenu = new System.Windows.Forms.ContextMenu();
            this.copyChannelFromMenuItem = new System.Windows.Forms.MenuItem();
            this.copyChannelToMenuItem = new System.Windows.Forms.MenuItem();
            this.copyChannelToAllMenuItem = new System.Windows.Forms.MenuItem();
            this.copyChannelSeparator1MenuItem = new System.Windows.Forms.MenuItem();
            this.copyChannelExcludingPowerFromMenuItem = new System.Windows.Forms.MenuItem();
            this.copyChannelExcludingPowerToMenuItem = new System.Windows.Forms.MenuItem();
            this.copyChannelExcludingPowerToAllMenuItem = new System.Windows.Forms.MenuItem();
            this.toolBar3 = new System.Windows.Forms.ToolBar();
            this.uploadSettingsToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.separator3MenuItem = new System.Windows.Forms.MenuItem();
            this.separator4MenuItem = new System.Windows.Forms.MenuItem();
            this.faderApiHelpMenuItem = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.faderStateStatusBarPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.elapsedTimeStatusBarPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preReleaseWarningStatusBarPanel)).BeginInit();
            this.faderStatePanel.SuspendLayout();
            this.panel.SuspendLayout();
            this.tabControlPanel.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.fileMenuItem,
                        this.toolsMenuItem,
                        this.helpMenuItem});
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Index = 0;
            this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.newMenuItem,
                        this.openMenuItem,
                        this.separator1MenuItem,
                        this.saveMenuItem,
                        this.saveAsMenuItem,
                        this.separator2MenuItem,
                        this.exitMenuItem});
            this.fileMenuItem.Text = "&File";
            this.fileMenuItem.Popup += new System.EventHandler(this.fileMenuItem_Popup);
            // 
            // newMenuItem
            // 
            this.newMenuItem.Index = 0;
            this.newMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.newMenuItem.Text = "&New";
            this.newMenuItem.Click += new System.EventHandler(this.newMenuItem_Click);
            // 
            // openMenuItem
            // 
            this.openMenuItem.Index = 1;
            this.openMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.openMenuItem.Text = "&Open";
            this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
            // 
            // separator1MenuItem
            // 
            this.separator1MenuItem.Index = 2;
            this.separator1MenuItem.Text = "-";
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Index = 3;
            this.saveMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.saveMenuItem.Text = "&Save";
            this.saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_Click);
            // 
            // saveAsMenuItem
            // 
            this.saveAsMenuItem.Index = 4;
            this.saveAsMenuItem.Text = "Save &As";
            this.saveAsMenuItem.Click += new System.EventHandler(this.saveAsMenuItem_Click);
            // 
            // separator2MenuItem
            // 
            this.separator2MenuItem.Index = 5;
            this.separator2MenuItem.Text = "-";
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Index = 6;
            this.exitMenuItem.Text = "E&xit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // toolsMenuItem
            // 
            this.toolsMenuItem.Index = 1;
            this.toolsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.systemConfigurationMenuItem,
                        this.optionsMenuItem,
                        this.startMenuItem});
            this.toolsMenuItem.Text = "&Tools";
            // 
            // systemConfigurationMenuItem
            // 
            this.systemConfigurationMenuItem.Index = 0;
            this.systemConfigurationMenuItem.Text = "&System Configuration...";
            this.systemConfigurationMenuItem.Click += new System.EventHandler(this.systemConfigurationMenuItem_Click);
            // 
            // optionsMenuItem
            // 
            this.optionsMenuItem.Index = 1;
            this.optionsMenuItem.Text = "&Options...";
            this.optionsMenuItem.Click += new System.EventHandler(this.optionsMenuItem_Click);
            // 
            // startMenuItem
            // 
            this.startMenuItem.Index = 2;
            this.startMenuItem.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.startMenuItem.Text = "S&tart";
            this.startMenuItem.Visible = false;
            this.startMenuItem.Click += new System.EventHandler(this.startMenuItem_Click);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Index = 2;
            this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.faderHelpMenuItem,
                        this.faderApiHelpMenuItem,
                        this.separator3MenuItem,
                        this.licenseInfoMenuItem,
                        this.separator4MenuItem,
                        this.aboutMenuItem});
            this.helpMenuItem.Text = "&Help";
            // 
            // faderHelpMenuItem
            // 
            this.faderHelpMenuItem.Index = 0;
            this.faderHelpMenuItem.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.faderHelpMenuItem.Text = "Fader &Help...";
            this.faderHelpMenuItem.Click += new System.EventHandler(this.faderHelpMenuItem_Click);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Index = 5;
            this.aboutMenuItem.Text = "&About...";
            this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
            // 
            // licenseInfoMenuItem
            // 
            this.licenseInfoMenuItem.Index = 3;
            this.licenseInfoMenuItem.Text = "&License Info";
            this.licenseInfoMenuItem.Click += new System.EventHandler(this.licenseInfoMenuItem_Click);
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.newToolBarButton,
                        this.openToolBarButton,
                        this.saveToolBarButton,
                        this.separatorToolBarButton});
            this.toolBar.ButtonSize = new System.Drawing.Size(23, 23);
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(792, 28);
            this.toolBar.TabIndex = 1;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // newToolBarButton
            // 
            this.newToolBarButton.ImageIndex = 0;
            this.newToolBarButton.ToolTipText = "New";
            // 
            // openToolBarButton
            // 
            this.openToolBarButton.ImageIndex = 1;
            this.openToolBarButton.ToolTipText = "Open";
            // 
            // saveToolBarButton
            // 
            this.saveToolBarButton.ImageIndex = 2;
            this.saveToolBarButton.ToolTipText = "Save";
            // 
            // separatorToolBarButton
            // 
            this.separatorToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 551);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                        this.faderStateStatusBarPanel,
                        this.elapsedTimeStatusBarPanel,
                        this.preReleaseWarningStatusBarPanel});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(792, 22);
            this.statusBar.TabIndex = 4;
            this.statusBar.Text = "Ready";
            // 
            // faderStateStatusBarPanel
            // 
            this.faderStateStatusBarPanel.MinWidth = 190;
            this.faderStateStatusBarPanel.Text = "Fader Off";
            this.faderStateStatusBarPanel.Width = 190;
            // 
            // elapsedTimeStatusBarPanel
            // 
            this.elapsedTimeStatusBarPanel.MinWidth = 150;
            this.elapsedTimeStatusBarPanel.Text = "Elapsed Time: 00:00:00";
            this.elapsedTimeStatusBarPanel.Width = 150;
            // 
            // preReleaseWarningStatusBarPanel
            // 
            this.preReleaseWarningStatusBarPanel.Icon = ((System.Drawing.Icon)(resources.GetObject("preReleaseWarningStatusBarPanel.Icon")));
            this.preReleaseWarningStatusBarPanel.Text = "Warning; running a pre-release version of the application.";
            this.preReleaseWarningStatusBarPanel.Width = 350;
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // openFileDialog
            // 
            this.openFileDialog.AddExtension = false;
            this.openFileDialog.DefaultExt = "fdr";
            this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_FileOk);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "fdr";
            this.saveFileDialog.FileName = "fader1";
            this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog_FileOk);
            // 
            // faderStatePanel
            // 
            this.faderStatePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                        this.faderOffRadioButton,
                        this.faderOnRadioButton});
            this.faderStatePanel.Location = new System.Drawing.Point(80, 2);
            this.faderStatePanel.Name = "faderStatePanel";
            this.faderStatePanel.Size = new System.Drawing.Size(140, 23);
            this.faderStatePanel.TabIndex = 26;
            // 
            // faderOffRadioButton
            // 
            this.faderOffRadioButton.AutoCheck = false;
            this.faderOffRadioButton.Checked = true;
            this.faderOffRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.faderOffRadioButton.Location = new System.Drawing.Point(70, 0);
            this.faderOffRadioButton.Name = "faderOffRadioButton";
            this.faderOffRadioButton.Size = new System.Drawing.Size(70, 23);
            this.faderOffRadioButton.TabIndex = 1;
            this.faderOffRadioButton.TabStop = true;
            this.faderOffRadioButton.Text = "Fader Off";
            this.faderOffRadioButton.Click += new System.EventHandler(this.faderOffRadioButton_Click);
            // 
            // faderOnRadioButton
            // 
            this.faderOnRadioButton.AutoCheck = false;
            this.faderOnRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.faderOnRadioButton.Location = new System.Drawing.Point(0, 0);
            this.faderOnRadioButton.Name = "faderOnRadioButton";
            this.faderOnRadioButton.Size = new System.Drawing.Size(70, 23);
            this.faderOnRadioButton.TabIndex = 0;
            this.faderOnRadioButton.Text = "Fader On";
            this.faderOnRadioButton.Click += new System.EventHandler(this.faderOnRadioButton_Click);
            // 
            // toolBar1
            // 
            this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar1.AutoSize = false;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.separator1ToolBarButton,
                        this.applyNeededToolBarButton,
                        this.separator2ToolBarButton,
                        this.copyChannelToolBarButton});
            this.toolBar1.ButtonSize = new System.Drawing.Size(85, 23);
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList;
            this.toolBar1.Location = new System.Drawing.Point(216, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(208, 26);
            this.toolBar1.TabIndex = 32;
            this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar1.Wrappable = false;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // separator1ToolBarButton
            // 
            this.separator1ToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // applyNeededToolBarButton
            // 
            this.applyNeededToolBarButton.Enabled = false;
            this.applyNeededToolBarButton.ImageIndex = 3;
            this.applyNeededToolBarButton.Text = "Apply Needed";
            // 
            // separator2ToolBarButton
            // 
            this.separator2ToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // copyChannelToolBarButton
            // 
            this.copyChannelToolBarButton.ImageIndex = 4;
            this.copyChannelToolBarButton.Text = "Copy Channel";
            this.copyChannelToolBarButton.ToolTipText = "Copies channel settings in multi-channel setups.";
            // 
            // toolBar2
            // 
            this.toolBar2.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.separator3ToolBarButton,
                        this.correlationToolBarButton,
                        this.separator4ToolBarButton,
                        this.advancedToolBarButton,
                        this.separator5ToolBarButton});
            this.toolBar2.ButtonSize = new System.Drawing.Size(23, 23);
            this.toolBar2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar2.DropDownArrows = true;
            this.toolBar2.ImageList = this.imageList1;
            this.toolBar2.Location = new System.Drawing.Point(424, 0);
            this.toolBar2.Name = "toolBar2";
            this.toolBar2.ShowToolTips = true;
            this.toolBar2.Size = new System.Drawing.Size(168, 28);
            this.toolBar2.TabIndex = 33;
            this.toolBar2.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar2.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // separator3ToolBarButton
            // 
            this.separator3ToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // correlationToolBarButton
            // 
            this.correlationToolBarButton.Text = "Correlation...";
            // 
            // separator4ToolBarButton
            // 
            this.separator4ToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // advancedToolBarButton
            // 
            this.advancedToolBarButton.Text = "Advanced...";
            // 
            // separator5ToolBarButton
            // 
            this.separator5ToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(1, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panel
            // 
            this.panel.Controls.Add(this.tabControlPanel);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 28);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(792, 523);
            this.panel.TabIndex = 35;
            // 
            // tabControlPanel
            // 
            this.tabControlPanel.Controls.Add(this.tabControl);
            this.tabControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel.Location = new System.Drawing.Point(0, 0);
            this.tabControlPanel.Name = "tabControlPanel";
            this.tabControlPanel.Size = new System.Drawing.Size(792, 523);
            this.tabControlPanel.TabIndex = 27;
            // 
            // tabControl
            // 
            this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
                        this.tabPage1});
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(792, 523);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(784, 497);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Channel 1";
            // 
            // copyChannelContextMenu
            // 
            this.copyChannelContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.copyChannelFromMenuItem,
                        this.copyChannelToMenuItem,
                        this.copyChannelToAllMenuItem,
                        this.copyChannelSeparator1MenuItem,
                        this.copyChannelExcludingPowerFromMenuItem,
                        this.copyChannelExcludingPowerToMenuItem,
                        this.copyChannelExcludingPowerToAllMenuItem});
            // 
            // copyChannelFromMenuItem
            // 
            this.copyChannelFromMenuItem.Index = 0;
            this.copyChannelFromMenuItem.Text = "Copy Channel Settings From";
            // 
            // copyChannelToMenuItem
            // 
            this.copyChannelToMenuItem.Index = 1;
            this.copyChannelToMenuItem.Text = "Copy Channel Settings To";
            // 
            // copyChannelToAllMenuItem
            // 
            this.copyChannelToAllMenuItem.Index = 2;
            this.copyChannelToAllMenuItem.Text = "Copy Channel Settings To All";
            this.copyChannelToAllMenuItem.Click += new System.EventHandler(this.copyChannelToAllMenuItem_Click);
            // 
            // copyChannelSeparator1MenuItem
            // 
            this.copyChannelSeparator1MenuItem.Index = 3;
            this.copyChannelSeparator1MenuItem.Text = "-";
            // 
            // copyChannelExcludingPowerFromMenuItem
            // 
            this.copyChannelExcludingPowerFromMenuItem.Index = 4;
            this.copyChannelExcludingPowerFromMenuItem.Text = "Copy Channel Settings (Excluding Power) From";
            // 
            // copyChannelExcludingPowerToMenuItem
            // 
            this.copyChannelExcludingPowerToMenuItem.Index = 5;
            this.copyChannelExcludingPowerToMenuItem.Text = "Copy Channel Settings (Excluding Power) To";
            // 
            // copyChannelExcludingPowerToAllMenuItem
            // 
            this.copyChannelExcludingPowerToAllMenuItem.Index = 6;
            this.copyChannelExcludingPowerToAllMenuItem.Text = "Copy Channel Settings (Excluding Power) To All";
            this.copyChannelExcludingPowerToAllMenuItem.Click += new System.EventHandler(this.copyChannelExcludingPowerToAllMenuItem_Click);
            // 
            // toolBar3
            // 
            this.toolBar3.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar3.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.uploadSettingsToolBarButton});
            this.toolBar3.ButtonSize = new System.Drawing.Size(23, 23);
            this.toolBar3.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar3.DropDownArrows = true;
            this.toolBar3.ImageList = this.imageList1;
            this.toolBar3.Location = new System.Drawing.Point(592, 0);
            this.toolBar3.Name = "toolBar3";
            this.toolBar3.ShowToolTips = true;
            this.toolBar3.Size = new System.Drawing.Size(120, 28);
            this.toolBar3.TabIndex = 36;
            this.toolBar3.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar3.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar3_ButtonDropDown);
            this.toolBar3.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar3_ButtonClick);
            // 
            // uploadSettingsToolBarButton
            // 
            this.uploadSettingsToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.uploadSettingsToolBarButton.Text = "Upload Settings";
            // 
            // separator3MenuItem
            // 
            this.separator3MenuItem.Index = 2;
            this.separator3MenuItem.Text = "-";
            // 
            // separator4MenuItem
            // 
            this.separator4MenuItem.Index = 4;
            this.separator4MenuItem.Text = "-";
            // 
            // faderApiHelpMenuItem
            // 
            this.faderApiHelpMenuItem.Index = 1;
            this.faderApiHelpMenuItem.Text = "Fader API Help";
            this.faderApiHelpMenuItem.Click += new System.EventHandler(this.faderApiHelpMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                        this.toolBar3,
                        this.panel,
                        this.toolBar2,
                        this.toolBar1,
                        this.faderStatePanel,
                        this.statusBar,
                        this.toolBar});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "MainForm";
            this.Text = "Agilent Baseband Studio for Fading";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.faderStateStatusBarPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.elapsedTimeStatusBarPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preReleaseWarningStatusBarPanel)).EndInit();
            this.faderStatePanel.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.tabControlPanel.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main()
		{
            MainForm mainForm = null;
            try
            {
                // Element 0 of GetCommandLineArgs is the program itself, so element 1 is the first
                // user argument and is treated as a file to open.
                string[] args = Environment.GetCommandLineArgs();
                if (args.Length > 1)
                {
                    mainForm = new MainForm(args[1]);
                }
            }
            catch (Exception)
            {
                // Fall through to load the default case.
            }

            // Reached when there was no argument or the file-opening constructor threw. A plain
            // form with an empty project is built instead.
            if (mainForm == null)
            {
                mainForm = new MainForm();
            }
            try
            {
                // Run blocks until the message loop ends. Any exception escaping it is shown in a
                // message box instead of ending the process with an unhandled exception.
                Application.Run(mainForm);
            }
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Initializations after loading MainForm.
            try
            {
                // CreateSubKey opens the key or creates it, so a first run finds no values and
                // falls back to the defaults.
                RegistryKey key =
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registrySubKey);
                object obj = key.GetValue("LastWindowState");
                if (obj != null)
                {
                    // The state was stored with ToString, so Enum.Parse reverses it. A value that
                    // does not parse throws and skips the rest of the registry restore.
                    FormWindowState windowState =
                        (FormWindowState) Enum.Parse(typeof(FormWindowState), (string)obj);
                    // Minimized isn't a good startup state.
                    if (windowState != FormWindowState.Minimized)
                    {
                        WindowState = windowState;
                    }
                }
                obj = key.GetValue("LastWindowSize", DEFAULT_WINDOW_SIZE);
                key.Close();
                // The saved size is applied only in the normal state, because a maximized window
                // ignores Size. For example, "640,480" is raised to 800 by 600.
                if (WindowState == FormWindowState.Normal)
                {
                    string[] split = ((string) obj).Split(new char[] {SEP_WINDOW_SIZE});
                    int width = Math.Max(MIN_WINDOW_WIDTH, int.Parse(split[0]));
                    int height = Math.Max(MIN_WINDOW_HEIGHT, int.Parse(split[1]));
                    Size = new Size(width, height);
                }
            }
            catch
            {
            }

            // Make ourselves known.
            SetVisibleCore(true);
            // The window is shown and painted before the slow steps below, so the user sees it
            // while the startup dialog and the project reset run.
            Invalidate(true);
            Update();
			// These warnings go to the error window before any simulation work, so they are the
			// first entries the user sees.
			foreach (FaderError error in DiagnosticSettings.GetDiagnosticOverrideWarnings())
            {
                AddError(error);
            }

		    // When a file was loaded from the command line, the startup dialog and New are skipped
		    // so the loaded simulation is kept.
		    if (initialFileLoaded == false)
		    {
                // This is a time consuming operation so indicate to the user with an
                // hour glass cursor.
                Cursor cursor = Cursor;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    ShowStartupDialog();
                    New();
                }
                catch (Exception)
                {
                    // Since this was the default startup we don't really care if it
                    // fails. We just don't want to be notified if it fails.
                }
                finally
                {
                    Cursor = cursor;
                }
		    }
            // Create an Instance of DynamicFadingExcelMgr
            DynamicFadingExcelManager.Initialize(this);
        }

        /// <summary>
        /// Shows startup dialog
        /// </summary>
        private void ShowStartupDialog()
        {
            // The option is stored from the dialog's check box, so once set the dialog is never
            // shown again at startup.
            if (Options.DontShowStartupDialog) return;

            StartupDialog dialog = new StartupDialog();
            DialogResult result = dialog.ShowDialog(this);
            if (result != DialogResult.OK) return;

            // The "don't show" choice is kept only when the dialog ends with OK. Closing it any
            // other way leaves the option unchanged.
            Options.DontShowStartupDialog = dialog.DontShow;
            if (dialog.SimulatedHWConfig)
            {
                SimulatedHwSystemInfo info = dialog.SelectedSimulatedHWConfig;
                SystemConfigurationManager.LoadSystemConfiguration(Project.SystemConfiguration, info.CreateNewSimulatedHardwareSystem());
            }
            else if (dialog.MostRecentHWConfig)
            {
                // Do nothing. Project is initialized to most recent HW
                // configuration by default
            }
            else if (dialog.NewHWConfig)
            {
                // PerformClick runs the same handler as the Tools menu, so the configuration
                // dialog opens just as if the user had chosen it.
                systemConfigurationMenuItem.PerformClick();
            }
        }

        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            // Mono's Application.Exit raises Closing on this form once more; .NET's does not.
            if (exiting) return;
            // Cancelling the save prompt cancels the close and skips everything below, so the
            // fader stays on and the project stays open.
            if (Project.NeedsSave)
            {
                DialogResult result = SaveChangesDialog();
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Save size and window state in registry.
            try
            {
                RegistryKey key =
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registrySubKey);
                // Window state and size are written before the fader is disabled and the project
                // closed. All four steps share one try block, so an exception in an earlier one
                // skips the later ones.
                key.SetValue("LastWindowState", WindowState.ToString());
                key.SetValue("LastWindowSize", string.Format("{0},{1}", Size.Width, Size.Height));
                key.Close();
                Project.DisableFader();
                Project.Close();
            }
            catch
            {
            }
            // The flag is set before Exit so the Closing event raised during shutdown returns
            // immediately.
            exiting = true;
            Application.Exit();
        }

        private void newMenuItem_Click(object sender, EventArgs e)
        {
            New();
        }

        private void openMenuItem_Click(object sender, EventArgs e)
        {
            Open();
        }

        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void saveAsMenuItem_Click(object sender, EventArgs e)
        {
            // Pre-filling the dialog with the current file name means Save As starts from the
            // existing location. The actual write happens in saveFileDialog_FileOk.
            saveFileDialog.FileName = Project.FileName;
            saveFileDialog.ShowDialog(this);
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            // The Exit menu runs the closing logic directly. If the user cancels the save prompt,
            // Cancel is set on this throwaway argument and the method returns before
            // Application.Exit, so the application keeps running.
            CancelEventArgs ce = new CancelEventArgs();
            MainForm_Closing(this, ce);
        }

        private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            // Cancelling FileOk keeps the open dialog up, so a file that fails to load can be
            // replaced by another choice.
            if (Open(openFileDialog.FileName) == false)
            {
                e.Cancel = true;
            }
        }

        private void saveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            // Only a Cancel result from SaveAs keeps the dialog open. A successful save returns
            // None and lets the dialog close.
            if (SaveAs(saveFileDialog.FileName) == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shared by the main toolbar, toolBar1 and toolBar2. The button reference tells which
        /// action to run.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Main tool bar.
            if (e.Button == newToolBarButton)
            {
                New();
            }
            else if (e.Button == openToolBarButton)
            {
                Open();
            }
            else if (e.Button == saveToolBarButton)
            {
                Save();
            }
            else if (e.Button == applyNeededToolBarButton)
            {
                // The same routine serves the Apply button and the Start command: it enables the
                // fader when it is off and re-applies settings when it is on.
                EnableFaderOrApplySettingsIfCurrentlyEnabled();
            }
            else if (e.Button == copyChannelToolBarButton)
            {
                DisplayCopyChannelSettingsMenu();
            }
            else if (e.Button == correlationToolBarButton)
            {
                DualChannelCorrelationDialog dialog = new DualChannelCorrelationDialog(
                    this.FadingSimulation.DualChannelCorrelation);
                dialog.ShowDialog(this);
            }
            else if (e.Button == advancedToolBarButton)
            {
                Keys keys = ModifierKeys;
                bool control = (keys & Keys.Control) != 0;
                bool shift = (keys & Keys.Shift) != 0;
                // Holding Ctrl and Shift while clicking Advanced opens the diagnostics form
                // instead of the advanced settings dialog.
                if (control && shift)
                {
                    DiagnosticsForm diagForm = new DiagnosticsForm(Project);
                    diagForm.ShowDialog(this);
                    return;
                }

                AdvancedSettingsDialog dialog = new AdvancedSettingsDialog();
                // Tell the advanced settings dialog about the simulation.
                Cursor cursor = Cursor;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    // Giving the dialog the project can be slow, so a wait cursor is shown. A
                    // failure is reported, but the dialog is still shown afterwards.
                    dialog.Project = Project;
                }
                catch (Exception ex)
                {
					MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Cursor = cursor;
                }

                // The simulation method is taken before the dialog so a change can be detected
                // afterwards. Only then are the channel tabs rebuilt, because the per-channel
                // editors depend on the method.
                SimulationMethod copyOfSimMethod = this.FadingSimulation.Method;
                dialog.ShowDialog(this);
                if (FadingSimulation.Method != copyOfSimMethod)
                {
                    if (FadingSimulation.Method == SimulationMethod.FilteredNoise)
                    {
                        string msg = "Switching to Filtered Noise Method." +
                                     "\r\n\r\n" +
                                     "The Vehicle Speed for each path will be automatically " +
                                     "set to the most recently set vehicle speed for that channel.";
                        MessageBox.Show(this, msg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    ResetChannelDetailsTabPages();
                }
            }
        }

        private void toolBar3_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // toolBar3 holds only the upload button; the check keeps other buttons from triggering
            // an upload.
            if (object.ReferenceEquals(e.Button, uploadSettingsToolBarButton))
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    // Upload to all channels
                    for (int i = 0; i < tabControl.TabPages.Count; i++)
                    {
                        UploadChannelSettings(i);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void toolBar3_ButtonDropDown(object sender,
            ToolBarButtonClickEventArgs e)
        {
            if (object.ReferenceEquals(e.Button, uploadSettingsToolBarButton))
            {
                // The menu is rebuilt on each drop-down so it matches the current number of tabs.
                // Each item's Index equals its channel index.
                ContextMenu menu = new ContextMenu();
                for (int i = 0; i < tabControl.TabCount; i++)
                {
                    MenuItem item = new MenuItem();
                    item.Text = string.Format("Channel {0}", i + 1);
                    item.Click += new EventHandler(uploadChannelSettingsMenuItem_Click);
                    menu.MenuItems.Add(item);
                }
                uploadSettingsToolBarButton.DropDownMenu = menu;
            }
        }

        private void uploadChannelSettingsMenuItem_Click(object sender,
            EventArgs e)
        {
            // The clicked item's position in the drop-down menu is the index of the tab to upload.
            UploadChannelSettings(((MenuItem)sender).Index);
        }

        private void UploadChannelSettings(int index)
        {
            // Out-of-range indices are ignored without a message, for example after tabs were
            // rebuilt while a menu was open.
            if (index < 0 || index >= tabControl.TabPages.Count)
            {
                return;
            }

            Cursor cursor = this.Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                ChannelDetailsTabPage tab = null;
                tab = (ChannelDetailsTabPage) tabControl.TabPages[index];
                tab.UploadChannelSettings();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = cursor;
                // Don't allow EnableFader button to be pressed
                // if there is nothing else to Apply
                applyNeededToolBarButton.Enabled =
                    Project.ApplyNeeded || Project.FaderEnabled;
            }
        }

        private void DisplayCopyChannelSettingsMenu()
        {
            if (this.FadingSimulation == null) return;

            ChannelDetailsTabPage activeTab =
                tabControl.SelectedTab as ChannelDetailsTabPage;
            if (activeTab == null)
            {
                activeChannelIndex = -1;
                return;
            }

            // activeChannelIndex keeps the source or destination for the click handlers, which run
            // after this method has returned.
            activeChannelIndex = activeTab.ChannelIndex;
            int channelNumber = activeTab.ChannelNumber;
            copyChannelFromMenuItem.Text = string.Format(
                "Copy Channel {0} Settings From", channelNumber);
            copyChannelToMenuItem.Text = string.Format(
                "Copy Channel {0} Settings To", channelNumber);
            copyChannelToAllMenuItem.Text = string.Format(
                "Copy Channel {0} Settings To All", channelNumber);
            copyChannelExcludingPowerFromMenuItem.Text = string.Format(
                "Copy Channel {0} Settings (Excluding Power) From",
                channelNumber);
            copyChannelExcludingPowerToMenuItem.Text = string.Format(
                "Copy Channel {0} Settings (Excluding Power) To",
                channelNumber);
            copyChannelExcludingPowerToAllMenuItem.Text = string.Format(
                "Copy Channel {0} Settings (Excluding Power) To All",
                channelNumber);

            copyChannelFromMenuItem.MenuItems.Clear();
            copyChannelToMenuItem.MenuItems.Clear();
            copyChannelExcludingPowerFromMenuItem.MenuItems.Clear();
            copyChannelExcludingPowerToMenuItem.MenuItems.Clear();
            // One item per channel in each submenu, so an item's Index equals its channel index.
            // For example, with three channels and tab 2 active, the From submenu shows Channel 1
            // and Channel 3; choosing Channel 3 (Index 2) copies channel index 2 into index 1.
            for (int i = 0; i < this.FadingSimulation.Channels.Count; i++)
            {
                string channelString =
                    string.Format("Channel {0}", i + 1);
                copyChannelFromMenuItem.MenuItems.Add(new MenuItem(
                    channelString,
                    new EventHandler(copyChannelFromMenuItem_Click)));
                copyChannelToMenuItem.MenuItems.Add(new MenuItem(
                    channelString,
                    new EventHandler(copyChannelToMenuItem_Click)));
                copyChannelExcludingPowerFromMenuItem.MenuItems.Add(new MenuItem(
                    channelString,
                    new EventHandler(
                        copyChannelExcludingPowerFromMenuItem_Click)));
                copyChannelExcludingPowerToMenuItem.MenuItems.Add(new MenuItem(
                    channelString,
                    new EventHandler(
                        copyChannelExcludingPowerToMenuItem_Click)));
            }
            // Do not display source or destination as an option.
            copyChannelFromMenuItem.MenuItems[activeChannelIndex].Visible = false;
            copyChannelToMenuItem.MenuItems[activeChannelIndex].Visible = false;
            copyChannelExcludingPowerFromMenuItem.MenuItems[
                activeChannelIndex].Visible = false;
            copyChannelExcludingPowerToMenuItem.MenuItems[
                activeChannelIndex].Visible = false;
            // Make sure correct menu items are visible.
            // The menu items have to be removed and added again
            // in order to get this to work.
            MenuItem[] menuItems = new MenuItem[copyChannelContextMenu.MenuItems.Count];
            copyChannelContextMenu.MenuItems.CopyTo(menuItems, 0);
            copyChannelContextMenu.MenuItems.Clear();
            copyChannelContextMenu.MenuItems.AddRange(menuItems);

            // Need to know the x,y location to display. We calculate this from the
            // copy channel toolbar button.
            int left = copyChannelToolBarButton.Rectangle.Left;
            int bottom = copyChannelToolBarButton.Rectangle.Bottom;

            // Display the context menu.
            copyChannelContextMenu.Show(toolBar1, new Point(left, bottom));
        }

        private void copyChannelFromMenuItem_Click(object sender, EventArgs e)
        {
            // For "From", the chosen channel is the source and the active channel the destination;
            // the "To" handlers swap the roles.
            CopyChannelSettings(
                ((MenuItem) sender).Index,
                activeChannelIndex);
        }

        private void copyChannelToMenuItem_Click(object sender, EventArgs e)
        {
            CopyChannelSettings(
                activeChannelIndex,
                ((MenuItem) sender).Index);
        }

        private void copyChannelToAllMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0;
                 i < this.FadingSimulation.Channels.Count;
                 i++)
            {
                // The active channel is the source, so it is skipped as a destination; each other
                // channel gets its own copy call.
                if (i == activeChannelIndex) continue;
                CopyChannelSettings(
                    activeChannelIndex,
                    i);
            }
        }

        private void copyChannelExcludingPowerFromMenuItem_Click(
            object sender, EventArgs e)
        {
            CopyChannelSettingsExcludingPower(
                ((MenuItem) sender).Index,
                activeChannelIndex);
        }

        private void copyChannelExcludingPowerToMenuItem_Click(object sender,
            EventArgs e)
        {
            CopyChannelSettingsExcludingPower(
                activeChannelIndex,
                ((MenuItem) sender).Index);
        }

        private void copyChannelExcludingPowerToAllMenuItem_Click(
            object sender, EventArgs e)
        {
            for (int i = 0;
                 i < this.FadingSimulation.Channels.Count;
                 i++)
            {
                if (i == activeChannelIndex) continue;
                CopyChannelSettingsExcludingPower(
                    activeChannelIndex,
                    i);
            }
        }

        private void CopyChannelSettings(int sourceIndex,
            int destinationIndex)
        {
            // Both indices must be valid for the channel list and the tab list, since the
            // destination tab is looked up by channel index.
            if (this.FadingSimulation == null ||
                sourceIndex < 0 ||
                sourceIndex >= this.FadingSimulation.Channels.Count ||
                sourceIndex >= tabControl.TabPages.Count ||
                destinationIndex < 0 ||
                destinationIndex >= this.FadingSimulation.Channels.Count ||
                destinationIndex >= tabControl.TabPages.Count)
            {
                string msg = "Error copying channel settings. Unexpected index.";
                MessageBox.Show(this, msg, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                ChannelDetailsTabPage tabPage =
                    (ChannelDetailsTabPage) tabControl.TabPages[destinationIndex];
                // The page is detached from its channel during the copy and then reattached, so
                // the editor reloads with the copied values.
                tabPage.Channel = null;

                this.FadingSimulation.CopyChannel(
                    sourceIndex, destinationIndex);

                tabPage.Channel =
                    this.FadingSimulation.Channels[destinationIndex];
            }
            catch (Exception ex)
            {
                string msg = "Error copying channel settings:\r\n\r\n" +
                             ex.Message;
                MessageBox.Show(this, msg, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CopyChannelSettingsExcludingPower(int sourceIndex,
            int destinationIndex)
        {
            // Same index checks as CopyChannelSettings, so a bad index is reported instead of
            // throwing.
            if (this.FadingSimulation == null ||
                sourceIndex < 0 ||
                sourceIndex >= this.FadingSimulation.Channels.Count ||
                sourceIndex >= tabControl.TabPages.Count ||
                destinationIndex < 0 ||
                destinationIndex >= this.FadingSimulation.Channels.Count ||
                destinationIndex >= tabControl.TabPages.Count)
            {
                string msg = "Error copying channel settings. Unexpected index.";
                MessageBox.Show(this, msg, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                ChannelDetailsTabPage tabPage =
                    (ChannelDetailsTabPage) tabControl.TabPages[destinationIndex];
                // The same detach-copy-reattach order as the full copy. Only the project's copy
                // routine differs, and it leaves power out.
                tabPage.Channel = null;

                this.FadingSimulation.CopyChannelExcludingPower(
                    sourceIndex, destinationIndex);

                tabPage.Channel =
                    this.FadingSimulation.Channels[destinationIndex];
            }
            catch (Exception ex)
            {
                string msg = "Error copying channel settings:\r\n\r\n" +
                             ex.Message;
                MessageBox.Show(this, msg, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // settingsAppliedDateTime is reset on every enable or apply, so the clock counts from
            // the most recent apply. The timer ticks every second while the fader is on.
            ElapsedTime = DateTime.Now - settingsAppliedDateTime;
        }

        private void faderHelpMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, HelpFile.Url);
        }

        private void faderApiHelpMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = "Agilent.BasebandStudio.Fading.chm";
            // Hopefully this is in the default install directory. The user
            // could have installed the software in a different directory or possibly
            // on a different machine in which case this will fail.
            fileName = System.IO.Path.Combine(Application.StartupPath, fileName);
            Help.ShowHelp(this, fileName);
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            aboutForm.ShowDialog(this);
        }

        private void faderOnRadioButton_Click(object sender, EventArgs e)
        {
            // The radio buttons have AutoCheck off, so a click only calls the project; the checked
            // state changes later through Project_FaderEnabledChanged.
            if (!Project.FaderEnabled)
            {
                EnableFaderOrApplySettingsIfCurrentlyEnabled();
            }
        }

        private void faderOffRadioButton_Click(object sender, EventArgs e)
        {
            if (Project.FaderEnabled)
            {
                DisableFader();
            }
        }

        private void licenseInfoMenuItem_Click(object sender, EventArgs e)
        {
            N5115BOptions.ShowLicenseBrowser(this);
        }

        private void systemConfigurationMenuItem_Click(object sender,
            EventArgs e)
        {
            DialogResult result = DialogResult.OK;

            // The configuration dialog opens only after the fader is off. Cancelling the question
            // leaves everything unchanged.
            if (Project.FaderEnabled)
            {
                string question = "The system configuration cannot be modified " +
                                  "while the fader is enabled.\r\n\r\n" +
                                  "OK to disable the fader?";
                result = MessageBox.Show(
                    this, question, "Disable Fader?",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                DisableFader();
            }

            SystemConfigurationDialog dlg = 
                new SystemConfigurationDialog(Project);
            result = dlg.ShowDialog(this);
            if (result == DialogResult.OK)
            {

                // set TwoChanneCapability (Bool) property on each channel
                foreach(Channel channel in Project.Simulation.Channels)
                {
                    ChannelResource chResource = Project.GetResource(channel);
                    // The exact runtime type is compared with Type.Equals, so only that class
                    // itself sets the flag, not a subclass.
                    Type type = chResource.HwSystem.GetType();
                    channel.FaderBandwidthTable.DualN5101AModeEnabled = (type.Equals(typeof(Agilent.BasebandStudio.Fading.HwSystem.DualN5101A_SigGen_HwSystem)));
                }
                // The tabs are rebuilt after a confirmed change so each channel editor reflects
                // the new hardware set-up.
                ResetChannelDetailsTabPages();
            }
        }

        private void optionsMenuItem_Click(object sender, EventArgs e)
        {
            OptionsDialog dialog = new OptionsDialog();
            dialog.ShowDialog(this);
        }

        private void startMenuItem_Click(object sender, EventArgs e)
        {
            EnableFaderOrApplySettingsIfCurrentlyEnabled();
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The status text names the selected tab's channel, so it is rebuilt whenever the
            // selection changes.
            UpdateFaderStateStatusBarPanel();
        }


        private void EnableFaderOrApplySettingsIfCurrentlyEnabled()
        {
            EndPendingEditProcedures();

            // If the duplex between the UA1 and the hardware is at a higher resolution than
            // the database resolution, we may see round off errors on upload.  If this occurs
            // on a Fading channel, just repopulate the grid.
            Hashtable rates = new Hashtable();
            // Each channel's data rate is recorded before applying, so the finally block can see
            // which rates the hardware changed.
            foreach (Channel channel in this.FadingSimulation.Channels)
            {
                rates[channel] = channel.DataRate;
            }


            try
            {
                Cursor = Cursors.WaitCursor;
                errorWindow.Clear();
                // Apply settings if we are already enabled.
                // Otherwise, enable fader.
                if (Project.FaderEnabled == false)
                {
                    // Enabling raises FaderEnabledChanged, which starts the timer and updates the
                    // radio buttons; Apply only resends settings.
                    Project.EnableFader();
                }
                else
                {
                    Project.Apply();
                }
                applyNeededToolBarButton.Enabled = Project.ApplyNeeded;
            }
            catch (FaderException ex)
            {
                string boxText = "An error occurred while applying " +
                                 "settings to the hardware.\r\n\r\n";
                Channel channel = ex.Channel;
                Path path = ex.Path;
                if (channel != null)
                {
                    // Indices become 1-based numbers for the user. For example, a failure on the
                    // second path of the first channel is reported as "Channel 1, Path 2".
                    int channelIndex =
                        this.FadingSimulation.Channels.IndexOf(channel);
                    int channelNumber = channelIndex + 1;
                    boxText += string.Format("Channel {0}", channelNumber);
                    if (path != null)
                    {
                        int pathIndex = channel.Paths.IndexOf(path);
                        int pathNumber = pathIndex + 1;
                        boxText += string.Format(", Path {0}", pathNumber);
                    }
                    boxText += "\r\n";
                }
                boxText += ex.Message;
                MessageBox.Show(this, boxText, "Fader Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                string boxText = "An error occurred while applying " +
                                 "settings to the hardware.\r\n\r\n";
                boxText += ex.ToString();
                MessageBox.Show(this, boxText, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                RecordChannelStatuses();
                UpdateFaderStateStatusBarPanel();
                // The clock restarts even when applying failed, and the tick is called once
                // directly so the panel shows 00:00:00 without waiting a second.
                settingsAppliedDateTime = DateTime.Now;
                timer_Tick(this, EventArgs.Empty);
                Cursor = Cursors.Arrow;

                // If the duplex between the UA1 and the hardware is at a higher resolution than
                // the database resolution, we may see round off errors on upload.  If this occurs
                // on a Fading channel, just repopulate the grid.
                foreach (ChannelDetailsTabPage tab in tabControl.TabPages)
                {
                    // The check passes only when a rate was recorded as a double; channels added
                    // during the apply have no entry and are skipped. When the rate changed,
                    // reassigning the same channel makes the page reload.
                    if (rates[tab.Channel] is double)
                    {
                        double sent = (double)rates[tab.Channel];
                        if (sent != tab.Channel.DataRate)
                        {
                            tab.Channel = tab.Channel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The File menu item list is really only correct, it seems, when the window
        /// is first launched.  Every time the popup is brought up, we store the list
        /// of child menuitems so that we can reset on the next click.  We then clear
        /// the current list and start building back up from the original list.
        /// </summary>
        private MenuItem[] originalFileMenuItems = null; 

        private void fileMenuItem_Popup(object sender, EventArgs e)
        {
            // Initialize the list of menu items, if necessary
            if (originalFileMenuItems == null)
            {
                // The designer's items are captured on the first popup, before any recent-file
                // items are inserted, and restored on every later popup.
                originalFileMenuItems = new MenuItem[this.fileMenuItem.MenuItems.Count];
                for (int i = 0; i < originalFileMenuItems.Length; i++)
                {
                    originalFileMenuItems[i] = this.fileMenuItem.MenuItems[i];
                }            
            }

            // Clear and rebuild the menu item list
            this.fileMenuItem.MenuItems.Clear();
            // Clone all the base FileMenu items back in
            this.fileMenuItem.MenuItems.AddRange(originalFileMenuItems);

            // Load the list of recent files from disk
            int displayCount = 0;
            StringCollection recentFiles = null;
            try 
            {
                // A failure reading the options or the recent list leaves the count at zero or the
                // list null, and the menu then shows no recent files.
                displayCount = Options.RecentFilesDisplayCount;
                recentFiles = RecentFiles.GetFileNames();
            }
            catch
            {
            }
            if (displayCount == 0 || recentFiles == null)
            {
                // Nothing to add to the menu
                return;
            }

            // Make sure we don't have any empty or null strings in the file list
            // as it mucks with the list growing and truncation.
            StringCollection saveRecent = new StringCollection();
            foreach (string fileName in recentFiles)
            {
                if (fileName != null && fileName.Length > 0)
                {
                    saveRecent.Add(fileName);
                }
            }
            recentFiles = saveRecent;

            // Remove items that exceed our display count from the file list
            while (recentFiles.Count > displayCount)
            {
                recentFiles.RemoveAt(recentFiles.Count - 1);
            }
            if (recentFiles.Count == 0)
            {
                // No items to display
                return;
            }

            // Add a menu item to separate the Recent Files list
            MenuItem sep = new MenuItem("-");
            // The separator is inserted at Exit's position, so it sits just above Exit.
            fileMenuItem.MenuItems.Add(exitMenuItem.Index, sep);

            // Add the Recent Files list to the end of the FileMenu
            for (int i = 0; i < recentFiles.Count; i++)
            {
                int num = i + 1;
                string filename = recentFiles[i];

                RecentFilesMenuItem item = 
                    new RecentFilesMenuItem(num, filename);
                item.Click += new EventHandler(recentFilesMenuItem_Click);

                // Each item is inserted at the separator's current index, which pushes the
                // separator down. With Exit at position 6 and two files, the order ends file 1,
                // file 2, separator, Exit.
                fileMenuItem.MenuItems.Add(sep.Index, item);
            }
        }

        /// <summary>
        /// The menu item callback handler when one of the RecentFilesMenuItems is chosen.
        /// </summary>
        /// <param name="sender">The RecentFilesMenuItem that was chosen.</param>
        /// <param name="e">The event args.</param>
        private void recentFilesMenuItem_Click(object sender, EventArgs e)
        {
            RecentFilesMenuItem item = sender as RecentFilesMenuItem;
            if (item != null)
            {
                EndPendingEditProcedures();
                if (Project.NeedsSave)
                {
                    DialogResult result = SaveChangesDialog();
                    if (result == DialogResult.Cancel) return;
                }

                // The same save prompt as the Open command runs first. A file that fails to load
                // is reported by Open and leaves the current project as it was.
                this.Open(item.FileName);
            }
        }


        /// <summary>
        /// Tab page wrapping one ChannelDetails editor that fills it. Its title and sort order come
        /// from the position of its channel in the simulation.
        /// </summary>
        internal class ChannelDetailsTabPage : TabPage, IComparable
        {
            private readonly ChannelDetails channelDetails = new ChannelDetails();

            public Channel Channel
            {
                get { return channelDetails.Channel; }
                set
                {
                    // The title is recomputed from the channel's position, so it shows "Channel
                    // -1" while the page has no channel, as during a copy.
                    channelDetails.Channel = value;
                    this.Text =
                        string.Format("Channel {0}", ChannelNumber);
                }
            }

            public int ChannelIndex
            {
                get
                {
                    int index = -1;
                    // The index is -1 when the page has no channel or the channel is not in a
                    // simulation; IndexOf also returns -1 if the channel was removed.
                    if (this.Channel != null &&
                        this.Channel.FadingSimulation != null)
                    {
                        index = this.Channel.FadingSimulation.Channels.IndexOf(
                            this.Channel);
                    }
                    return index;
                }
            }

            public int ChannelNumber
            {
                get
                {
                    int index = ChannelIndex;
                    if (index >= 0) return index + 1;
                    return -1;
                }
            }


            public ChannelDetailsTabPage(FadingSimulationProject project)
            {
                channelDetails.Project = project;
                channelDetails.Dock = DockStyle.Fill;
                Controls.Add(channelDetails);
            }

            public int CompareTo(object obj)
            {
                // Subtracting channel numbers orders pages ascending. A page without a channel has
                // number -1 and sorts first.
                return ChannelNumber - ((ChannelDetailsTabPage) obj).ChannelNumber;
            }

            internal void RefreshOtherChannelDetailsTabPages()
            {
                // Every ChannelDetails on every page of the parent tab control, this one included,
                // gets its own channel reassigned so it reloads.
                if (this.Parent is TabControl)
                {
                    foreach (TabPage tab in ((TabControl) this.Parent).TabPages)
                    {
                        foreach (Control control in tab.Controls)
                        {
                            if (control is ChannelDetails)
                            {
                                ChannelDetails details = (ChannelDetails) control;
                                details.Channel = details.Channel;
                            }
                        }
                    }
                }
            }

            internal void UploadChannelSettings()
            {
                channelDetails.UploadChannelSettings();
            }
        }
    }
}
