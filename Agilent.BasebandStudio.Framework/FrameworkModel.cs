using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Licensing2;

namespace Agilent.BasebandStudio.Framework
{
	#region FrameworkModel

	/// <summary>
	/// Generic implementation of an application model that supports Framework.
	/// </summary>
	public abstract class FrameworkModel
	{
		/// <summary>
		/// Project name after New, and a name SaveAsSettingsFile redirects to the desktop.
		/// </summary>
		public const string UNTITLED = "Untitled";

		#region Private data
		// Store each component's available capabilities.  When QuickSetup or settings file are opened,
		// the function & proposed Hw System are tested against these to see if an operation is valid.
		private Hashtable			m_componentByCapability = new Hashtable();
		private ArrayList			m_demoQuickSetups = new ArrayList();

		// This app's current Project name.  Also corresponds to last Quick Setup file opened or saved,
		// or last Settings file opened or saved
		private string					m_projectName = "";

		// Components and their settings.  The current component is the one whose SetHardwareSystem
		// is called.  This app operates only explicitly on the one whose test signals are downloaded into.
		private ISupportFramework	m_currentComponent = null;
		private string					m_currentFunction = "";

		// Primarily to indicate a QuickSetup is on screen that needs to be saved
		private bool					m_isModelDirty = false;

		// True if a Quick Setups is on screen
		private bool					m_isQuickSetup = false;

		// Hold last used serializer to avoid file IO at every action
		private ApplicationUserDataSerializer	m_saveUserDataSerializer = null;

		#region lic2
		// Hardware Options as last known when attached to it
		private string						m_availableOptions = "";
		#endregion

		// File path of current settings file being used
		private string					m_settingsFileName = "";

		// Last directory used by the user
		private string					m_lastDirectory;

		#endregion

		public abstract string ApplicationName
		{ get; }

		public abstract string ApplicationWebSurveyLink
		{ get; }

		/// <summary>
		/// Creates all framework components supported by this model.
		/// </summary>
		protected abstract ISupportFramework[] CreateComponents();

		#region Constructors

		/// <summary>
		/// Model object constructor.
		/// </summary>
		public FrameworkModel()
		{
		}
		#endregion

		public virtual string ApplicationDirectory
		{ 
			get
			{
				// Get calling assembly - which should always be the application's main dll that inherents
				// FrameworkModel.
				string directory = "";
				// GetCallingAssembly returns the assembly of the code that invoked this getter.
				// Calls made from inside this class, such as QuickSetupPath and UserDataFilename,
				// therefore resolve to the assembly that contains FrameworkModel, not to a derived
				// class's assembly.
				Assembly callingAssembly = Assembly.GetCallingAssembly();
				if( callingAssembly.GlobalAssemblyCache )
				{
					// A GAC location is not an application folder, so the getter throws instead of
					// returning one. A model loaded from the GAC must override this property.
					throw new ApplicationException( AssemblyName.GetAssemblyName(callingAssembly.Location).Name + 
						".dll is located in the Global Assembly Cache and a default application directory has not been defined." );
				}
				
				directory = Path.GetDirectoryName(callingAssembly.Location);
				return directory;
			}
		}

		public virtual string AppsCommonName
		{ 
			get
			{
				return ApplicationName;
			}
		}

		public virtual string AppsCommonDirectory
		{ 
			get
			{
				return ApplicationDirectory;
			}
		}

		/// <summary>
		/// This function should be overloaded to return the ApplicationName string with a special char or symbol
		/// </summary>
		public virtual  string ApplicationNameWithSpecialSymbol
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// This function should be overloaded to create the first application name for splash screens with special symbol
		/// </summary>
		public virtual  void CreateSplashAppName()
		{
		}

		/// <summary>
		/// This function should be overloaded to return the ApplicationCopyrightYear string
		/// </summary>
		public virtual  string ApplicationCopyrightYear
		{
			get
			{
				return "2004";
			}
		}

		/// <summary>
		/// This function should be overloaded to return the ApplicationVersion string
		/// </summary>
		public virtual  string ApplicationVersion
		{
			get
			{
				return "1.0.0.0";
			}
		}

		/// <summary>
		/// This function should be overloaded to return the ApplicationReleaseDate string
		/// </summary>
		public virtual  string ApplicationReleaseDate
		{
			get
			{
				return "August 2004";
			}
		}

		protected virtual string SerializationVersion
		{
			get
			{
				return "1.0";
			}
		}

		protected virtual string UserDataSerializationVersion
		{
			get
			{
				return "1.0";
			}
		}
        

		/// <summary>
		/// This function should be overloaded to return the ModelNumber string
		/// </summary>
		public abstract string ModelNumber
		{ 
			get;
		}
		/// <summary>
		/// This method should be overloaded to return the supported StandardList
		/// </summary>
		public virtual System.Collections.ArrayList GetStandardList()
		{
			return null;
		}
		/// <summary>
		/// This method will return the current project name
		/// </summary>
		public virtual string ProjectName
		{
			get { return m_projectName; }
		}
		/// <summary>
		/// This function should overloaded to manually specify application titles shown in splash screens
		/// </summary>
		public virtual string[] SplashApplicationName
		{
			get
			{
				return null;
			}
		}

		public void Initialize()
		{
			// The Quick Setups folder must exist before any Quick Setup is saved or listed.
			if( ! Directory.Exists( QuickSetupPath ) )
			{
				Directory.CreateDirectory( QuickSetupPath );
			}

			// SetComponents fills the demo list that GetStartupSystemName and OpenDemoQuickSetup
			// read, so it must run first.
			SetComponents( CreateComponents() );

			OpenDemoQuickSetup( GetStartupSystemName() );

		}

		/// <summary>
		/// Overload this method to return with the hardware's default startup function
		/// </summary>
		protected virtual string GetStartupSystemName()
		{
			// First demo in component order, then in each component's GetDemoCapabilities order;
			// "" when there are none.
			return m_demoQuickSetups.Count > 0 ? ((DemoCapability)m_demoQuickSetups[ 0 ]).Name : "";
		}

		/// <summary>
		/// Overload this property to return false if startup QS should not apply HwSystem
		/// </summary>
		protected virtual bool ApplyHwSystemOnOpenQuickSetups
		{
			get { return true; }
		}

		
		#region Property API
		/// <summary>
		/// This method determines whether a quick setup or settings file needs to be saved before
		/// exiting or opening another quick setup or settings file.  Based on all components's IsDirty---whether the
		/// component's attributes have changed since the last save.  IsDirty should be set to
		/// true by the component anytime one of its properties changes value, and IsDirty should
		/// be set to false after the user saves the quick setup.  Model is dirty as well.  If
		/// several components in the model, IsDirty must logically OR all the components' IsDirty
		/// values to determine if any has changed and need to be saved.
		/// </summary>
		public virtual bool IsDirty		// Called by File|Exit, File|Show, Welcome's CreateNewQuickSetup
		{
			get
			{
				// Any component in this model is dirty?  This method does the logical ==>
				// if an added component could be dirty and isn't included, must call base
				// to include it.
				return IsQuickSetupDirty || IsSettingsDirty;
			}
		}

		/// <summary>
		/// Returns true if the current component's settings have changed
		/// </summary>
		public virtual bool IsSettingsDirty
		{
			get { 
				// Settings dirtiness comes only from the component. IsQuickSetupDirty also
				// includes the model flag, so IsDirty always equals IsQuickSetupDirty.
				if( null != m_currentComponent )
					return GetCurrentComponent().IsDirty; 
				else
					return false;
			}
		}

		/// <summary>
		/// Returns true if the on-screen Quick Setup has changed
		/// </summary>
		public virtual bool IsQuickSetupDirty
		{
			get { 
				if( null != m_currentComponent )
					return GetCurrentComponent().IsDirty || m_isModelDirty; 
				else
					return false;
			}
		}


		/// <summary>
		/// Called by framework when Projet is New'd, opened or opened and saved as, to set name that is shown in caption.
		/// </summary> 
		public void ChangeProjectName( string name )	
		{
			// Case-insensitive, so a rename that only changes case keeps the old name and raises
			// no event.
			if( string.Compare( m_projectName, name, true ) == 0 )
			{
				// No change, name is same, don't notify anyone
				return;
			}

			m_projectName = name;

			if( null != ProjectNameChanged )
				ProjectNameChanged( this, EventArgs.Empty );
		}

		#endregion

		#region File IO API

		/// <summary>
		/// null until set or loaded by OpenUserData.
		/// </summary>
		public string LastDirectory		{ get{ return m_lastDirectory; } set{ m_lastDirectory = value; } }

		public virtual void New()
		{
			// Without a current component nothing is reset and the flags keep their values.
			if( m_currentComponent != null )
			{
				// Reset model's components to their default values
				m_currentComponent.Reset();

				// Show the right name in caption bar
				ChangeProjectName( UNTITLED );

				m_isModelDirty = false;
				m_isQuickSetup = false;

				// Cleared so the next options comparison starts from an empty string.
				m_availableOptions = "";
			}
		}

		/// <summary>
		/// Read in setting from filename.SettingsFile as a serialization stream in .XML format. 
		/// This is the recommended solution to saving and restoring open programs and all
		/// their setting values, without writing data to all the control. The inflexible file IO code
		/// in VB6 is no longer used.
		/// Usually called by OpenProject.
		/// </summary>
		/// <param name="name">Filename of open to a .SettingsFile to read</param>
		public virtual void OpenSettingsFile( string name )
		{
			// A current component must be set. The name passed in becomes the project name as
			// given, path included.
			FrameworkSerializer frameworkSerializer = Open( name );

			GetCurrentComponent().Import( frameworkSerializer.ComponentReader );

			ChangeProjectName( name );
			m_isModelDirty = false;
			m_isQuickSetup = false;
		}

		public virtual void SaveAsSettingsFile( string name )
		{
			string fileName = name;

			// Need to rename an "Untitled" setting file
			if(name == UNTITLED)
			{	
				char seperator = Path.DirectorySeparatorChar;
				string seperatorStr = seperator.ToString();
				fileName = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) 
					+ seperatorStr + UNTITLED;
			}
                
			Save( fileName );
			
			m_isModelDirty = false;

			ChangeProjectName( name );
			m_isQuickSetup = false;

			// Store this setting-file name in case need to save it
			m_settingsFileName = fileName;
		}

		public virtual string SaveSettingsForExport()
		{
			// Saves only when the component reports changes. Otherwise returns the last settings
			// file path, or "" if none was saved.
			if( IsSettingsDirty )
			{
				SaveAsSettingsFile( ProjectName );
			}
			return m_settingsFileName;
		}

		public virtual void OpenQuickSetup( string name )
		{
			string fullName = GetQuickSetupFullName( name );
			// The file is read completely before any model state changes, so a failed read leaves
			// the current setup as it was.
			FrameworkSerializer frameworkSerializer = Open( fullName );

			if( ApplyHwSystemOnOpenQuickSetups )
			{
				// transfers current system's instruments to newly opened QS
				// Note that the QS could have different #instruments and visaresource addresses than current QS
				frameworkSerializer.HardwareSystem.TestIOConnections();
									
				// Opening a quick setup might mean to use a different Hw System, change the model's notion of system and instruments
				SetCurrentHwSystem( frameworkSerializer.Function, frameworkSerializer.HardwareSystem );
			}
			// Setup the Model's components with the QuickSetup's values
			GetCurrentComponent().Import( frameworkSerializer.ComponentReader );

			ChangeProjectName( GetQuickSetupShortName( name ) );
			m_isModelDirty = false;
			m_isQuickSetup = true;
		}

		public virtual void OpenDemoQuickSetup( string name )
		{
			// Get this DemoQuickSetup which contains the proper function and Hw System
			foreach( DemoCapability demoQuickSetup in m_demoQuickSetups )
			{
				if( name == demoQuickSetup.Name )
				{
					Type type = demoQuickSetup.Capability.SystemType;
					// CreateInstance by full name uses the public parameterless constructor and
					// returns null if the type is not found in that assembly.
					Base_HwSystem demoHwSystem = (Base_HwSystem)type.Assembly.CreateInstance( type.FullName );
					// Opening a quick setup might mean to use a different Hw System, change the model's notion of system and instruments
					SetCurrentHwSystem( demoQuickSetup.Capability.Function, demoHwSystem );

					// Setup the Model's components with the QuickSetup's values
					GetCurrentComponent().Reset();

					ChangeProjectName( name );
					break;
				}
			}
			// Set even when no demo matched, for example the "" name GetStartupSystemName returns
			// when no demos exist. The current component then stays as it was.
			m_isModelDirty = false;
			m_isQuickSetup = true;
		}

		public virtual void ReadQuickSetup( string name, out string function, out Base_HwSystem hwSystem )
		{
			function = "";
			hwSystem = null;
			try
			{
				string fullName = GetQuickSetupFullName( name );
				FrameworkSerializer frameworkSerializer = Open( fullName );
				// Any failure, including a missing file, is swallowed, and callers then get "" and
				// null. The model's state is never changed here.
				function = frameworkSerializer.Function;
				hwSystem = frameworkSerializer.HardwareSystem;
			}
			catch
			{}
		}

		public virtual void SaveAsQuickSetup( string name )
		{
			string fullName = GetQuickSetupFullName( name );
			Save( fullName );

			ChangeProjectName( Path.GetFileNameWithoutExtension( name ) );
			// Listeners run before the dirty flags are cleared below.
			OnQuickSetupChanged( QuickSetupChangeType.Save );

			m_isModelDirty = false;
			m_isQuickSetup = true;
		}

		public virtual bool QuickSetupExists( string name )
		{
			string fullName = GetQuickSetupFullName( name );
			return File.Exists( fullName );
		}

		/// <summary>
		/// Called by MenuBar(and ToolBar) when a quick setup file needs to be deleted (when some other quick setup's
		/// name is changed, so that the old quick setup with the previous name disappears)
		/// </summary>
		public virtual void RenameQuickSetup( string currentName, string newName )
		{
			string fullCurrentName = GetQuickSetupFullName( currentName );
			string fullNewName = GetQuickSetupFullName( newName );
			// File.Move throws if the new name already exists or the old one is missing, and then
			// no event is raised. The project name is not updated even when the renamed setup is
			// the open one.
			File.Move( fullCurrentName, fullNewName );
			OnQuickSetupChanged( QuickSetupChangeType.Rename );
		}

		public virtual void DeleteQuickSetup( string name )
		{
			// File.Delete does not throw for a missing file, so the event is raised either way.
			File.Delete( GetQuickSetupFullName( name ) );
			OnQuickSetupChanged( QuickSetupChangeType.Delete );
		}

		/// <summary>
		/// Called by MenuBar(and ToolBar) when populating the Open QuickSetup menu to get the list of saved QS names
		/// </summary>
		public virtual string[] GetQuickSetups()
		{
			// Only files directly in the Quick Setups folder are listed.
			string[] fullNames = Directory.GetFiles( QuickSetupPath, "*." + QuickSetupExtension );
			SortedList shortNames = new SortedList();
			ArrayList shortNamesList = new ArrayList();

			int i;
			for( i = 0; i < fullNames.Length; i++ )
			{
				// SortedList returns the names in sorted order. File names in one folder are
				// distinct, so Add meets no duplicate keys.
				shortNames.Add( Path.GetFileNameWithoutExtension( fullNames[ i ] ), null );
			}

			foreach( string shortName in shortNames.Keys )
			{
				shortNamesList.Add( shortName );
			}

			return shortNamesList.ToArray( typeof( string ) ) as string[];
		}

		/// <summary>
		/// Returns the names of the Demo QuickSetups
		/// </summary>
		public virtual DemoCapability[] GetDemoQuickSetups()
		{
			DemoCapability[] retVal = m_demoQuickSetups.ToArray( typeof( DemoCapability ) )
				as DemoCapability[];
			ReadDemoCapabilityHiddenFile( retVal );
			return retVal;
		}

		internal virtual string HiddenDemoCapFileName
		{
			get { return "Hidden.DemoCap"; }
		}

		internal virtual void ReadDemoCapabilityHiddenFile( DemoCapability[] demoCapability )
		{
			FileStream fs = null;
			try
			{
				string fileName = Path.Combine( QuickSetupPath, HiddenDemoCapFileName );
				if( File.Exists( fileName ) )
				{
					fs = File.OpenRead( fileName );
					foreach( DemoCapability dc in demoCapability )
					{
						// One byte per demo, matched by position in component order. A byte of 1
						// hides the demo; any other value, including -1 once the file runs short,
						// shows it. DemoCapability must be a reference type for this assignment to
						// compile, so the flags land on the same objects held in
						// m_demoQuickSetups.
						dc.Hidden = ( fs.ReadByte() == 1 ) ? true : false;
					}
				}
			}
			catch{}
			finally
			{
				if( fs != null ) fs.Close();
			}
		}

		internal virtual void WriteDemoCapabilityHiddenFile( DemoCapability[] demoCapability )
		{
			FileStream fs = null;
			try
			{
				string fileName = Path.Combine( QuickSetupPath, HiddenDemoCapFileName );
				// Writes only when the file already exists. FileMode.Create then truncates it, so
				// the byte count matches the array.
				if( File.Exists( fileName ) )
				{
					fs = File.Open( fileName, FileMode.Create, FileAccess.Write );
					foreach( DemoCapability dc in demoCapability )
					{
						fs.WriteByte( (byte)( dc.Hidden ? 1 : 0 ) );
					}
				}
			}
			catch{}
			finally
			{
				if( fs != null ) fs.Close();
			}
		}
		#endregion

		#region Hardware System API
		/// <summary>
		/// Returns the framework's current function
		/// </summary>
		public virtual string GetCurrentFunction()
		{
			return m_currentFunction;
		}

		/// <summary>
		/// Returns the framework's current Hw system instance
		/// </summary>
		public virtual Base_HwSystem GetCurrentHwSystem()
		{
			Base_HwSystem retVal = null;
			if( m_currentComponent != null )
			{
				retVal = m_currentComponent.GetHardwareSystem();
			}
			return retVal;
		}

		#region Lic2
		/// <summary>
		/// Return instrument options (HwOptions) using lic2 API
		/// </summary>
		/// <param name="system">HwSystem that represents the instrument</param>
		/// <returns>Options payload string compared against "Options:" control</returns>
		private string GetLicensedOptions_lic2( Base_HwSystem system )
		{
			string visaResourceName;

			// Returns "" for simulated systems, failed I/O, no LicenseProvider2 support, or any
			// system type other than Source_Arb_SA_HwSystem. The simulation check comes first so
			// no I/O is attempted on simulated hardware.
			if( system.IsSimulation ) 
				return "";

			if( !system.TestIOConnections() 
				|| !system.SupportsLicenseProvider2_lic2() )
			{
				return "";
			}

			if( system is Source_Arb_SA_HwSystem )
				visaResourceName = ( system as Source_Arb_SA_HwSystem ).SourceVisaResourceName;
			else
				return "";

			ILicenseProvider2 lp2 = LicenseProvider2.CreateInstance();
			string hwOptions = lp2.GetInstrumentOptionList( visaResourceName );
			return hwOptions;
		}

		/// <summary>
		/// Compare options string of current Hw System and propose to save settings if they differ.
		/// </summary>
		/// <param name="selectedHwSystem">Proposed Hw system who's options compared against current instrument</param>
		private void CompareOptionsSaveSettings_lic2( Base_HwSystem selectedHwSystem )
		{
			Base_HwSystem currHwSystem = GetCurrentHwSystem();

			// No prompt when leaving a simulated system or when none is set.
			if( currHwSystem == null || currHwSystem.IsSimulation )
				return;

			string hwOptions = GetLicensedOptions_lic2( selectedHwSystem );
			// Options of the proposed system are compared with those stored for the current one.
			// Answering Yes opens a modal save dialog before the switch continues.
			if( m_availableOptions.CompareTo( hwOptions ) != 0 )
			{
				if( DialogResult.Yes == MessageBox.Show(
						"Hardware options differ from currently selected hardware.\nWould you like to save the current settings in a Quick Setup\nbefore switching?",
					"Hardware options will change",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question ) )
				{
					SaveQuickSetupDialog dlg = new SaveQuickSetupDialog();
					dlg.Model = this;
					dlg.ShowDialog();
				}
			}
		}
		#endregion

		/// <summary>
		/// Sets the framework's current function
		/// </summary>
		public virtual void SetCurrentHwSystem( string function, Base_HwSystem system )
		{
			// system must be non-null because GetType is called on it. When no component claims
			// this function and system-type pair, nothing changes apart from the status report,
			// and HwSystemChanged is not raised.
			ISupportFramework component = GetComponent( new Capability( function, system.GetType() ) );
			ApplicationStatusSink.Report("Retrieving hardware information...");
			if( component != null )
			{
				// OPN was coded to only pop this dlg during transition from lic1 to lic2, but keep
				// for LicenseProvider2 API's
				try
				{
					// The options prompt runs before the component is swapped, so a Quick Setup
					// saved from it captures the outgoing settings. It is skipped without an owner
					// window, and any failure in it is swallowed so the switch still proceeds.
					if( GUIContext.Owner != null )
						CompareOptionsSaveSettings_lic2( system );
				}
				catch( Exception )
				{
				}

				// Handlers are detached before attaching to the new component, so reselecting the
				// same component keeps exactly one subscription per event.
				if( m_currentComponent != null )
				{
					// Needed in case the LicenseProvider finds that the new system has 
					// been removed and that we should revert to a simulated one.
					m_currentComponent.StartCompleted -= new EventHandler( OnStartCompleted );
					m_currentComponent.RevertToSimulatedHw -= new EventHandler( OnRevertToSimulatedHw );
					m_currentComponent.NeedToRefreshControls -= new EventHandler( OnNeedToRefreshControls );
				}
				m_currentComponent = component;
				m_currentComponent.StartCompleted += new EventHandler( OnStartCompleted );
				m_currentComponent.RevertToSimulatedHw += new EventHandler( OnRevertToSimulatedHw );
				m_currentComponent.NeedToRefreshControls += new EventHandler( OnNeedToRefreshControls );

				m_currentFunction = function;

				// m_currentFunction is already updated here, so code reached from
				// SetHardwareSystem sees the new function.
				m_currentComponent.SetHardwareSystem( system );

				// Retrieve available options from the instrument
				AvailableOptions_lic2 = GetLicensedOptions_lic2( system );

				// Let framework take action (say on the tree), giving framework the new instrument name to use as root node
				OnHwSystemChanged( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Gets or sets the Hardware Options available on the modeled instrument, like "001, 050, 062"
		/// See also ILicenseProvider2.GetInstrumentOptionList
		/// </summary>
		public string AvailableOptions_lic2 { get{ return m_availableOptions; } set{ m_availableOptions = value; } }

		/// <summary>
		/// Runs the current instrument's selftest methods from the framework and displays any filed.  A progress
		/// form is shown and a log file is written to the app dir.  All modeled options that can be detected are tested.
		/// </summary>
		public virtual void RunSelfTestsWithProgressForm()
		{
			DoSelfTestsAndTestIOConnections( false );
		}

		/// <summary>
		/// Calls the IoConnections test method.
		/// </summary>
		public virtual void TestIOConnectionsWithProgressForm()
		{
			DoSelfTestsAndTestIOConnections( true );
		}

		/// <summary>
		/// This Does the work for TestIOConnectionsWithProgressForm and RunSelfTestsWithProgressForm
		/// </summary>
		/// <param name="testIOConnectionOnly">True if only testing I/O, False if running all the self-tests</param>
		private void DoSelfTestsAndTestIOConnections( bool testIOConnectionOnly )
		{
			Base_HwSystem curHwSys = GetCurrentHwSystem();
			// Does nothing when there is no current system.
			if( curHwSys != null )
			{
				string file = "";
				try
				{
					// Save current file off to a temp, then run tests, then reread it and set the hardware system
					file = GetQuickSetupFullName( "TempForSelfTests" );
					// Snapshot of the current settings. The tests may change instrument state, and
					// reopening the snapshot reapplies system and settings afterwards.
					Save( file );
					if( testIOConnectionOnly )
					{
						curHwSys.TestIOConnectionsAndShowProgressForm();
					}
					else
					{
						curHwSys.RunSelfTestsAndShowProgressForm();
					}

					FrameworkSerializer frameworkSerializer = Open( file );
					// propagate the hwSystem's TestsIOConnections method 
					frameworkSerializer.HardwareSystem.TestIOConnections();
					SetCurrentHwSystem( frameworkSerializer.Function, frameworkSerializer.HardwareSystem );
					GetCurrentComponent().Import( frameworkSerializer.ComponentReader );
				}
				finally
				{
					// Removes the snapshot even when a test throws. A failed Save leaves no file
					// to delete.
					if( File.Exists( file ) )
					{
						File.Delete( file );
					}
				}
			}
		}

		/// <summary>
		/// Returns an instance of a Hardware System from the Hw system database file.  Client code is expected
		/// to call SetCurrentHwSystem with this instance if that's what the client code wants (it probably does).
		/// </summary>
		/// <param name="name">Name of Hardware system stored in Hardware System Database file (HardwareSystm.xml)</param>
		/// <returns>An instance of a Base_HwSystem-derived class whose state was saved to HardwareSystem.xml file.</returns>
		public virtual Base_HwSystem GetHwSystemByName( string name )
		{
			return HwSystemManager.GetSystem( name );
		}

		/// <summary>
		/// Adds a modeled instrument to this HwSystem database
		/// </summary>
		public virtual void AddHwSystem( Base_HwSystem hwSystem )
		{
			HwSystemManager.AddSystem( hwSystem );
		}

		/// <summary>
		/// Removes a modeled instrument from this HwSystem database
		/// </summary>
		public virtual void DeleteHwSystem( string name )
		{
			HwSystemManager.DeleteSystem( name );
		}

		/// <summary>
		/// Returns whether a modeled hardware system with this name exists.
		/// </summary>
		public virtual bool HwSystemExists( string name )
		{
			return HwSystemManager.SystemExists( name );
		}

		/// <summary>
		/// Metadata-driven method for discovering instruments.  Call by client code on Welcome and About dlgs
		/// for System model status.
		/// </summary>
		public virtual string[] DiscoverHwSystems( System.Type hwSystemType )
		{
			return HwSystemManager.DiscoverSystems( hwSystemType );
		}

		/// <summary>
		/// Discover method with no arguments.  Relegated to being an alias for W/L hw sys since it is the 
		/// only one in use for Cellular apps at this time.
		/// </summary>
		public virtual string[] DiscoverHwSystems()
		{
			return HwSystemManager.DiscoverSystems();
		}

		#endregion Hardware System API

		#region Internal implementation
		public virtual ISupportFramework GetCurrentComponent()
		{
			return m_currentComponent;
		}

		/// <summary>
		/// The derived class calls this method in its constructor to pass in
		/// all framework components supported by this model  GetTreeNodes implementation]
		/// </summary>
		protected virtual void SetComponents( ISupportFramework[] components )
		{
			// Fill in the dictionary that's used to compare proposed settings (function & Hw system) against
			// what's stored with each component.  Also fill in the list of capabilities to send to HwSystemManager.
			m_componentByCapability.Clear();
			// Both collections are rebuilt on each call, so calling again replaces the previous
			// set of components.
			m_demoQuickSetups.Clear(); 
			ArrayList componentCaps = new ArrayList();	// Keep a list of caps to send to HwSystemManager

			foreach( ISupportFramework iSupportFramework in components )
			{
				// Get all the capabilities claimed by this component
				Capability[] capabilities = iSupportFramework.GetCapabilities();
				if( capabilities != null )
				{
					// Associate this component with its capability(function and system type)
					foreach( Capability capability in capabilities )
					{
						componentCaps.Add( capability );
						// The first component to claim a capability wins. Later claims are still
						// passed to HwSystemManager.
						if( ! m_componentByCapability.ContainsKey( capability ) )
						{
							m_componentByCapability.Add( capability, iSupportFramework );
						}
					}
				}

				// A component can provide multiple Demo QuickSetups
				m_demoQuickSetups.AddRange( iSupportFramework.GetDemoCapabilities() );
			}

			// We now have a list of modeled (Hw systems, Function)
			HwSystemManager.Initialize( 
				AppsCommonName, 
				AppsCommonDirectory, 
				componentCaps.ToArray( typeof( Capability ) ) as Capability[] );

			// Created once here and reused by SaveUserData, which therefore requires SetComponents
			// to have run.
			m_saveUserDataSerializer = new ApplicationUserDataSerializer( 
				UserDataFilename,
				GetHwSystemTypes() );
			m_saveUserDataSerializer.ApplicationName = ApplicationName;
			m_saveUserDataSerializer.ApplicationVersion = ApplicationVersion;
			m_saveUserDataSerializer.ApplicationUserDataVersion = UserDataSerializationVersion;
		}

		/// <summary>
		/// This method is called to find out which ISupportFramework compoent supports
		/// a specific pair of (function, hw system).
		/// </summary>
		/// <param name="key">Key which consists of function/hw system</param>
		/// <returns>component that supports the (function/hw system)</returns>
		protected virtual ISupportFramework GetComponent( Capability key )
		{
			// The Hashtable indexer yields null for an unknown key, which becomes "no component
			// supports this pair".
			if( m_componentByCapability[ key ] != null )
			{
				return m_componentByCapability[ key ] as ISupportFramework;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Calculates a superset of all Hw System types that are supported by all framework
		/// components supported by this model. 
		/// </summary>
		private Type[] GetHwSystemTypes()
		{
			ICollection typesCollection = m_componentByCapability.Keys;
			ArrayList types = new ArrayList();
			// Distinct system types of the registered capabilities, in Hashtable enumeration
			// order, which is unspecified.
			foreach( Capability capability in typesCollection )
			{
				if( ! types.Contains( capability.SystemType ) )
				{
					types.Add( capability.SystemType );
				}
			}
			return types.ToArray( typeof( Type ) ) as Type[];
		}


		/// <summary>
		/// Retrieve app's tree.  Called by FW's app view, to populate its tree origination.
		/// Returns an empty Nodes array when there is no current component.
		/// </summary>
		public virtual FrameworkTreeNodeBase[] GetTreeNodes()
		{
			if( m_currentComponent != null )
			{
				return m_currentComponent.GetNodes();
			}
			else
			{
				return new FrameworkTreeNodeBase[ 0 ];
			}
		}

		/// <summary>
		/// Refreshes the view once it has changed externally.
		/// </summary>
		public virtual void RefreshControls()
		{
			if( m_currentComponent != null )
			{
				m_currentComponent.RefreshControls();
			}
		}

		/// <summary>
		/// This method is called when the host application is closing. 
		/// </summary>
		public virtual void Exit()
		{
			if( m_currentComponent != null )
			{
				m_currentComponent.Exit();
			}
		}

		/// <summary>
		/// Starts execution of the current analysis/design tion.
		/// </summary>
		public virtual void Start()
		{
			if( m_currentComponent != null )
			{
				m_currentComponent.Start();
			}
		}

		/// <summary>
		/// Stops execution of the current analysis/design.
		/// </summary>
		public virtual void Stop()
		{
			if( m_currentComponent != null )
			{
				m_currentComponent.Stop();
			}
		}

		#endregion Internal implementation

		internal bool IsQuickSetup
		{
			get
			{
				return m_isQuickSetup;
			}
		}

		#region Utility methods for subclasses
		/// <summary>
		/// Save the settings of the objects in the ComponentCollection
		/// </summary>
		private void Save( string name )
		{
			FrameworkSerializer frameworkSerializer = new FrameworkSerializer( name, GetHwSystemTypes() );
			frameworkSerializer.ApplicationName = ApplicationName;
			frameworkSerializer.ApplicationVersion = ApplicationVersion;
			frameworkSerializer.FrameworkSerializationVersion = SerializationVersion;
			frameworkSerializer.Function = GetCurrentFunction();
			frameworkSerializer.HardwareSystem = GetCurrentHwSystem();
			frameworkSerializer.Component = GetCurrentComponent();
			frameworkSerializer.Serialize(); 
		}

		private FrameworkSerializer Open( string filename )
		{
			FrameworkSerializer frameworkSerializer = new FrameworkSerializer( filename, GetHwSystemTypes() );
			frameworkSerializer.Deserialize();
			return frameworkSerializer;
		}

		public string GetQuickSetupFullName( string name )
		{
			// null is treated as empty. Directory and last extension are stripped, so
			// "C:\x\My.QuickSetup" becomes "<Quick Setups folder>\My.QuickSetup", and "a.b" and
			// "a.c" both map to "a.QuickSetup".
			if( name == null ) name = "";

			string retVal = GetQuickSetupShortName( name );
			retVal = Path.Combine( QuickSetupPath, retVal );
			retVal = Path.ChangeExtension( retVal, QuickSetupExtension );
			return retVal;
		}

		public static string GetQuickSetupShortName( string name )
		{
			string retVal = Path.GetFileNameWithoutExtension( name );
			retVal = Path.GetFileName( retVal );	// Prevent file names with paths from slipping through
			return retVal;
		}

		private string QuickSetupPath
		{
			get
			{
				return Path.Combine( ApplicationDirectory, "Quick Setups" );
			}
		}

		private string QuickSetupExtension
		{
			get
			{
				return "QuickSetup";
			}
		}

		private string UserDataFilename
		{
			get
			{
				return Path.Combine( ApplicationDirectory, ApplicationName + ".UserData" );
			}
		}

		#region UserData file IO
		internal void SaveUserData( bool displayWelcomeMenuItemChecked )
		{
			m_saveUserDataSerializer.Function = GetCurrentFunction();
			m_saveUserDataSerializer.HardwareSystem = GetCurrentHwSystem();
			m_saveUserDataSerializer.ShowWelcomeDialog = displayWelcomeMenuItemChecked;
			m_saveUserDataSerializer.LastDirectory = LastDirectory;
			// Function, system, welcome flag and last directory go into one file in the
			// application folder.
			m_saveUserDataSerializer.Serialize();
		}

		internal void OpenUserData( out string function, out Base_HwSystem hardwareSystem, out bool showWelcomeDialog )
		{
			// A fresh serializer is used, so reading does not disturb the cached one used for
			// saving.
			ApplicationUserDataSerializer userDataSerializer = new ApplicationUserDataSerializer(
				UserDataFilename,
				GetHwSystemTypes() );
			userDataSerializer.Deserialize();
			function = userDataSerializer.Function;
			hardwareSystem = userDataSerializer.HardwareSystem;
			showWelcomeDialog = userDataSerializer.ShowWelcomeDialog;
			// Overwrites LastDirectory with the stored value.
			LastDirectory = userDataSerializer.LastDirectory;
		}
		#endregion	// UserData file IO
		#endregion	// #region Utility methods for subclasses

		#region GUI centric Events

		#region QuickSetup Changed

		/// <summary>
		/// Fires when a Quick Setup is Saved, Deleted or Renamed.  On QS Save, this is caught by
		/// MenuBar to update the list of saved QS on the File|Open QuickSetup sub-menu.
		/// </summary>
		internal event QuickSetupChangedHandler QuickSetupChanged;
		private void OnQuickSetupChanged(QuickSetupChangeType type)
		{
			if( null != QuickSetupChanged )
			{
				QuickSetupChanged( this, new QuickSetupChangedEventArgs( type ) );
			}
		}
		#endregion
		#region ProjectName Changed
		/// <summary>
		/// Fires when a Project and its FullName is New'd, Opened, OpenedAndSavedAs
		/// </summary>
		internal event EventHandler ProjectNameChanged;
		#endregion
		#region StartCompleted
		/// <summary>
		/// Fires when concurrent thread has card completely started.  Used by Analysis begin&end prog bar.
		/// </summary>
		internal event EventHandler StartCompleted;
		#endregion	// StartCompleted event
		#region HardwareSystemChanged
		/// <summary>
		/// Fires when new Hw system is assigned [to framework].  FW invokes its ApplyHwSystem methods and
		/// ControlPanel framework invokes update... thus, a new set of instruments is reflected in the state stack
		/// and a new instrument node is added to the tree.
		/// </summary>
		internal event EventHandler HwSystemChanged;
		#endregion  // HardwareSystemChanged event

		#region NeedToRefreshControls
		/// <summary>
		/// Events subscribed to NeedToRefreshControls get called when the UI needs to be refreshed
		/// to reflect externally changed param values.
		/// </summary>
		internal event EventHandler NeedToRefreshControls;
		#endregion	// NeedToRefreshControls event

		#endregion	// GUI centric Events 

		#region Event Sinks

		/// <summary>
		/// Called when model's components communicate with the outside world.  This isn't
		/// a form Control !  It can't have events exposed externally, like outside of its own DLL.
		/// Subclasses, however, can have events that sink MFG events from components, like
		/// the FwMainWindow's OnStartCompleted
		/// </summary>
		protected void OnStartCompleted( object sender, System.EventArgs e )
		{
			if( null != StartCompleted )
			{
				StartCompleted( this, System.EventArgs.Empty );
			}
		}

		/// <summary>
		/// LicenseProvider2 has found that an existing, licensed hardware system has been "un-licensed"
		/// during some background process.  The License class fires this event so that the active
		/// model can revert back to a simulated hardware system.
		/// </summary>
		protected void OnRevertToSimulatedHw( object sender, EventArgs e )
		{
			// Recreates the current system's type through its public parameterless constructor, so
			// settings held by the old instance are not carried over. This re-enters
			// SetCurrentHwSystem, which detaches and reattaches this handler on the same
			// component.
			Type type = GetCurrentHwSystem().GetType();
			SetCurrentHwSystem( GetCurrentFunction(), type.Assembly.CreateInstance(
				type.FullName ) as Base_HwSystem );
		}

		/// <summary>
		/// sink either File|Open QuickSetup or a Hardware System change to respond to the change
		/// ...by calling the framework to recreate the tree and enumerate the the new instruments, 
		/// and re'initialize the control panels
		/// </summary>
		protected void OnHwSystemChanged( object sender, System.EventArgs e )
		{
			if( null != HwSystemChanged )
			{
				HwSystemChanged(this, System.EventArgs.Empty);
			}
		}

		protected void OnNeedToRefreshControls( object sender, EventArgs e )
		{
			if( null != NeedToRefreshControls )
			{
				NeedToRefreshControls( this, EventArgs.Empty );
			}
		}


		#endregion
	}

	#endregion FrameworkModel
}
