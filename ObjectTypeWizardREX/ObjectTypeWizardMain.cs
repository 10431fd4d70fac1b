/*
 * Runs a wizard that picks online or offline mode, settles the device order number field by field,
 * and then imports or generates the device's functionality. The host calls GetWizardPages, then
 * SetWizardControl, then SetTargetObject, whose Init loads the XML value lists, the validity flags
 * and the wait event used later. Each order number field is held in an OrderNumber object as a
 * list index and mirrored by a combo and a text box; their handlers feed each other and together
 * decide whether Next is enabled. Online scans wait on a shared event for communication callbacks,
 * and IEC61850 imports download a file with a raw-socket FTP client. Finish stores the encoded
 * order number on the target object.
 */
namespace ObjectTypeWizardREX
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Crownwood.DotNetMagic.Controls;
	using System.Reflection;
    using System.Resources;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.Communication;
    using DRAVEVIO.PCM.ProjectDataServer;
	using DRAVEVIO.PCM.PCMConfigurationWizard;
    using DRAVEVIO.PCM.Communication;
    using DRAVEVIO.PCM.Data;
    using DRAVEVIO.PCM.Data.EnumTypes;
    using DRAVEVIO.PCM.Utility.Exceptions;
    using DRAVEVIO.PCM.Utility.Logging;

	/// <summary>
	///  IED type wizard class.
	/// </summary>
	public class ObjectTypeWizardMain : Crownwood.DotNetMagic.Forms.WizardDialog, IPCMConfigurationWizard
	{
		#region Windows controls member Objects.
        private Button button2;
        private HelpProvider helpProvider1;
        /// <summary>
        /// Static, so every wizard instance shares one lookup of localized texts by key; the keys
        /// used in this class, such as "timeout" or "invalid", are resolved through it.
        /// </summary>
        static ResourceManager resourceManager = new ResourceManager("ObjectTypeWizardREX.Dyn_WizardUITexts", Assembly.GetExecutingAssembly());
        private System.ComponentModel.IContainer components = null;
		#endregion
		/// <summary>
		/// Folder under the package path where Init looks for help, nested as Help, then language,
		/// then standard, then HELP_FILE_NAME.
		/// </summary>
		private const string HELP_FILE_PATH = "Help";
        private const string HELP_FILE_NAME = "WizHelp.chm";

        #region Variables

        /// <summary>
        /// Data folder taken from the kernel in SetTargetObject; while it stays empty, the
        /// downloaded configuration file goes into a folder next to this assembly.
        /// </summary>
        private string PCMDataLocation = "";

	    string[] asReleaseIDs = new string[0];
        /// <summary>
        /// Value lists filled by ProcessXML for the current sIED; each is index-aligned with its
        /// description array below, so one combo index picks both a code and its description text.
        /// </summary>
        string[] asPowerSupplies= new string[0];
		string[] asRevisions	= new string[0];
		string[] asOpticalConnectors	= new string[0];
		string[] asTypeOfHardwares	= new string[0];
		string[] asRearCommunications= new string[0];
		string[] asDisplayLanguages	= new string[0];
		string[] asConfigurationRevisions	= new string[0];
		/// <summary>
		/// Description arrays are read with the same index as their value lists, both in the combo
		/// handlers and in CheckFieldValidity.
		/// </summary>
		string[] asPowerSupplyDescriptions=new string[0];
		string[] asOpticalConnectorDescriptions=new string[0];
		string[] asTypeOfHardwareDescriptions=new string[0];
		string[] asRevisionDescriptions= new string[0];
		string[] asConfigurationNameDescriptions= new string[0];
		string[] asRearCommunicationDescriptions	= new string[0];
		string[] asDisplaylanguageDescriptions	= new string[0];
		string[] asConfigurationRevisionDescriptions	= new string[0];
        /// <summary>
        /// Names of the parameters read in the second online scan step, taken from the XML for
        /// sIED; an empty list skips that step.
        /// </summary>
        string[] asIEDIdentificationParameters          = new string[0];
        /// <summary>
        /// Values of those parameters in request order; SetIdentificationParameters reads them by
        /// fixed position.
        /// </summary>
        string[] asIEDIdentificationParameterValues = new string[0];
		
		/// <summary>
		/// IED keys found as revision property names on the target object, sorted; they fill the
		/// hidden IED-type combo and are passed to the order number object.
		/// </summary>
		ArrayList		asIEDTypes		= new ArrayList();
		/// <summary>
		/// Unique configuration names cut from those keys, sorted; they fill the configuration name
		/// combo, and their positions are the indexes stored for that field.
		/// </summary>
		ArrayList		asConfNames = new ArrayList();

		/// <summary>
		/// Current IED key used to look up value lists in the XML; during a scan it briefly holds
		/// the raw type value read from the device.
		/// </summary>
		string		sIED			= "";

		/// <summary>
		/// Page indexes pushed by Next whenever it performs a jump itself; Back pops them, so each
		/// manual forward jump has one matching Back.
		/// </summary>
		Stack			BackIndex		= new Stack();

		/// <summary>
		/// Count of pages supplied by the communication wizard; it sizes the page array and sets
		/// the offline offsets.
		/// </summary>
		int numOfCommunicationWizardPages = 0;
		int PageStepIndex = 0;

		/// <summary>
		/// For each page index, the extra number of pages Next skips on the online path; zero means
		/// a plain one-page step.
		/// </summary>
		int[] WizardPageOnlineOffsetValues;
		/// <summary>
		/// Same as the online offsets but for the offline path, where the pages are visited in a
		/// different order.
		/// </summary>
		int[] WizardPageOfflineOffsetValues;

		/// <summary>
		/// Set by the radio handler for the path not chosen, so that path's fields are reset the
		/// next time the order number page is entered.
		/// </summary>
		bool OfflinePathNotInitialized	= true;
		bool OnlinePathNotInitialized	= true;

		/// <summary>
		/// Folder two levels above the package path, computed in Init.
		/// </summary>
		string ConPackRootPath		= "";

		MMI2ChannelMap channelMap;

		/// <summary>
		/// One flag per order number field, indexed by OrderNumber.FieldType and created with nine
		/// entries in Init; Next is enabled only when all of them are true.
		/// </summary>
		bool[] ValidOrderNumberFields;

		/// <summary>
		/// Target object passed in by the host; ImportFile replaces this reference after an import
		/// by looking the object up again.
		/// </summary>
		IPCMNavigatorStructureObject nso;
        DataStructureObject dso;
        /// <summary>
        /// Created anew for each scan and ended on every exit path of
        /// ReadIEDIdentificationParameters.
        /// </summary>
        private PCMCommunicationWrapper communicationWrapper;
        /// <summary>
        /// Written by communication callbacks on another thread and read by the UI thread after the
        /// wait event fires, which is why the field is volatile.
        /// </summary>
        private volatile PCMParameterDescription[] jobDesc;
        private volatile ParameterJobStatus jobStatus;
		/// <summary>
		/// Holds the selected list index of each field and encodes or decodes the order number
		/// string; Init recreates it.
		/// </summary>
		OrderNumber orderNumber;
		/// <summary>
		/// Created in Init and loaded with the XML mapping file; every value list lookup goes
		/// through it.
		/// </summary>
		WizardXML wizardXML;

		/// <summary>
		/// Starts true to match the online radio button, which is checked initially.
		/// </summary>
		bool onlinePathSelected = true;

		/// <summary>
		/// Host wizard control received in SetWizardControl; the handlers use it for titles, button
		/// states and the picture.
		/// </summary>
		private IPCMConfigurationWizardControl parentWizard;
        /// <summary>
        /// Shared by the parameter and file job callbacks; created in Init, reset before each job
        /// and waited on by the UI thread.
        /// </summary>
        private System.Threading.ManualResetEvent mre;
        /// <summary>
        /// Folder of the calling assembly, or two levels up when that folder's parent is PCMFrame;
        /// XML, images and help are looked up beneath it.
        /// </summary>
        private string ConnectivityPackagePath;
        private string timeOut = "";
        private string communicationFailed = "";
        private volatile FileJobStatus fileJobStatus;
        private volatile PCMFileDescription fileJobDesc;

        /// <summary>
        /// Supplies the communication pages placed after the first page; it receives the same host
        /// control and target object as this wizard.
        /// </summary>
        private IPCMConfigurationWizard communicationWizard;

        /// <summary>
        /// Pages handed to the host, in the order built by InitializeWizardPageArray; the offset
        /// tables and the Back stack index into this array.
        /// </summary>
        private WizardPage[] wizardPages;
        /// <summary>
        /// Pages from the communication wizard; their count bounds the index range in which Next
        /// and Back keep the control's default behaviour.
        /// </summary>
        private WizardPage[] importedWizardPages;

		#endregion
		#region Windows controls member Objects.
		//online|offline page
        private System.Windows.Forms.HScrollBar hScrollBar1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.RadioButton OnlineConfigurationRadio;
        private System.Windows.Forms.RadioButton OfflineConfigurationRadio;
        private System.Windows.Forms.Label ConfigurationModeLabel;
        private System.Windows.Forms.GroupBox ConfigurationModeGroup;
		private System.Windows.Forms.Panel ConfiguratioModePanel;
		//order number page
		private GroupBox OrderNumberGroup;
		private Label OrderNumberLabel;
        private Label SWRevisionInfoLabel;
		private Label FunctionalityLevelInfoLabel;
		private Label HWNumberInfoLabel;
		private Label AuxiliaryVoltageInfoLabel;
        private Label OrderNumberStringLabel;
        private Panel panel1;
		private Label SetupCompleteLabel;
		private Label FeederTerminalLabel;
        private ComboBox FiederTerminalTypeCombo;
		private WTextBox FeederTerminalTypeTextBox;
        private Panel RelayFunctionalityScanPanel;
		private Label RealyFunctionalityScanInfoLabel;
		//Wizard Pages
		private WizardPage OnlineOffline;
		private WizardPage OrderNumberSelection;
		private WizardPage ImportARFile;
		private WizardPage MMIFileDownload;
		private WizardPage SetupComplete;
        

        private Button ReadMMIFileButton;
        private Label MMIFileDownloadResultLabel;

		private Label ConfigurationNameLabel                    = null;
		private Label RearCommunicationLabel                   = null;
		private Label OpticalConnectorLabel        = null;
		private Label PowerSupplyLabel                 = null;
		private Label TypeOfHardwareLabel                      = null;
		private Label RevisionLabel                    = null;
        private Label ConfigurationNameInfoLabel                           = null;
		private Label RearCommunicationInfoLabel              = null;
		
		private ComboBox ConfigurationNameCombo                       = null;
		private ComboBox RearCommunicationCombo                      = null;
		private ComboBox OpticalConnectorCombo           = null;
		private ComboBox PowerSupplyCombo                    = null;
		private ComboBox TypeOfHardwareCombo                         = null;
		private ComboBox RevisionCombo                       = null;

		private WTextBox ConfigurationNameTextBox                       = null;
		private WTextBox RearCommunicationTextBox              = null;
		private WTextBox OpticalConnectorTextBox         = null;
		private WTextBox PowerSupplyTextBox                  = null;
		private WTextBox TypeOfHardwareTextBox                       = null;
		private WTextBox Revision_TextBox                      = null;

        private ComboBox DisplayLanguageCombo;
        private Label DisplayLanguageLabel;
        private Label DisplayLanguageInfoLabel;
        private WTextBox DisplayLanguageTextBox;
        private Label ConfigurationRevisionLabel;
        private WTextBox ConfigurationRevisionTextBox;
        private ComboBox ConfigurationRevisionCombo;
        private Label ConfigurationRevisionInfoLabel;
        private Button ImportConfigurationButton;
        private Label ImportPreConfigInfoLabel;
        private Button ScanOrderNumberButton;
        /// <summary>
        /// Byte count of the last socket receive, shared by ReadFTPLine and FTPDownload.
        /// </summary>
        private int bytes = 0;
        /// <summary>
        /// FTP control connection; it is null when no session is open, which FTPClose and Cleanup
        /// test for.
        /// </summary>
        private Socket clientSocket;
        private const int remotePort = 21;
        /// <summary>
        /// Passive-mode data connection opened by CreateDataSocket for one transfer and closed
        /// afterwards.
        /// </summary>
        private Socket cSocket;
        /// <summary>
        /// Numeric code of the last reply read on the control connection; the caller of each
        /// command checks it.
        /// </summary>
        private int retValue = 0;
        /// <summary>
        /// When true, FTP commands, replies and socket events are echoed to the host's output
        /// window.
        /// </summary>
        private bool debug = false;

        /// <summary>
        /// Last complete reply line; callers drop its first four characters, the code and the
        /// separator, to build error texts.
        /// </summary>
        private string reply;
        /// <summary>
        /// This instance initializer can use BLOCK_SIZE because static fields are set before any
        /// instance is built, so the buffer holds 512 bytes.
        /// </summary>
        private Byte[] buffer = new Byte[BLOCK_SIZE];
        /// <summary>
        /// Commands and replies are handled as ASCII text.
        /// </summary>
        private Encoding ASCII = Encoding.ASCII;
        private static int BLOCK_SIZE = 512;



		#endregion

        #region constructor, destrustor
		/// <summary>
		/// Works out the package folder from the assembly that creates the wizard, loads the
		/// localized error texts, builds the controls, and then creates the communication wizard
		/// whose pages are merged in later.
		/// </summary>
		public ObjectTypeWizardMain()
		{
            // The location of the calling assembly is used, so the package path follows the caller
            // rather than this assembly.
            string wizPath = Path.GetDirectoryName( Assembly.GetCallingAssembly().Location );

            // When the calling assembly sits in a PCMFrame folder, the package path moves up two
            // levels.
            if(string.Compare(Directory.GetParent(wizPath).Name, "PCMFrame", true)==0)
                wizPath = Directory.GetParent(wizPath).Parent.FullName;
            
            ConnectivityPackagePath = wizPath;

            // Read once here and shown later in scan failure messages.
            timeOut = resourceManager.GetString("timeout");
            communicationFailed = resourceManager.GetString("communicationFailed");
			BackIndex = new Stack();
			// Replaced again in Init once the target object is known.
			orderNumber = new OrderNumber();
			//Required for Windows Form Designer support
			InitializeComponent();
            // Created after InitializeComponent; GetWizardPages later asks it for its pages.
            communicationWizard = new DRAVEVIO.PCM.Communication.CommunicationConfigWizard();
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base dialog
        /// release everything else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
          if(disposing )
          {
            if( components != null )
            {
              components.Dispose();
            }
          }
          base.Dispose(disposing);
        }

        #endregion

        #region Initialize Components
        /// <summary>
        /// Builds the five designer pages, lays out their controls and wires every handler.
        /// GetWizardPages later replaces the page list set here, but the combo, text box and page
        /// Enter handlers attached here carry all of the wizard's field logic.
        /// </summary>
        private void InitializeComponent() 
		{
            this.OnlineOffline = new Crownwood.DotNetMagic.Controls.WizardPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ConfigurationModeLabel = new System.Windows.Forms.Label();
            this.ConfigurationModeGroup = new System.Windows.Forms.GroupBox();
            this.ConfiguratioModePanel = new System.Windows.Forms.Panel();
            this.OfflineConfigurationRadio = new System.Windows.Forms.RadioButton();
            this.OnlineConfigurationRadio = new System.Windows.Forms.RadioButton();
            this.button2 = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.OrderNumberSelection = new Crownwood.DotNetMagic.Controls.WizardPage();
            this.OrderNumberGroup = new System.Windows.Forms.GroupBox();
            this.panel12 = new System.Windows.Forms.Panel();
            this.ConfigurationRevisionInfoLabel = new System.Windows.Forms.Label();
            this.ConfigurationRevisionCombo = new System.Windows.Forms.ComboBox();
            this.ConfigurationRevisionLabel = new System.Windows.Forms.Label();
            this.DisplayLanguageInfoLabel = new System.Windows.Forms.Label();
            this.DisplayLanguageLabel = new System.Windows.Forms.Label();
            this.DisplayLanguageCombo = new System.Windows.Forms.ComboBox();
            this.FiederTerminalTypeCombo = new System.Windows.Forms.ComboBox();
            this.FeederTerminalLabel = new System.Windows.Forms.Label();
            this.ConfigurationNameInfoLabel = new System.Windows.Forms.Label();
            this.RearCommunicationInfoLabel = new System.Windows.Forms.Label();
            this.AuxiliaryVoltageInfoLabel = new System.Windows.Forms.Label();
            this.HWNumberInfoLabel = new System.Windows.Forms.Label();
            this.FunctionalityLevelInfoLabel = new System.Windows.Forms.Label();
            this.SWRevisionInfoLabel = new System.Windows.Forms.Label();
            this.ConfigurationNameLabel = new System.Windows.Forms.Label();
            this.RearCommunicationLabel = new System.Windows.Forms.Label();
            this.OpticalConnectorLabel = new System.Windows.Forms.Label();
            this.PowerSupplyLabel = new System.Windows.Forms.Label();
            this.TypeOfHardwareLabel = new System.Windows.Forms.Label();
            this.RevisionLabel = new System.Windows.Forms.Label();
            this.ConfigurationNameCombo = new System.Windows.Forms.ComboBox();
            this.RearCommunicationCombo = new System.Windows.Forms.ComboBox();
            this.OpticalConnectorCombo = new System.Windows.Forms.ComboBox();
            this.PowerSupplyCombo = new System.Windows.Forms.ComboBox();
            this.TypeOfHardwareCombo = new System.Windows.Forms.ComboBox();
            this.RevisionCombo = new System.Windows.Forms.ComboBox();
            this.panel13 = new System.Windows.Forms.Panel();
            this.ConfigurationRevisionTextBox = new ObjectTypeWizardREX.WTextBox();
            this.DisplayLanguageTextBox = new ObjectTypeWizardREX.WTextBox();
            this.ScanOrderNumberButton = new System.Windows.Forms.Button();
            this.ConfigurationNameTextBox = new ObjectTypeWizardREX.WTextBox();
            this.RearCommunicationTextBox = new ObjectTypeWizardREX.WTextBox();
            this.OpticalConnectorTextBox = new ObjectTypeWizardREX.WTextBox();
            this.PowerSupplyTextBox = new ObjectTypeWizardREX.WTextBox();
            this.TypeOfHardwareTextBox = new ObjectTypeWizardREX.WTextBox();
            this.Revision_TextBox = new ObjectTypeWizardREX.WTextBox();
            this.OrderNumberStringLabel = new System.Windows.Forms.Label();
            this.FeederTerminalTypeTextBox = new ObjectTypeWizardREX.WTextBox();
            this.OrderNumberLabel = new System.Windows.Forms.Label();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ImportARFile = new Crownwood.DotNetMagic.Controls.WizardPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ImportConfigurationButton = new System.Windows.Forms.Button();
            this.ImportPreConfigInfoLabel = new System.Windows.Forms.Label();
            this.MMIFileDownload = new Crownwood.DotNetMagic.Controls.WizardPage();
            this.RelayFunctionalityScanPanel = new System.Windows.Forms.Panel();
            this.MMIFileDownloadResultLabel = new System.Windows.Forms.Label();
            this.RealyFunctionalityScanInfoLabel = new System.Windows.Forms.Label();
            this.ReadMMIFileButton = new System.Windows.Forms.Button();
            this.SetupComplete = new Crownwood.DotNetMagic.Controls.WizardPage();
            this.SetupCompleteLabel = new System.Windows.Forms.Label();
            this.OnlineOffline.SuspendLayout();
            this.panel2.SuspendLayout();
            this.ConfigurationModeGroup.SuspendLayout();
            this.ConfiguratioModePanel.SuspendLayout();
            this.OrderNumberSelection.SuspendLayout();
            this.OrderNumberGroup.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.ImportARFile.SuspendLayout();
            this.panel1.SuspendLayout();
            this.MMIFileDownload.SuspendLayout();
            this.RelayFunctionalityScanPanel.SuspendLayout();
            this.SetupComplete.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardControl
            // 
            this.wizardControl.BackColor = System.Drawing.Color.Silver;
            // 
            // wizardControl.HeaderPanel
            // 
            this.wizardControl.HeaderPanel.BackColor = System.Drawing.SystemColors.Window;
            this.wizardControl.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizardControl.HeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.wizardControl.HeaderPanel.Name = "_panelTop";
            this.wizardControl.HeaderPanel.Size = new System.Drawing.Size(442, 62);
            this.wizardControl.HeaderPanel.TabIndex = 1;
            this.helpProvider1.SetHelpKeyword(this.wizardControl, "html\\ConfigurationMode.htm");
            this.helpProvider1.SetHelpNavigator(this.wizardControl, System.Windows.Forms.HelpNavigator.Topic);
            this.wizardControl.Name = "wizardControl";
            this.wizardControl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.wizardControl.SelectedIndex = 0;
            this.helpProvider1.SetShowHelp(this.wizardControl, true);
            this.wizardControl.Size = new System.Drawing.Size(442, 286);
            this.wizardControl.SubTitleFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizardControl.Title = "Welcome to configuration wizard";
            // 
            // wizardControl.TrailerPanel
            // 
            this.wizardControl.TrailerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.wizardControl.TrailerPanel.Location = new System.Drawing.Point(0, 238);
            this.wizardControl.TrailerPanel.Name = "_panelBottom";
            this.wizardControl.TrailerPanel.Size = new System.Drawing.Size(442, 48);
            this.wizardControl.TrailerPanel.TabIndex = 2;
            this.wizardControl.WizardPages.AddRange(new Crownwood.DotNetMagic.Controls.WizardPage[] {
            this.OnlineOffline,
            this.OrderNumberSelection,
            this.ImportARFile,
            this.MMIFileDownload,
            this.SetupComplete});
            this.wizardControl.Load += new System.EventHandler(this.wizardControl_Load);
            this.wizardControl.NextClick += new System.ComponentModel.CancelEventHandler(this.wizardControl_NextClick);
            this.wizardControl.BackClick += new System.ComponentModel.CancelEventHandler(this.wizardControl_BackClick);
            // 
            // OnlineOffline
            // 
            this.OnlineOffline.CaptionTitle = "Configuration mode selection page";
            this.OnlineOffline.Controls.Add(this.panel2);
            this.OnlineOffline.Controls.Add(this.ConfigurationModeGroup);
            this.OnlineOffline.FullPage = false;
            this.helpProvider1.SetHelpKeyword(this.OnlineOffline, "html\\OfflineConfiguration.htm");
            this.helpProvider1.SetHelpNavigator(this.OnlineOffline, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider1.SetHelpString(this.OnlineOffline, "");
            this.OnlineOffline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.OnlineOffline.InactiveBackColor = System.Drawing.Color.Empty;
            this.OnlineOffline.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.OnlineOffline.InactiveTextColor = System.Drawing.Color.Empty;
            this.OnlineOffline.Location = new System.Drawing.Point(0, 0);
            this.OnlineOffline.Name = "OnlineOffline";
            this.OnlineOffline.SelectBackColor = System.Drawing.Color.Empty;
            this.OnlineOffline.SelectTextBackColor = System.Drawing.Color.Empty;
            this.OnlineOffline.SelectTextColor = System.Drawing.Color.Empty;
            this.helpProvider1.SetShowHelp(this.OnlineOffline, true);
            this.OnlineOffline.Size = new System.Drawing.Size(442, 176);
            this.OnlineOffline.SubTitle = "Configuration mode selection page";
            this.OnlineOffline.TabIndex = 3;
            this.OnlineOffline.ToolTip = "Page";
            this.OnlineOffline.Visible = false;
            this.OnlineOffline.Enter += new System.EventHandler(this.OnlineOffline_Enter);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ConfigurationModeLabel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.DockPadding.Left = 8;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(442, 87);
            this.panel2.TabIndex = 4;
            // 
            // ConfigurationModeLabel
            // 
            this.ConfigurationModeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider1.SetHelpKeyword(this.ConfigurationModeLabel, "html\\ConfigurationMode.htm");
            this.helpProvider1.SetHelpNavigator(this.ConfigurationModeLabel, System.Windows.Forms.HelpNavigator.Topic);
            this.ConfigurationModeLabel.Location = new System.Drawing.Point(8, 0);
            this.ConfigurationModeLabel.Name = "ConfigurationModeLabel";
            this.helpProvider1.SetShowHelp(this.ConfigurationModeLabel, true);
            this.ConfigurationModeLabel.Size = new System.Drawing.Size(434, 87);
            this.ConfigurationModeLabel.TabIndex = 0;
            this.ConfigurationModeLabel.Text = "This wizard helps you to create configuration for your IED. Configuration wizard" +
    " sets the basic hardware and communication properties. The configuration can be" +
    " made either online or offline. ";
            this.ConfigurationModeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConfigurationModeGroup
            // 
            this.ConfigurationModeGroup.Controls.Add(this.ConfiguratioModePanel);
            this.ConfigurationModeGroup.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProvider1.SetHelpKeyword(this.ConfigurationModeGroup, "html\\ConfigurationMode.htm");
            this.helpProvider1.SetHelpNavigator(this.ConfigurationModeGroup, System.Windows.Forms.HelpNavigator.Topic);
            this.ConfigurationModeGroup.Location = new System.Drawing.Point(0, 87);
            this.ConfigurationModeGroup.Name = "ConfigurationModeGroup";
            this.helpProvider1.SetShowHelp(this.ConfigurationModeGroup, true);
            this.ConfigurationModeGroup.Size = new System.Drawing.Size(442, 89);
            this.ConfigurationModeGroup.TabIndex = 3;
            this.ConfigurationModeGroup.TabStop = false;
            this.ConfigurationModeGroup.Text = "Configuration mode";
            // 
            // ConfiguratioModePanel
            // 
            this.ConfiguratioModePanel.Controls.Add(this.OfflineConfigurationRadio);
            this.ConfiguratioModePanel.Controls.Add(this.OnlineConfigurationRadio);
            this.ConfiguratioModePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConfiguratioModePanel.DockPadding.Bottom = 3;
            this.ConfiguratioModePanel.DockPadding.Left = 3;
            this.ConfiguratioModePanel.Location = new System.Drawing.Point(3, 17);
            this.ConfiguratioModePanel.Name = "ConfiguratioModePanel";
            this.ConfiguratioModePanel.Size = new System.Drawing.Size(436, 69);
            this.ConfiguratioModePanel.TabIndex = 2;
            // 
            // OfflineConfigurationRadio
            // 
            this.OfflineConfigurationRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OfflineConfigurationRadio.Location = new System.Drawing.Point(3, 35);
            this.OfflineConfigurationRadio.Name = "OfflineConfigurationRadio";
            this.OfflineConfigurationRadio.Size = new System.Drawing.Size(433, 31);
            this.OfflineConfigurationRadio.TabIndex = 1;
            this.OfflineConfigurationRadio.Text = "Offline Configuration";
            this.OfflineConfigurationRadio.CheckedChanged += new System.EventHandler(this.OfflineConfigurationRadio_CheckedChanged);
            // 
            // OnlineConfigurationRadio
            // 
            this.OnlineConfigurationRadio.Checked = true;
            this.OnlineConfigurationRadio.Dock = System.Windows.Forms.DockStyle.Top;
            this.OnlineConfigurationRadio.Location = new System.Drawing.Point(3, 0);
            this.OnlineConfigurationRadio.Name = "OnlineConfigurationRadio";
            this.OnlineConfigurationRadio.Size = new System.Drawing.Size(433, 35);
            this.OnlineConfigurationRadio.TabIndex = 0;
            this.OnlineConfigurationRadio.TabStop = true;
            this.OnlineConfigurationRadio.Text = "Online Configuration";
            this.OnlineConfigurationRadio.CheckedChanged += new System.EventHandler(this.OnlineConfigurationRadio_CheckedChanged);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(0, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(416, 156);
            this.button2.TabIndex = 0;
            this.button2.Text = "button2";
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "..\\..\\..\\Help\\WizardHelp.chm";
            // 
            // OrderNumberSelection
            // 
            this.OrderNumberSelection.CaptionTitle = "Order number selection page";
            this.OrderNumberSelection.Controls.Add(this.OrderNumberGroup);
            this.OrderNumberSelection.Controls.Add(this.panel13);
            this.OrderNumberSelection.FullPage = false;
            this.helpProvider1.SetHelpKeyword(this.OrderNumberSelection, "html\\offlineconfiguration.htm");
            this.helpProvider1.SetHelpNavigator(this.OrderNumberSelection, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider1.SetHelpString(this.OrderNumberSelection, "");
            this.OrderNumberSelection.InactiveBackColor = System.Drawing.Color.Empty;
            this.OrderNumberSelection.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.OrderNumberSelection.InactiveTextColor = System.Drawing.Color.Empty;
            this.OrderNumberSelection.Location = new System.Drawing.Point(0, 0);
            this.OrderNumberSelection.Name = "OrderNumberSelection";
            this.OrderNumberSelection.SelectBackColor = System.Drawing.Color.Empty;
            this.OrderNumberSelection.Selected = false;
            this.OrderNumberSelection.SelectTextBackColor = System.Drawing.Color.Empty;
            this.OrderNumberSelection.SelectTextColor = System.Drawing.Color.Empty;
            this.helpProvider1.SetShowHelp(this.OrderNumberSelection, true);
            this.OrderNumberSelection.Size = new System.Drawing.Size(442, 176);
            this.OrderNumberSelection.SubTitle = "Order number selection page";
            this.OrderNumberSelection.TabIndex = 6;
            this.OrderNumberSelection.ToolTip = "Page";
            this.OrderNumberSelection.Visible = false;
            this.OrderNumberSelection.Enter += new System.EventHandler(this.OrderNumberSelection_Enter);
            // 
            // OrderNumberGroup
            // 
            this.OrderNumberGroup.Controls.Add(this.panel12);
            this.OrderNumberGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OrderNumberGroup.Location = new System.Drawing.Point(0, 83);
            this.OrderNumberGroup.Name = "OrderNumberGroup";
            this.OrderNumberGroup.Size = new System.Drawing.Size(442, 93);
            this.OrderNumberGroup.TabIndex = 2;
            this.OrderNumberGroup.TabStop = false;
            this.OrderNumberGroup.Text = "Order number fields";
            // 
            // panel12
            // 
            this.panel12.AutoScroll = true;
            this.panel12.Controls.Add(this.ConfigurationRevisionInfoLabel);
            this.panel12.Controls.Add(this.ConfigurationRevisionCombo);
            this.panel12.Controls.Add(this.ConfigurationRevisionLabel);
            this.panel12.Controls.Add(this.DisplayLanguageInfoLabel);
            this.panel12.Controls.Add(this.DisplayLanguageLabel);
            this.panel12.Controls.Add(this.DisplayLanguageCombo);
            this.panel12.Controls.Add(this.FiederTerminalTypeCombo);
            this.panel12.Controls.Add(this.FeederTerminalLabel);
            this.panel12.Controls.Add(this.ConfigurationNameInfoLabel);
            this.panel12.Controls.Add(this.RearCommunicationInfoLabel);
            this.panel12.Controls.Add(this.AuxiliaryVoltageInfoLabel);
            this.panel12.Controls.Add(this.HWNumberInfoLabel);
            this.panel12.Controls.Add(this.FunctionalityLevelInfoLabel);
            this.panel12.Controls.Add(this.SWRevisionInfoLabel);
            this.panel12.Controls.Add(this.ConfigurationNameLabel);
            this.panel12.Controls.Add(this.RearCommunicationLabel);
            this.panel12.Controls.Add(this.OpticalConnectorLabel);
            this.panel12.Controls.Add(this.PowerSupplyLabel);
            this.panel12.Controls.Add(this.TypeOfHardwareLabel);
            this.panel12.Controls.Add(this.RevisionLabel);
            this.panel12.Controls.Add(this.ConfigurationNameCombo);
            this.panel12.Controls.Add(this.RearCommunicationCombo);
            this.panel12.Controls.Add(this.OpticalConnectorCombo);
            this.panel12.Controls.Add(this.PowerSupplyCombo);
            this.panel12.Controls.Add(this.TypeOfHardwareCombo);
            this.panel12.Controls.Add(this.RevisionCombo);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Location = new System.Drawing.Point(3, 17);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(436, 73);
            this.panel12.TabIndex = 0;
            // 
            // ConfigurationRevisionInfoLabel
            // 
            this.ConfigurationRevisionInfoLabel.Location = new System.Drawing.Point(247, 232);
            this.ConfigurationRevisionInfoLabel.Name = "ConfigurationRevisionInfoLabel";
            this.ConfigurationRevisionInfoLabel.Size = new System.Drawing.Size(280, 24);
            this.ConfigurationRevisionInfoLabel.TabIndex = 28;
            // 
            // ConfigurationRevisionCombo
            // 
            this.ConfigurationRevisionCombo.Location = new System.Drawing.Point(176, 232);
            this.ConfigurationRevisionCombo.Name = "ConfigurationRevisionCombo";
            this.ConfigurationRevisionCombo.Size = new System.Drawing.Size(56, 21);
            this.ConfigurationRevisionCombo.TabIndex = 24;
            this.ConfigurationRevisionCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ConfigurationRevisionCombo_KeyPressed);
            this.ConfigurationRevisionCombo.SelectedIndexChanged += new System.EventHandler(this.ConfigurationRevisionCombo_SelectedIndexChanged);
            // 
            // ConfigurationRevisionLabel
            // 
            this.ConfigurationRevisionLabel.Location = new System.Drawing.Point(20, 232);
            this.ConfigurationRevisionLabel.Name = "ConfigurationRevisionLabel";
            this.ConfigurationRevisionLabel.Size = new System.Drawing.Size(152, 24);
            this.ConfigurationRevisionLabel.TabIndex = 26;
            this.ConfigurationRevisionLabel.Text = "Configuration revision";
            this.ConfigurationRevisionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DisplayLanguageInfoLabel
            // 
            this.DisplayLanguageInfoLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DisplayLanguageInfoLabel.Location = new System.Drawing.Point(247, 268);
            this.DisplayLanguageInfoLabel.Name = "DisplayLanguageInfoLabel";
            this.DisplayLanguageInfoLabel.Size = new System.Drawing.Size(273, 20);
            this.DisplayLanguageInfoLabel.TabIndex = 25;
            this.DisplayLanguageInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DisplayLanguageLabel
            // 
            this.DisplayLanguageLabel.Location = new System.Drawing.Point(20, 268);
            this.DisplayLanguageLabel.Name = "DisplayLanguageLabel";
            this.DisplayLanguageLabel.Size = new System.Drawing.Size(147, 20);
            this.DisplayLanguageLabel.TabIndex = 24;
            this.DisplayLanguageLabel.Text = "Display language";
            this.DisplayLanguageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DisplayLanguageCombo
            // 
            this.DisplayLanguageCombo.Location = new System.Drawing.Point(176, 268);
            this.DisplayLanguageCombo.Name = "DisplayLanguageCombo";
            this.DisplayLanguageCombo.Size = new System.Drawing.Size(56, 21);
            this.DisplayLanguageCombo.TabIndex = 26;
            this.DisplayLanguageCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DisplayLanguageCombo_KeyPressed);
            this.DisplayLanguageCombo.SelectedIndexChanged += new System.EventHandler(this.DisplayLanguageCombo_SelectedIndexChanged);
            // 
            // FiederTerminalTypeCombo
            // 
            this.FiederTerminalTypeCombo.Enabled = false;
            this.FiederTerminalTypeCombo.Location = new System.Drawing.Point(176, 14);
            this.FiederTerminalTypeCombo.Name = "FiederTerminalTypeCombo";
            this.FiederTerminalTypeCombo.Size = new System.Drawing.Size(168, 21);
            this.FiederTerminalTypeCombo.TabIndex = 22;
            this.FiederTerminalTypeCombo.Visible = false;
            this.FiederTerminalTypeCombo.SelectedIndexChanged += new System.EventHandler(this.FiederTerminalTypeCombo_SelectedIndexChanged);
            // 
            // FeederTerminalLabel
            // 
            this.FeederTerminalLabel.Enabled = false;
            this.FeederTerminalLabel.Location = new System.Drawing.Point(20, 14);
            this.FeederTerminalLabel.Name = "FeederTerminalLabel";
            this.FeederTerminalLabel.Size = new System.Drawing.Size(152, 21);
            this.FeederTerminalLabel.TabIndex = 21;
            this.FeederTerminalLabel.Text = "IED type";
            this.FeederTerminalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FeederTerminalLabel.Visible = false;
            // 
            // ConfigurationNameInfoLabel
            // 
            this.ConfigurationNameInfoLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ConfigurationNameInfoLabel.Location = new System.Drawing.Point(247, 196);
            this.ConfigurationNameInfoLabel.Name = "ConfigurationNameInfoLabel";
            this.ConfigurationNameInfoLabel.Size = new System.Drawing.Size(271, 21);
            this.ConfigurationNameInfoLabel.TabIndex = 20;
            this.ConfigurationNameInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RearCommunicationInfoLabel
            // 
            this.RearCommunicationInfoLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.RearCommunicationInfoLabel.Location = new System.Drawing.Point(247, 160);
            this.RearCommunicationInfoLabel.Name = "RearCommunicationInfoLabel";
            this.RearCommunicationInfoLabel.Size = new System.Drawing.Size(271, 21);
            this.RearCommunicationInfoLabel.TabIndex = 19;
            this.RearCommunicationInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AuxiliaryVoltageInfoLabel
            // 
            this.AuxiliaryVoltageInfoLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AuxiliaryVoltageInfoLabel.Location = new System.Drawing.Point(247, 124);
            this.AuxiliaryVoltageInfoLabel.Name = "AuxiliaryVoltageInfoLabel";
            this.AuxiliaryVoltageInfoLabel.Size = new System.Drawing.Size(271, 20);
            this.AuxiliaryVoltageInfoLabel.TabIndex = 18;
            this.AuxiliaryVoltageInfoLabel.Text = "OpticalConnectorInfoLabel";
            // 
            // HWNumberInfoLabel
            // 
            this.HWNumberInfoLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.HWNumberInfoLabel.Location = new System.Drawing.Point(247, 88);
            this.HWNumberInfoLabel.Name = "HWNumberInfoLabel";
            this.HWNumberInfoLabel.Size = new System.Drawing.Size(271, 21);
            this.HWNumberInfoLabel.TabIndex = 17;
            this.HWNumberInfoLabel.Text = "PowerSupplyInfoLabel";
            this.HWNumberInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FunctionalityLevelInfoLabel
            // 
            this.FunctionalityLevelInfoLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FunctionalityLevelInfoLabel.Location = new System.Drawing.Point(247, 52);
            this.FunctionalityLevelInfoLabel.Name = "FunctionalityLevelInfoLabel";
            this.FunctionalityLevelInfoLabel.Size = new System.Drawing.Size(271, 21);
            this.FunctionalityLevelInfoLabel.TabIndex = 16;
            this.FunctionalityLevelInfoLabel.Text = "TypeOfHardwareInfoLabel";
            this.FunctionalityLevelInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SWRevisionInfoLabel
            // 
            this.SWRevisionInfoLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SWRevisionInfoLabel.Location = new System.Drawing.Point(247, 16);
            this.SWRevisionInfoLabel.Name = "SWRevisionInfoLabel";
            this.SWRevisionInfoLabel.Size = new System.Drawing.Size(271, 20);
            this.SWRevisionInfoLabel.TabIndex = 15;
            this.SWRevisionInfoLabel.Text = "RevisionInfoLabel";
            this.SWRevisionInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConfigurationNameLabel
            // 
            this.ConfigurationNameLabel.Location = new System.Drawing.Point(20, 196);
            this.ConfigurationNameLabel.Name = "ConfigurationNameLabel";
            this.ConfigurationNameLabel.Size = new System.Drawing.Size(152, 21);
            this.ConfigurationNameLabel.TabIndex = 14;
            this.ConfigurationNameLabel.Text = "Configuration name";
            this.ConfigurationNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ConfigurationNameLabel.Click += new System.EventHandler(this.ConfigurationNameLabel_Click);
            // 
            // RearCommunicationLabel
            // 
            this.RearCommunicationLabel.Location = new System.Drawing.Point(20, 160);
            this.RearCommunicationLabel.Name = "RearCommunicationLabel";
            this.RearCommunicationLabel.Size = new System.Drawing.Size(152, 21);
            this.RearCommunicationLabel.TabIndex = 13;
            this.RearCommunicationLabel.Text = "Rear communication";
            this.RearCommunicationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OpticalConnectorLabel
            // 
            this.OpticalConnectorLabel.Location = new System.Drawing.Point(20, 124);
            this.OpticalConnectorLabel.Name = "OpticalConnectorLabel";
            this.OpticalConnectorLabel.Size = new System.Drawing.Size(152, 20);
            this.OpticalConnectorLabel.TabIndex = 11;
            this.OpticalConnectorLabel.Text = "Optical connector type";
            this.OpticalConnectorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PowerSupplyLabel
            // 
            this.PowerSupplyLabel.Location = new System.Drawing.Point(20, 88);
            this.PowerSupplyLabel.Name = "PowerSupplyLabel";
            this.PowerSupplyLabel.Size = new System.Drawing.Size(152, 21);
            this.PowerSupplyLabel.TabIndex = 9;
            this.PowerSupplyLabel.Text = "Power supply";
            this.PowerSupplyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TypeOfHardwareLabel
            // 
            this.TypeOfHardwareLabel.Location = new System.Drawing.Point(20, 52);
            this.TypeOfHardwareLabel.Name = "TypeOfHardwareLabel";
            this.TypeOfHardwareLabel.Size = new System.Drawing.Size(152, 21);
            this.TypeOfHardwareLabel.TabIndex = 8;
            this.TypeOfHardwareLabel.Text = "Type of hardware";
            this.TypeOfHardwareLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RevisionLabel
            // 
            this.RevisionLabel.Location = new System.Drawing.Point(20, 16);
            this.RevisionLabel.Name = "RevisionLabel";
            this.RevisionLabel.Size = new System.Drawing.Size(152, 20);
            this.RevisionLabel.TabIndex = 7;
            this.RevisionLabel.Text = "Revision";
            this.RevisionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConfigurationNameCombo
            // 
            this.ConfigurationNameCombo.Location = new System.Drawing.Point(176, 196);
            this.ConfigurationNameCombo.Name = "ConfigurationNameCombo";
            this.ConfigurationNameCombo.Size = new System.Drawing.Size(56, 21);
            this.ConfigurationNameCombo.TabIndex = 6;
            this.ConfigurationNameCombo.SelectedIndexChanged += new System.EventHandler(this.ConfigurationNameCombo_SelectedIndexChanged);
            this.ConfigurationNameCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ConfigurationNameCombo_KeyPressed);
            // 
            // RearCommunicationCombo
            // 
            this.RearCommunicationCombo.Location = new System.Drawing.Point(176, 160);
            this.RearCommunicationCombo.Name = "RearCommunicationCombo";
            this.RearCommunicationCombo.Size = new System.Drawing.Size(56, 21);
            this.RearCommunicationCombo.TabIndex = 5;
            this.RearCommunicationCombo.SelectedIndexChanged += new System.EventHandler(this.RearCommunicationCombo_SelectedIndexChanged);
            this.RearCommunicationCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RearCommunicationCombo_KeyPressed);
            // 
            // OpticalConnectorCombo
            // 
            this.OpticalConnectorCombo.Location = new System.Drawing.Point(176, 124);
            this.OpticalConnectorCombo.Name = "OpticalConnectorCombo";
            this.OpticalConnectorCombo.Size = new System.Drawing.Size(56, 21);
            this.OpticalConnectorCombo.TabIndex = 3;
            this.OpticalConnectorCombo.SelectedIndexChanged += new System.EventHandler(this.OpticalConnectorCombo_SelectedIndexChanged);
            this.OpticalConnectorCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OpticalConnectorCombo_KeyPressed);
            // 
            // PowerSupplyCombo
            // 
            this.PowerSupplyCombo.Location = new System.Drawing.Point(176, 88);
            this.PowerSupplyCombo.Name = "PowerSupplyCombo";
            this.PowerSupplyCombo.Size = new System.Drawing.Size(56, 21);
            this.PowerSupplyCombo.TabIndex = 2;
            this.PowerSupplyCombo.SelectedIndexChanged += new System.EventHandler(this.PowerSupplyCombo_SelectedIndexChanged);
            this.PowerSupplyCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PowerSupplyCombo_KeyPressed);
            // 
            // TypeOfHardwareCombo
            // 
            this.TypeOfHardwareCombo.Location = new System.Drawing.Point(176, 52);
            this.TypeOfHardwareCombo.Name = "TypeOfHardwareCombo";
            this.TypeOfHardwareCombo.Size = new System.Drawing.Size(56, 21);
            this.TypeOfHardwareCombo.TabIndex = 1;
            this.TypeOfHardwareCombo.SelectedIndexChanged += new System.EventHandler(this.TypeOfHardwareCombo_SelectedIndexChanged);
            this.TypeOfHardwareCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TypeOfHardwareCombo_KeyPressed);
            // 
            // RevisionCombo
            // 
            this.RevisionCombo.Location = new System.Drawing.Point(176, 16);
            this.RevisionCombo.Name = "RevisionCombo";
            this.RevisionCombo.Size = new System.Drawing.Size(56, 21);
            this.RevisionCombo.TabIndex = 0;
            this.RevisionCombo.SelectedIndexChanged += new System.EventHandler(this.RevisionCombo_SelectedIndexChanged);
            this.RevisionCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RevisionCombo_KeyPressed);
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.ConfigurationRevisionTextBox);
            this.panel13.Controls.Add(this.DisplayLanguageTextBox);
            this.panel13.Controls.Add(this.ScanOrderNumberButton);
            this.panel13.Controls.Add(this.ConfigurationNameTextBox);
            this.panel13.Controls.Add(this.RearCommunicationTextBox);
            this.panel13.Controls.Add(this.OpticalConnectorTextBox);
            this.panel13.Controls.Add(this.PowerSupplyTextBox);
            this.panel13.Controls.Add(this.TypeOfHardwareTextBox);
            this.panel13.Controls.Add(this.Revision_TextBox);
            this.panel13.Controls.Add(this.OrderNumberStringLabel);
            this.panel13.Controls.Add(this.FeederTerminalTypeTextBox);
            this.panel13.Controls.Add(this.OrderNumberLabel);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel13.DockPadding.Left = 8;
            this.panel13.DockPadding.Top = 8;
            this.panel13.Location = new System.Drawing.Point(0, 0);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(442, 83);
            this.panel13.TabIndex = 1;
            this.panel13.Paint += new System.Windows.Forms.PaintEventHandler(this.panel13_Paint);
            // 
            // ConfigurationRevisionTextBox
            // 
            this.ConfigurationRevisionTextBox.Location = new System.Drawing.Point(440, 48);
            this.ConfigurationRevisionTextBox.Name = "ConfigurationRevisionTextBox";
            this.ConfigurationRevisionTextBox.Size = new System.Drawing.Size(24, 21);
            this.ConfigurationRevisionTextBox.TabIndex = 13;
            this.ConfigurationRevisionTextBox.Text = "";
            this.ConfigurationRevisionTextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.ConfigurationRevisionTextBox.TextChanged += new System.EventHandler(this.ConfigurationRevisionTextBox_TextChanged);
            this.ConfigurationRevisionTextBox.Enter += new System.EventHandler(this.ConfigurationRevisionTextBox_Enter);
            // 
            // DisplayLanguageTextBox
            // 
            this.DisplayLanguageTextBox.Location = new System.Drawing.Point(472, 48);
            this.DisplayLanguageTextBox.Name = "DisplayLanguageTextBox";
            this.DisplayLanguageTextBox.Size = new System.Drawing.Size(27, 21);
            this.DisplayLanguageTextBox.TabIndex = 14;
            this.DisplayLanguageTextBox.Text = "";
            this.DisplayLanguageTextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.DisplayLanguageTextBox.TextChanged += new System.EventHandler(this.DisplayLanguageTextBox_TextChanged);
            this.DisplayLanguageTextBox.Enter += new System.EventHandler(this.DisplayLanguageTextBox_Enter);
            // 
            // ScanOrderNumberButton
            // 
            this.ScanOrderNumberButton.Location = new System.Drawing.Point(512, 47);
            this.ScanOrderNumberButton.Name = "ScanOrderNumberButton";
            this.ScanOrderNumberButton.Size = new System.Drawing.Size(80, 21);
            this.ScanOrderNumberButton.TabIndex = 11;
            this.ScanOrderNumberButton.Text = "Scan";
            this.ScanOrderNumberButton.Click += new System.EventHandler(this.ScanOrderNumberButton_Click);
            // 
            // ConfigurationNameTextBox
            // 
            this.ConfigurationNameTextBox.Location = new System.Drawing.Point(397, 48);
            this.ConfigurationNameTextBox.Name = "ConfigurationNameTextBox";
            this.ConfigurationNameTextBox.Size = new System.Drawing.Size(33, 21);
            this.ConfigurationNameTextBox.TabIndex = 10;
            this.ConfigurationNameTextBox.Text = "";
            this.ConfigurationNameTextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.ConfigurationNameTextBox.TextChanged += new System.EventHandler(this.ConfigurationNameTextBox_TextChanged);
            this.ConfigurationNameTextBox.Enter += new System.EventHandler(this.ConfigurationNameTextBox_Enter);
            // 
            // RearCommunicationTextBox
            // 
            this.RearCommunicationTextBox.Location = new System.Drawing.Point(364, 48);
            this.RearCommunicationTextBox.Name = "RearCommunicationTextBox";
            this.RearCommunicationTextBox.Size = new System.Drawing.Size(23, 21);
            this.RearCommunicationTextBox.TabIndex = 9;
            this.RearCommunicationTextBox.Text = "";
            this.RearCommunicationTextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.RearCommunicationTextBox.TextChanged += new System.EventHandler(this.RearCommunicationTextBox_TextChanged);
            this.RearCommunicationTextBox.Enter += new System.EventHandler(this.RearCommunicationTextBox_Enter);
            // 
            // OpticalConnectorTextBox
            // 
            this.OpticalConnectorTextBox.Location = new System.Drawing.Point(333, 48);
            this.OpticalConnectorTextBox.Name = "OpticalConnectorTextBox";
            this.OpticalConnectorTextBox.Size = new System.Drawing.Size(22, 21);
            this.OpticalConnectorTextBox.TabIndex = 8;
            this.OpticalConnectorTextBox.Text = "";
            this.OpticalConnectorTextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.OpticalConnectorTextBox.TextChanged += new System.EventHandler(this.OpticalConnectorTextBox_TextChanged);
            this.OpticalConnectorTextBox.Enter += new System.EventHandler(this.OpticalConnectorTextBox_Enter);
            // 
            // PowerSupplyTextBox
            // 
            this.PowerSupplyTextBox.Location = new System.Drawing.Point(302, 48);
            this.PowerSupplyTextBox.Name = "PowerSupplyTextBox";
            this.PowerSupplyTextBox.Size = new System.Drawing.Size(22, 21);
            this.PowerSupplyTextBox.TabIndex = 7;
            this.PowerSupplyTextBox.Text = "";
            this.PowerSupplyTextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.PowerSupplyTextBox.TextChanged += new System.EventHandler(this.PowerSupplyTextBox_TextChanged);
            this.PowerSupplyTextBox.Enter += new System.EventHandler(this.PowerSupplyTextBox_Enter);
            // 
            // TypeOfHardwareTextBox
            // 
            this.TypeOfHardwareTextBox.Location = new System.Drawing.Point(272, 48);
            this.TypeOfHardwareTextBox.Name = "TypeOfHardwareTextBox";
            this.TypeOfHardwareTextBox.Size = new System.Drawing.Size(21, 21);
            this.TypeOfHardwareTextBox.TabIndex = 6;
            this.TypeOfHardwareTextBox.Text = "";
            this.TypeOfHardwareTextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.TypeOfHardwareTextBox.TextChanged += new System.EventHandler(this.TypeOfHardwareTextBox_TextChanged);
            this.TypeOfHardwareTextBox.Enter += new System.EventHandler(this.TypeOfHardwareTextBox_Enter);
            // 
            // Revision_TextBox
            // 
            this.Revision_TextBox.Location = new System.Drawing.Point(241, 48);
            this.Revision_TextBox.Name = "Revision_TextBox";
            this.Revision_TextBox.Size = new System.Drawing.Size(21, 21);
            this.Revision_TextBox.TabIndex = 5;
            this.Revision_TextBox.Text = "";
            this.Revision_TextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.Revision_TextBox.TextChanged += new System.EventHandler(this.Revision_TextBox_TextChanged);
            this.Revision_TextBox.Enter += new System.EventHandler(this.Revision_TextBox_Enter);
            // 
            // OrderNumberStringLabel
            // 
            this.OrderNumberStringLabel.Location = new System.Drawing.Point(8, 44);
            this.OrderNumberStringLabel.Name = "OrderNumberStringLabel";
            this.OrderNumberStringLabel.Size = new System.Drawing.Size(88, 24);
            this.OrderNumberStringLabel.TabIndex = 2;
            this.OrderNumberStringLabel.Text = "Order number";
            this.OrderNumberStringLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FeederTerminalTypeTextBox
            // 
            this.FeederTerminalTypeTextBox.Location = new System.Drawing.Point(176, 48);
            this.FeederTerminalTypeTextBox.Name = "FeederTerminalTypeTextBox";
            this.FeederTerminalTypeTextBox.Size = new System.Drawing.Size(56, 21);
            this.FeederTerminalTypeTextBox.TabIndex = 1;
            this.FeederTerminalTypeTextBox.Text = "";
            this.FeederTerminalTypeTextBox.OnPasteEvent += new ObjectTypeWizardREX.WTextBox.PasteEvent(this.OrderNumberPasteEvent);
            this.FeederTerminalTypeTextBox.TextChanged += new System.EventHandler(this.FeederTerminalTypeTextBox_TextChanged);
            this.FeederTerminalTypeTextBox.Enter += new System.EventHandler(this.FeederTerminalTypeTextBox_Enter);
            // 
            // OrderNumberLabel
            // 
            this.OrderNumberLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.OrderNumberLabel.Location = new System.Drawing.Point(8, 8);
            this.OrderNumberLabel.Name = "OrderNumberLabel";
            this.OrderNumberLabel.Size = new System.Drawing.Size(434, 31);
            this.OrderNumberLabel.TabIndex = 0;
            this.OrderNumberLabel.Text = "The following order number has been detected. You can still modify it from the co" +
    "mboboxes bellow.";
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Location = new System.Drawing.Point(136, 0);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.TabIndex = 1;
            // 
            // panel6
            // 
            this.panel6.Location = new System.Drawing.Point(16, 64);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(376, 104);
            this.panel6.TabIndex = 3;
            // 
            // ImportARFile
            // 
            this.ImportARFile.CaptionTitle = "Generate IED functionality";
            this.ImportARFile.Controls.Add(this.panel1);
            this.ImportARFile.FullPage = false;
            this.ImportARFile.InactiveBackColor = System.Drawing.Color.Empty;
            this.ImportARFile.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.ImportARFile.InactiveTextColor = System.Drawing.Color.Empty;
            this.ImportARFile.Location = new System.Drawing.Point(0, 0);
            this.ImportARFile.Name = "ImportARFile";
            this.ImportARFile.SelectBackColor = System.Drawing.Color.Empty;
            this.ImportARFile.Selected = false;
            this.ImportARFile.SelectTextBackColor = System.Drawing.Color.Empty;
            this.ImportARFile.SelectTextColor = System.Drawing.Color.Empty;
            this.ImportARFile.Size = new System.Drawing.Size(442, 176);
            this.ImportARFile.SubTitle = "Generate IED functionality";
            this.ImportARFile.TabIndex = 7;
            this.ImportARFile.ToolTip = "Page";
            this.ImportARFile.Visible = false;
            this.ImportARFile.Enter += new System.EventHandler(this.ImportARFile_Enter);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ImportConfigurationButton);
            this.panel1.Controls.Add(this.ImportPreConfigInfoLabel);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(408, 152);
            this.panel1.TabIndex = 2;
            // 
            // ImportConfigurationButton
            // 
            this.ImportConfigurationButton.Location = new System.Drawing.Point(320, 56);
            this.ImportConfigurationButton.Name = "ImportConfigurationButton";
            this.ImportConfigurationButton.Size = new System.Drawing.Size(64, 24);
            this.ImportConfigurationButton.TabIndex = 3;
            this.ImportConfigurationButton.Text = "Generate";
            this.ImportConfigurationButton.Click += new System.EventHandler(this.ImportConfigurationButton_Click);
            // 
            // ImportPreConfigInfoLabel
            // 
            this.ImportPreConfigInfoLabel.Location = new System.Drawing.Point(56, 56);
            this.ImportPreConfigInfoLabel.Name = "ImportPreConfigInfoLabel";
            this.ImportPreConfigInfoLabel.Size = new System.Drawing.Size(248, 24);
            this.ImportPreConfigInfoLabel.TabIndex = 2;
            this.ImportPreConfigInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MMIFileDownload
            // 
            this.MMIFileDownload.CaptionTitle = "Generate IED functionality";
            this.MMIFileDownload.Controls.Add(this.RelayFunctionalityScanPanel);
            this.MMIFileDownload.FullPage = false;
            this.MMIFileDownload.InactiveBackColor = System.Drawing.Color.Empty;
            this.MMIFileDownload.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.MMIFileDownload.InactiveTextColor = System.Drawing.Color.Empty;
            this.MMIFileDownload.Location = new System.Drawing.Point(0, 0);
            this.MMIFileDownload.Name = "MMIFileDownload";
            this.MMIFileDownload.SelectBackColor = System.Drawing.Color.Empty;
            this.MMIFileDownload.Selected = false;
            this.MMIFileDownload.SelectTextBackColor = System.Drawing.Color.Empty;
            this.MMIFileDownload.SelectTextColor = System.Drawing.Color.Empty;
            this.MMIFileDownload.Size = new System.Drawing.Size(442, 176);
            this.MMIFileDownload.SubTitle = "Generate IED functionality";
            this.MMIFileDownload.TabIndex = 8;
            this.MMIFileDownload.ToolTip = "Page";
            this.MMIFileDownload.Visible = false;
            this.MMIFileDownload.Enter += new System.EventHandler(this.MMIFileDownload_Enter);
            // 
            // RelayFunctionalityScanPanel
            // 
            this.RelayFunctionalityScanPanel.Controls.Add(this.MMIFileDownloadResultLabel);
            this.RelayFunctionalityScanPanel.Controls.Add(this.RealyFunctionalityScanInfoLabel);
            this.RelayFunctionalityScanPanel.Controls.Add(this.ReadMMIFileButton);
            this.RelayFunctionalityScanPanel.Location = new System.Drawing.Point(0, 8);
            this.RelayFunctionalityScanPanel.Name = "RelayFunctionalityScanPanel";
            this.RelayFunctionalityScanPanel.Size = new System.Drawing.Size(408, 152);
            this.RelayFunctionalityScanPanel.TabIndex = 0;
            // 
            // MMIFileDownloadResultLabel
            // 
            this.MMIFileDownloadResultLabel.Location = new System.Drawing.Point(8, 80);
            this.MMIFileDownloadResultLabel.Name = "MMIFileDownloadResultLabel";
            this.MMIFileDownloadResultLabel.Size = new System.Drawing.Size(304, 56);
            this.MMIFileDownloadResultLabel.TabIndex = 2;
            // 
            // RealyFunctionalityScanInfoLabel
            // 
            this.RealyFunctionalityScanInfoLabel.Location = new System.Drawing.Point(8, 16);
            this.RealyFunctionalityScanInfoLabel.Name = "RealyFunctionalityScanInfoLabel";
            this.RealyFunctionalityScanInfoLabel.Size = new System.Drawing.Size(304, 32);
            this.RealyFunctionalityScanInfoLabel.TabIndex = 0;
            this.RealyFunctionalityScanInfoLabel.Text = "Wizard is now ready  to start the scanning of  the functionality from the relay. " +
    "";
            // 
            // ReadMMIFileButton
            // 
            this.ReadMMIFileButton.Location = new System.Drawing.Point(320, 16);
            this.ReadMMIFileButton.Name = "ReadMMIFileButton";
            this.ReadMMIFileButton.Size = new System.Drawing.Size(80, 24);
            this.ReadMMIFileButton.TabIndex = 1;
            this.ReadMMIFileButton.Text = "Start scan";
            this.ReadMMIFileButton.Click += new System.EventHandler(this.ReadMMIFileButton_Click);
            // 
            // SetupComplete
            // 
            this.SetupComplete.CaptionTitle = "Setup complete";
            this.SetupComplete.Controls.Add(this.SetupCompleteLabel);
            this.SetupComplete.FullPage = false;
            this.SetupComplete.InactiveBackColor = System.Drawing.Color.Empty;
            this.SetupComplete.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.SetupComplete.InactiveTextColor = System.Drawing.Color.Empty;
            this.SetupComplete.Location = new System.Drawing.Point(0, 0);
            this.SetupComplete.Name = "SetupComplete";
            this.SetupComplete.SelectBackColor = System.Drawing.Color.Empty;
            this.SetupComplete.Selected = false;
            this.SetupComplete.SelectTextBackColor = System.Drawing.Color.Empty;
            this.SetupComplete.SelectTextColor = System.Drawing.Color.Empty;
            this.SetupComplete.Size = new System.Drawing.Size(442, 176);
            this.SetupComplete.SubTitle = "Setup complete";
            this.SetupComplete.TabIndex = 9;
            this.SetupComplete.ToolTip = "Page";
            this.SetupComplete.Visible = false;
            this.SetupComplete.Enter += new System.EventHandler(this.SetupComplete_Enter);
            // 
            // SetupCompleteLabel
            // 
            this.SetupCompleteLabel.Location = new System.Drawing.Point(64, 72);
            this.SetupCompleteLabel.Name = "SetupCompleteLabel";
            this.SetupCompleteLabel.Size = new System.Drawing.Size(272, 32);
            this.SetupCompleteLabel.TabIndex = 0;
            this.SetupCompleteLabel.Text = "The setup is now complete.";
            this.SetupCompleteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ObjectTypeWizardMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.CornflowerBlue;
            this.ClientSize = new System.Drawing.Size(442, 286);
            this.Controls.Add(this.hScrollBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ObjectTypeWizardMain";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ObjectTypeWizardMain_Load);
            this.Controls.SetChildIndex(this.hScrollBar1, 0);
            this.Controls.SetChildIndex(this.wizardControl, 0);
            this.OnlineOffline.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ConfigurationModeGroup.ResumeLayout(false);
            this.ConfiguratioModePanel.ResumeLayout(false);
            this.OrderNumberSelection.ResumeLayout(false);
            this.OrderNumberGroup.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.ImportARFile.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.MMIFileDownload.ResumeLayout(false);
            this.RelayFunctionalityScanPanel.ResumeLayout(false);
            this.SetupComplete.ResumeLayout(false);
            this.ResumeLayout(false);

        }




        #endregion

		#region Interface Implementations

		/// <summary>
		/// Builds the page array with the communication pages merged in, puts the same pages into
		/// this dialog's own wizard control and returns the array. The offset tables used by Next
		/// are created here too, so this must run before any navigation.
		/// </summary>
		public Crownwood.DotNetMagic.Controls.WizardPage[] GetWizardPages()
		{
			InitializeWizardPageArray();
			AddWizardPagesToWizardControl();

			return wizardPages;
		}

		/// <summary>
		/// Stores the host control and subscribes the navigation handlers; SetTargetObject uses
		/// this control, so this call must come first.
		/// </summary>
		public void SetWizardControl(IPCMConfigurationWizardControl wizardControl)
		{
			parentWizard = wizardControl;
			parentWizard.NextClick += new CancelEventHandler(this.wizardControl_NextClick);
			parentWizard.BackClick += new CancelEventHandler(this.wizardControl_BackClick);
			parentWizard.FinishClick += new EventHandler(this.wizardControl_FinishClick);

            // The communication wizard drives the same host control, so its pages get the same
            // buttons and events.
            communicationWizard.SetWizardControl(parentWizard);

			// Finish stays hidden until SetupComplete_Enter shows it.
			parentWizard.ShowFinishButton = Status.No;
		}

		/// <summary>
		/// Stores the target object, its data object and its data folder, passes the object to the
		/// communication wizard, sets the title and runs Init; nso.PCMObjectType must be set,
		/// because Init reads its name.
		/// </summary>
		public void SetTargetObject(IPCMNavigatorStructureObject nso)
		{
			this.nso = nso;
            // Dso is cast to the concrete type; GetProtocol relies on the same cast.
            if (nso.Dso != null)
                this.dso = (DataStructureObject)nso.Dso;
            if (nso.Kernel != null)
                this.PCMDataLocation = nso.Kernel.PCMDataLocation;

            communicationWizard.SetTargetObject(nso);

			// The title is the object's caption followed by the localized word for wizard.
			if(nso.Caption!=null)
				parentWizard.Title=nso.Caption+" "+resourceManager.GetString("wizard");



			Init();

		}

		#endregion
		#region Event handling

        #region Basic wizard functionality

        /// <summary>
        /// Moves forward, jumping past pages according to the active path's offset table and
        /// recording the page it leaves so that Back can return to it.
        /// </summary>
        private void wizardControl_NextClick(object sender, CancelEventArgs e)
		{	
			// The sender is the wizard control that raised the event, and its SelectedIndex is the
			// page being left.
			WizardControl wizard = (WizardControl) sender;
			if(onlinePathSelected)
			{
				// The title is updated on every Next to show which path is active.
				wizard.Title  = resourceManager.GetString("onlineconfigurationwizard");
				// step is the page index that Next would reach after applying this page's offset.
				int step	= wizard.SelectedIndex + WizardPageOnlineOffsetValues[wizard.SelectedIndex] + 1;
				// Steps inside the communication pages are left to the default Next behaviour;
				// every other step moves by the offset, and the start page is pushed so Back can
				// return to it.
				if(step > 1 && step <= importedWizardPages.GetLength(0))
				{
				    
				}
				else
				{
					BackIndex.Push(wizard.SelectedIndex);
					// Example with three communication pages on the online path: from index 3 the
					// offset is 0, so step 4 lies outside 2..3; the wizard pushes 3 and moves to
					// index 4 itself.
					wizard.SelectedIndex += WizardPageOnlineOffsetValues[wizard.SelectedIndex] + 1;
					// Cancelling the event stops the control from adding its own one-page step on
					// top of the jump just made.
					e.Cancel = true;
				}
			}
			else
			{
				wizard.Title = resourceManager.GetString("offlineconfigurationwizard");
				// Offline example with three communication pages: from index 0 the offset is 3,
				// giving step 4, which is outside 2..3, so 0 is pushed and index 4 is selected.
				int step  = wizard.SelectedIndex + WizardPageOfflineOffsetValues[wizard.SelectedIndex] + 1;
				if(step > 1 && step <= importedWizardPages.GetLength(0))
				{
					
				}
				else
				{
					BackIndex.Push(wizard.SelectedIndex);
					wizard.SelectedIndex += WizardPageOfflineOffsetValues[wizard.SelectedIndex] + 1;
					e.Cancel = true;
				}
			}
		}

		private void wizardControl_BackClick(object sender, CancelEventArgs e)
		{
			// The sender is the wizard control, and its SelectedIndex is the page on which Back
			// was pressed.
			WizardControl wizardControl = (WizardControl) sender;
			// Back inside the communication pages uses the default behaviour; every other page
			// returns to the index pushed by Next, and an empty stack makes Pop throw.
			if(wizardControl.SelectedIndex > 1 && wizardControl.SelectedIndex <= importedWizardPages.GetLength(0))
			{
				
			}
			else
			{
				// The popped index may be several pages back, as after an offline jump from page 0
				// over the communication pages.
				wizardControl.SelectedIndex = (int) BackIndex.Pop();
		  		e.Cancel = true;
			}
			// Landing on the last page turns the Finish button off and Next back on.
			if(wizardControl.SelectedIndex == wizardControl.WizardPages.Count - 1)
			{
				parentWizard.ShowFinishButton = Status.No;
				parentWizard.EnableBackButton = Status.Yes;
				parentWizard.ShowNextButton = Status.Yes;
			}
		}

		/// <summary>
		/// Writes the current order number to the target object when the user finishes.
		/// </summary>
		private void wizardControl_FinishClick(object sender, EventArgs e)
		{	
			SetObjectsOrderNumber();
		}

        #endregion

        #region Wizard OnlineOffline page

        /// <summary>
        /// Both handlers run on a switch, one for the button turned off and one for the button
        /// turned on, and both set the same result.
        /// </summary>
        private void OfflineConfigurationRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			// The two radio buttons share onlinePathSelected; each handler sets it from its own
			// Checked value.
			onlinePathSelected	= !((RadioButton) sender).Checked;
		}

        private void OnlineConfigurationRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            // Switching paths marks the other path for a full reset on its next visit to the order
            // number page.
            onlinePathSelected = ((RadioButton) sender).Checked;
            Console.WriteLine("onlinePathSelected: " + onlinePathSelected);
            if (onlinePathSelected)
                OfflinePathNotInitialized = true;
            else
                OnlinePathNotInitialized = true;
        }

        /// <summary>
        /// Shows the wait cursor only while the blocking identification read runs.
        /// </summary>
        private void ScanOrderNumberButton_Click(object sender, System.EventArgs e)
        {
            SetWaitCursor(true);
            ReadIEDIdentificationParameters();
            SetWaitCursor(false);
        }

        /// <summary>
        /// Writes IEDType back with its current value, then runs the configuration download; the
        /// wait cursor covers the blocking socket work.
        /// </summary>
        private void ReadMMIFileButton_Click(object sender, System.EventArgs e)
        {
            if (nso.Dso != null && nso.Dso.HasProperty("IEDType"))
                nso.Dso.SetPropertyValue("IEDType", nso.Dso.GetPropertyValue("IEDType"));
                      
            SetWaitCursor(true);
            ReadIEDConfigurationType();
            SetWaitCursor(false);


        }

        /// <summary>
        /// IEC61850 protocols take the FTP download path; any other protocol stores the order
        /// number and runs the object type's import verbs.
        /// </summary>
        private void ImportAR_Click(object sender, System.EventArgs e)
        {
            if (nso.Dso != null && nso.Dso.HasProperty("IEDType"))
                nso.Dso.SetPropertyValue("IEDType", nso.Dso.GetPropertyValue("IEDType"));

            if (GetProtocol(nso).StartsWith("IEC61850"))
            {
                SetWaitCursor(true);
                ReadIEDConfigurationType();
                SetWaitCursor(false);

            }
            else
            {


                PCMVerbCollection Verbs = new PCMVerbCollection();
                if (nso.PCMObjectType != null)
                {

                    

                    Verbs = nso.PCMObjectType.GetVerbs(nso);
                    // The order number is stored before the verbs run, so they see the current
                    // selection.
                    SetObjectsOrderNumber();
                    try
                    {
                        // Every verb whose text starts with WizardImportVerb is run; an exception
                        // from any of them stops the loop and is shown to the user.
                        foreach (PCMVerb verb in (ArrayList)nso.PCMObjectType.GetVerbs(nso))
                        {
                            if (verb.Text.StartsWith("WizardImportVerb"))
                                verb.PerformClick(nso);
                        }
                    }
                    catch (Exception exc)
                    {

                        MessageBox.Show(exc.Message);


                    }
                }
                else
                    new PCMToolMessage(resourceManager.GetString("incompleteNso"), Category.WORNING);
            }

            // Next is enabled after the attempt, whether or not it succeeded.
            parentWizard.EnableNextButton = Status.Yes;
        }

        /// <summary>
        /// The FTP download runs only for IEC61850 on the online path; offline IEC61850 and all
        /// other protocols run the import verbs instead, and unlike ImportAR_Click this handler
        /// does not store the order number first.
        /// </summary>
        private void ImportConfigurationButton_Click(object sender, System.EventArgs e)
        {
            if (GetProtocol(nso).StartsWith("IEC61850") && onlinePathSelected)
            {
                SetWaitCursor(true);
                ReadIEDConfigurationType();
                SetWaitCursor(false);
            }
            else
            {
                PCMVerbCollection Verbs = new PCMVerbCollection();
                if (nso.PCMObjectType != null)
                {
                    Verbs = nso.PCMObjectType.GetVerbs(nso);
                    try
                    {
                        foreach (PCMVerb verb in (ArrayList)nso.PCMObjectType.GetVerbs(nso))
                        {
                            if (verb.Text.StartsWith("WizardImportVerb"))
                                verb.PerformClick(nso);
                        }
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
                else
                    new PCMToolMessage(resourceManager.GetString("incompleteNso"), Category.WORNING);
            }
        }


        #endregion

		#region Events on WizardComboBox
        /// <summary>
        /// Reacts to a new configuration name: builds the IED key, reloads every value list for it,
        /// and then restores the user's earlier choices where the new lists still allow them.
        /// </summary>
        private void ConfigurationNameCombo_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			// The index is stored before the lists are rebuilt; the configuration name list itself
			// is not cleared below, so the index stays meaningful.
			orderNumber.ConfigurationNames	= ((ComboBox) sender).SelectedIndex;
            // Stays empty when no hardware type is selected, which makes GetTypeOfHardware return
            // an empty word.
            string typeOfHardware = "";
            if (TypeOfHardwareCombo.SelectedItem != null)
            {
                typeOfHardware = TypeOfHardwareCombo.SelectedItem.ToString();

            }
            // Here too true means invalid: an unknown IED key falls back to a hardware type taken
            // from the configuration name, with H01 mapped to the S hardware type.
            if (orderNumber.CheckFieldValidity(OrderNumber.FieldType.IED, "REX521_" + GetTypeOfHardware(typeOfHardware) + "_" + ((ComboBox)sender).SelectedItem.ToString()))
            {
                if (((ComboBox)sender).SelectedItem.ToString() == "H01") typeOfHardware = "S";
                else typeOfHardware = ConfigurationNameCombo.Text.Substring(0, 1);
            }
            // Example: hardware "M" and name "M02" give the key with the word "Medium" followed by
            // "_M02".
            sIED = "REX521_" + GetTypeOfHardware(typeOfHardware) + "_" + ((ComboBox)sender).SelectedItem.ToString();

            // The combo texts are saved now because the clearing below wipes them.
            string revision              = RevisionCombo.Text;
            string powerSupply           = PowerSupplyCombo.Text;
            string opticalConnector      = OpticalConnectorCombo.Text;
            string rearCommunication     = RearCommunicationCombo.Text;
			string configurationRevision = ConfigurationRevisionCombo.Text;
			string displayLanguage = DisplayLanguageCombo.Text;

			// The earlier selections are saved before all combos are cleared and then written back
			// after ProcessXML reloads the lists for the new IED.
			ClearOrderNumberTextFields();
			// Every value combo except the configuration name list is emptied, so ProcessXML can
			// append fresh lists.
			RevisionCombo.Items.Clear();
			TypeOfHardwareCombo.Items.Clear();
			PowerSupplyCombo.Items.Clear();
			OpticalConnectorCombo.Items.Clear();
			RearCommunicationCombo.Items.Clear();
			ConfigurationRevisionCombo.Items.Clear();
            DisplayLanguageCombo.Items.Clear();

            RevisionCombo.Text = "";
			TypeOfHardwareCombo.Text = "";
			PowerSupplyCombo.Text = "";
			OpticalConnectorCombo.Text = "";
			RearCommunicationCombo.Text = "";
			ConfigurationRevisionCombo.Text = "";
			DisplayLanguageCombo.Text = "";

			ClearOrderNumberInfoLabels();

			// Loads the lists for the new sIED and appends them to the combos just cleared.
			ProcessXML();

			try
			{
                string[] listedRevisions;
                // The revision list for the new key is read directly to decide which revision to
                // restore.
                wizardXML.ReadValues(sIED, "Revision", out listedRevisions);
                
				int i = 0 ;
				for(i=0; i <listedRevisions.Length; i++)
				{
                    if (revision == listedRevisions[i])
                        break;
				}

				// When the earlier revision is not listed for the new IED, the last listed
				// revision is used; an empty list makes the index -1 and the catch skips it.
				if(i>=listedRevisions.Length )
					Revision_TextBox.Text = listedRevisions[listedRevisions.Length-1];
				else
					Revision_TextBox.Text = revision;
			}
			catch{}
			// Each restore has its own try block, so a failing text box handler does not stop the
			// remaining fields.
			try
			{
                // The hardware type written here may be the fallback letter chosen above rather
                // than the earlier selection.
                TypeOfHardwareTextBox.Text	= typeOfHardware;
			}
			catch{}
			try
			{
				PowerSupplyTextBox.Text		= powerSupply;
			}
			catch{}
			try
			{
				OpticalConnectorTextBox.Text		= opticalConnector;
			}
			catch{}
			try
			{
				RearCommunicationTextBox.Text		= rearCommunication;
			}
			catch{}
			try
			{
				// Because CheckFieldValidity returns true for an invalid value, an earlier
				// configuration revision that is not valid for the new IED is replaced by the last
				// listed one.
				if(orderNumber.CheckFieldValidity(OrderNumber.FieldType.ConfigurationRevision, configurationRevision)
					&& ConfigurationRevisionCombo.Items.Count>0)
					ConfigurationRevisionCombo.SelectedIndex	= ConfigurationRevisionCombo.Items.Count-1;
				else	
					ConfigurationRevisionTextBox.Text   = configurationRevision;
			}
			catch{}
			try
			{
				DisplayLanguageTextBox.Text			= displayLanguage;
			}
			catch{}
			try	
			{
				// Writing a new name raises ConfigurationNameTextBox_TextChanged, which matches it
				// against the name list and re-checks validity.
				ConfigurationNameTextBox.Text		= ((ComboBox) sender).SelectedItem.ToString();
			}
			catch{}

			// The type text box handler forces this fixed text in any case.
			FeederTerminalTypeTextBox.Text = "REX521";
			SetWizardRelayImage();
			// Both flags are set directly, since a name picked from the list is taken as valid.
			ValidOrderNumberFields[(int) OrderNumber.FieldType.IED] = true;
			ValidOrderNumberFields[(int) OrderNumber.FieldType.ConfigurationName] = true;
			FiederTerminalTypeCombo.SelectedItem	= sIED;
		}

		/// <summary>
		/// Applies a chosen configuration revision: stores its index, shows the code in upper case
		/// with its description, and re-validates the field.
		/// </summary>
		private void ConfigurationRevisionCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			orderNumber.ConfigurationRevision	= ((ComboBox) sender).SelectedIndex;
			// The text box receives the code from the order number object, which raises its
			// TextChanged handler.
			ConfigurationRevisionTextBox.Text   = orderNumber.GetConfigurationRevision();
			ConfigurationRevisionInfoLabel.Text  = asConfigurationRevisionDescriptions[((ComboBox) sender).SelectedIndex];
			ConfigurationRevisionTextBox.Text	= ConfigurationRevisionTextBox.Text.ToUpper();
			CheckFieldValidity(OrderNumber.FieldType.ConfigurationRevision, ConfigurationRevisionCombo.Text);
		}

		private void FiederTerminalTypeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Applies a chosen revision and, if that revision is not listed for the current IED,
		/// searches the configuration names for one whose IED does list it.
		/// </summary>
		private void RevisionCombo_SelectedIndexChanged(object sender, System.EventArgs e) 
		{

			// SelectedIndex indexes asRevisions, since the combo was filled from that array.
			orderNumber.Revision	= ((ComboBox) sender).SelectedIndex;
			Revision_TextBox.Text   = orderNumber.GetRevision();
			SWRevisionInfoLabel.Text   = asRevisionDescriptions[((ComboBox) sender).SelectedIndex];

			// The combo text is rewritten from the upper-cased text box value, keeping the two in
			// step.
			RevisionCombo.Text		= Revision_TextBox.Text.ToUpper();
			CheckFieldValidity(OrderNumber.FieldType.Revision, RevisionCombo.Text);

            if (ConfigurationNameCombo.Text.Length > 0 && TypeOfHardwareCombo.Text.Length > 0)
			{
                int i = 0;
                string type = TypeOfHardwareCombo.Text;
                // Hardware "S" uses configuration names starting with "H", for example S with H02
                // gives "REX521_High_Sensor_H02".
                if (type == "S") type = "H";
				// The name's first letter is replaced by the hardware letter, so hardware "M" with
				// name "B02" gives "M02".
				string conf_name = type + ConfigurationNameCombo.Text.Substring(1);
                
                string ied_name = "REX521_" + GetTypeOfHardware(TypeOfHardwareCombo.Text) + "_" + conf_name;
                // Becomes true once a candidate key lists the current revision.
                bool done = false;
                                
                // If the current revision is not listed for this IED, each configuration name in
                // the combo is tried in turn.
                while (!done && i <= ConfigurationNameCombo.Items.Count)
                {
                    string[] listedRevisions;
                    wizardXML.ReadValues(ied_name, "Revision", out listedRevisions);
                    for (int j = 0; j < listedRevisions.Length; j++)
                    {
                        if (RevisionCombo.Text == listedRevisions[j])
                        {
                            done = true;
                            break;
                        }
                    }
                    // The first pass tests the derived name, and later passes try combo items 0 to
                    // Count - 1, so the loop runs at most Count + 1 times.
                    if (!done && i < ConfigurationNameCombo.Items.Count)
                    {

                        conf_name = ConfigurationNameCombo.Items[i].ToString();
                        // The hardware word for each candidate comes from the first letter of that
                        // name.
                        ied_name = "REX521_" + GetTypeOfHardware(conf_name.Substring(0, 1)) + "_" + conf_name;
                    }
                    i++;
                }

                // Without a match, the key and the name text stay as they were.
                if (done)
                {
                    sIED = ied_name;
                    FiederTerminalTypeCombo.SelectedItem = sIED;
                    ConfigurationNameTextBox.Text   = conf_name;
                }
                
            }
        }

        /// <summary>
        /// Applies a chosen hardware type and, when it is valid, adjusts the configuration name so
        /// that the resulting IED key exists.
        /// </summary>
        private void TypeOfHardwareCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			orderNumber.TypeOfHardware	= ((ComboBox) sender).SelectedIndex;
			TypeOfHardwareTextBox.Text   = orderNumber.GetTypeOfHardware();
			// FunctionalityLevelInfoLabel is the label that shows the hardware description.
			FunctionalityLevelInfoLabel.Text   = asTypeOfHardwareDescriptions[((ComboBox) sender).SelectedIndex];
            bool valid = CheckFieldValidity(OrderNumber.FieldType.TypeOfHardware, TypeOfHardwareCombo.Text);
			
            if(valid)
            {
                if (ConfigurationNameCombo.Text.Length > 0)
                {
                    // The fallback numbering starts at 1, so the first substitute name is the
                    // hardware letter followed by "01".
                    int i = 1;
                    string type = ((ComboBox)sender).SelectedItem.ToString();
                    if (type == "S") type = "H";
                    // The name keeps its digits and takes the new hardware letter, with S mapped
                    // to H.
                    string conf_name = type + ConfigurationNameCombo.Text.Substring(1);
                    string ied_name = "REX521_" + GetTypeOfHardware(((ComboBox)sender).SelectedItem.ToString()) + "_" + conf_name;

                    // Invalid keys are replaced by <type>01, <type>02 and so on until a valid one
                    // is found; if none is ever valid this loop does not end.
                    while (orderNumber.CheckFieldValidity(OrderNumber.FieldType.IED, ied_name))
                    {
                        conf_name = type + i.ToString("00");
                        ied_name = "REX521_" + GetTypeOfHardware(((ComboBox)sender).SelectedItem.ToString()) + "_" + conf_name;
                        i++;
                    }

                    // The key found, or the derived key if it was already valid, becomes the
                    // current IED.
                    sIED = ied_name;
                    FiederTerminalTypeCombo.SelectedItem = sIED;
                    ConfigurationNameTextBox.Text = conf_name;
                }
            }
        }

        /// <summary>
        /// Same pattern for the power supply (index, code, description, upper-cased combo text,
        /// validation); HWNumberInfoLabel shows this description.
        /// </summary>
        private void PowerSupplyCombo_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			orderNumber.PowerSupply	= ((ComboBox) sender).SelectedIndex;
			PowerSupplyTextBox.Text   = orderNumber.GetPowerSupply();
			HWNumberInfoLabel.Text   = asPowerSupplyDescriptions[((ComboBox) sender).SelectedIndex];

			PowerSupplyCombo.Text		= PowerSupplyTextBox.Text.ToUpper();
			CheckFieldValidity(OrderNumber.FieldType.PowerSupply, PowerSupplyCombo.Text);
		}

		/// <summary>
		/// Same pattern for the optical connector; AuxiliaryVoltageInfoLabel shows its description.
		/// </summary>
		private void OpticalConnectorCombo_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			orderNumber.OpticalConnector	= ((ComboBox) sender).SelectedIndex;
			OpticalConnectorTextBox.Text   = orderNumber.GetOpticalConnector();
			AuxiliaryVoltageInfoLabel.Text   = asOpticalConnectorDescriptions[((ComboBox) sender).SelectedIndex];

			OpticalConnectorCombo.Text		= OpticalConnectorTextBox.Text.ToUpper();
			CheckFieldValidity(OrderNumber.FieldType.OpticalConnector, OpticalConnectorCombo.Text);
		}

		/// <summary>
		/// Same pattern for rear communication, whose description goes to
		/// RearCommunicationInfoLabel.
		/// </summary>
		private void RearCommunicationCombo_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			orderNumber.RearCommunication	= ((ComboBox) sender).SelectedIndex;
			RearCommunicationTextBox.Text   = orderNumber.GetrearCommunication();
			RearCommunicationInfoLabel.Text   = asRearCommunicationDescriptions[((ComboBox) sender).SelectedIndex];

			RearCommunicationCombo.Text		= RearCommunicationTextBox.Text.ToUpper();
			CheckFieldValidity(OrderNumber.FieldType.RearCommunication, RearCommunicationCombo.Text);
		}

		/// <summary>
		/// Same pattern for the display language.
		/// </summary>
		private void DisplayLanguageCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			orderNumber.DisplayLanguage	= ((ComboBox) sender).SelectedIndex;
			DisplayLanguageTextBox.Text			= orderNumber.GetDisplayLanguage();
			DisplayLanguageInfoLabel.Text			= asDisplaylanguageDescriptions[((ComboBox) sender).SelectedIndex];
			DisplayLanguageCombo.Text				= DisplayLanguageTextBox.Text.ToUpper();
			CheckFieldValidity(OrderNumber.FieldType.DisplayLanguage, DisplayLanguageCombo.Text);
		}
		#endregion

			#region Events on WizardComboBox keypress
		/// <summary>
		///  Event to move to items in Revision wizardcombobox.
		/// </summary>
		private void RevisionCombo_KeyPressed(object sender, KeyPressEventArgs e) 
		{

			// Only a single uppercase key matching a whole item selects it; every key press is
			// consumed so free text cannot be typed.
			int foundIndex	= RevisionCombo.FindStringExact(e.KeyChar.ToString().ToUpper());
			if(foundIndex>=0)
			{
				RevisionCombo.SelectedIndex=foundIndex;
				RevisionCombo.SelectAll();
			}
			e.Handled	= true;
		}

		/// <summary>
		///  Event to move to items in TypeOfHardware wizardcombobox.
		/// </summary>
		private void TypeOfHardwareCombo_KeyPressed(object sender, KeyPressEventArgs e) 
		{
			// Same single-key selection as for the revision combo.
			int foundIndex	= TypeOfHardwareCombo.FindStringExact(e.KeyChar.ToString().ToUpper());
			if(foundIndex>=0)
			{
				TypeOfHardwareCombo.SelectedIndex=foundIndex;
				TypeOfHardwareCombo.SelectAll();
			}
			e.Handled	= true;
		}

		/// <summary>
		///  Event to move to items in PowerSupply wizardcombobox.
		/// </summary>
		private void PowerSupplyCombo_KeyPressed(object sender, KeyPressEventArgs e) 
		{
			int foundIndex	= PowerSupplyCombo.FindStringExact(e.KeyChar.ToString().ToUpper());
			if(foundIndex>=0)
			{
				PowerSupplyCombo.SelectedIndex=foundIndex;
				PowerSupplyCombo.SelectAll();
			}
			e.Handled	= true;
		}

		/// <summary>
		///  Event to move to items in OpticalConnector wizardcombobox.
		/// </summary>
		private void OpticalConnectorCombo_KeyPressed(object sender, KeyPressEventArgs e) 
		{
			int foundIndex	= OpticalConnectorCombo.FindStringExact(e.KeyChar.ToString().ToUpper());
			if(foundIndex>=0)
			{
				OpticalConnectorCombo.SelectedIndex=foundIndex;
				OpticalConnectorCombo.SelectAll();
			}
			e.Handled	= true;
		}

		/// <summary>
		///  Event to move to items in RearCommunication wizardcombobox.
		/// </summary>
		private void RearCommunicationCombo_KeyPressed(object sender, KeyPressEventArgs e)
		{
			int foundIndex	= RearCommunicationCombo.FindStringExact(e.KeyChar.ToString().ToUpper());
			if(foundIndex>=0)
			{
				RearCommunicationCombo.SelectedIndex=foundIndex;
				RearCommunicationCombo.SelectAll();
			}
			e.Handled	= true;
		}

		/// <summary>
		/// Key presses select nothing here: the text is only highlighted and the key is discarded,
		/// so the name changes only through the drop-down list.
		/// </summary>
		private void ConfigurationNameCombo_KeyPressed(object sender, KeyPressEventArgs e)
		{
			ConfigurationNameCombo.SelectAll();
			e.Handled	= true;
		}

		/// <summary>
		///  Event to move to items in ConfigurationRevision wizardcombobox.
		/// </summary>
		private void ConfigurationRevisionCombo_KeyPressed(object sender, KeyPressEventArgs e) 
		{
			int foundIndex	= ConfigurationRevisionCombo.FindStringExact(e.KeyChar.ToString().ToUpper());
			if(foundIndex>=0)
			{
				ConfigurationRevisionCombo.SelectedIndex=foundIndex;
				ConfigurationRevisionCombo.SelectAll();
			}
			e.Handled	= true;
		}

		/// <summary>
		/// As with the configuration name combo, keys are discarded and the list is the only way to
		/// choose.
		/// </summary>
		private void DisplayLanguageCombo_KeyPressed(object sender, KeyPressEventArgs e) 
		{
			DisplayLanguageCombo.SelectAll();
			e.Handled	= true;
		}
		#endregion

		#region Events on WizardTextBox
		/// <summary>
		/// Any typed or pasted text is replaced by the fixed type text, and the picture is
		/// refreshed.
		/// </summary>
		private void FeederTerminalTypeTextBox_TextChanged(object sender, System.EventArgs e) 
		{
			((TextBox) sender).Text	= "REX521";
			SetWizardRelayImage();		
		}

		/// <summary>
		/// Selects the combo item equal to the typed revision, upper-cases the text and validates
		/// it.
		/// </summary>
		private void Revision_TextBox_TextChanged(object sender, System.EventArgs e) 
		{
			// Text is matched against the list only when the combo holds the full list; otherwise
			// the handler does nothing.
			if(RevisionCombo.Items.Count == asRevisions.Length)
			{
				for(int i = 0; i < asRevisions.Length; i++)
				{
					// A changed selection raises RevisionCombo_SelectedIndexChanged, which writes
					// this text box again from the order number object.
					if(((TextBox) sender).Text == asRevisions[i])
						RevisionCombo.SelectedIndex = i;
				}
				// Setting Text again re-enters this handler once, with unchanged text on that
				// pass.
				Revision_TextBox.Text	= Revision_TextBox.Text.ToUpper();
				Revision_TextBox.SelectAll();
				// The typed text is validated here whether or not it matched a list item.
				CheckFieldValidity(OrderNumber.FieldType.Revision, Revision_TextBox.Text);
			}
		}
		
		/// <summary>
		/// Same matching, upper-casing and validation for the hardware type.
		/// </summary>
		private void TypeOfHardwareTextBox_TextChanged(object sender, System.EventArgs e) 
		{
			if(TypeOfHardwareCombo.Items.Count == asTypeOfHardwares.Length)
			{
				for(int i = 0; i < asTypeOfHardwares.Length; i++)
				{
					if(((TextBox) sender).Text == asTypeOfHardwares[i])
						TypeOfHardwareCombo.SelectedIndex = i;
				}
				TypeOfHardwareTextBox.Text	= TypeOfHardwareTextBox.Text.ToUpper();
				TypeOfHardwareTextBox.SelectAll();
				CheckFieldValidity(OrderNumber.FieldType.TypeOfHardware, TypeOfHardwareTextBox.Text);
			}
		}
		
		/// <summary>
		/// Same matching, upper-casing and validation for the power supply.
		/// </summary>
		private void PowerSupplyTextBox_TextChanged(object sender, System.EventArgs e) 
		{
			if(PowerSupplyCombo.Items.Count == asPowerSupplies.Length)
			{
				for(int i = 0; i < asPowerSupplies.Length; i++)
				{
					if(((TextBox) sender).Text == asPowerSupplies[i])
						PowerSupplyCombo.SelectedIndex = i;
				}
				PowerSupplyTextBox.Text		= PowerSupplyTextBox.Text.ToUpper();
				PowerSupplyTextBox.SelectAll();
				CheckFieldValidity(OrderNumber.FieldType.PowerSupply, PowerSupplyTextBox.Text);
			}
		}
		
		/// <summary>
		/// Same matching, upper-casing and validation for the optical connector.
		/// </summary>
		private void OpticalConnectorTextBox_TextChanged(object sender, System.EventArgs e) 
		{
			if(OpticalConnectorCombo.Items.Count == asOpticalConnectors.Length)
			{
				for(int i = 0; i < asOpticalConnectors.Length; i++)
				{
					if(((TextBox) sender).Text == asOpticalConnectors[i])
						OpticalConnectorCombo.SelectedIndex = i;
				}
				OpticalConnectorTextBox.Text	= OpticalConnectorTextBox.Text.ToUpper();
				OpticalConnectorTextBox.SelectAll();
				CheckFieldValidity(OrderNumber.FieldType.OpticalConnector, OpticalConnectorTextBox.Text);
			}
		}
		
		/// <summary>
		/// Same matching, upper-casing and validation for rear communication.
		/// </summary>
		private void RearCommunicationTextBox_TextChanged(object sender, System.EventArgs e) 
		{
			if(RearCommunicationCombo.Items.Count == asRearCommunications.Length)
			{
				for(int i = 0; i < asRearCommunications.Length; i++)
				{
					if(((TextBox) sender).Text == asRearCommunications[i])
						RearCommunicationCombo.SelectedIndex = i;
				}
				RearCommunicationTextBox.Text	= RearCommunicationTextBox.Text.ToUpper();
				RearCommunicationTextBox.SelectAll();
				CheckFieldValidity(OrderNumber.FieldType.RearCommunication, RearCommunicationTextBox.Text);
			}
		}
		
		/// <summary>
		/// Matches a typed configuration name to the name list, selects the matching IED key for B,
		/// M and H names, and then validates both the name and the hardware type.
		/// </summary>
		private void ConfigurationNameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Empty text, as left by ClearOrderNumberTextFields, is ignored.
			if(((TextBox) sender).Text != "")
			{
				if(ConfigurationNameCombo.Items.Count==asConfNames.Count)
				{
					for(int i = 0; i < asConfNames.Count; i++)
					{
						// A changed selection raises ConfigurationNameCombo_SelectedIndexChanged,
						// which rebuilds all the value lists.
						if(((TextBox) sender).Text == (string) asConfNames[i])
							ConfigurationNameCombo.SelectedIndex = i;
					}

					// B0x and M0x names select the first IED type that contains the name; H names
					// are matched with the High_ or High_Sensor_ prefix from the hardware box.
					if(((TextBox) sender).Text.Length  == 3 && (((TextBox) sender).Text.StartsWith("B0")||((TextBox) sender).Text.StartsWith("M0")))
					{
						for(int i = 0; i < FiederTerminalTypeCombo.Items.Count; i++)
						{
							if(FiederTerminalTypeCombo.Items[i].ToString().IndexOf(((TextBox) sender).Text) > -1)
							{
								FiederTerminalTypeCombo.SelectedIndex = i;
								break;
							}
						}
					}
                    else if (((TextBox)sender).Text.Length == 3 && ((TextBox)sender).Text.StartsWith("H"))
                    {
                        // The S and H hardware types share H names, so the hardware box decides
                        // which key prefix to search for.
                        if (TypeOfHardwareTextBox.Text.Equals("S"))
                        {
                            for (int i = 0; i < FiederTerminalTypeCombo.Items.Count; i++)
                            {
                                if (FiederTerminalTypeCombo.Items[i].ToString().IndexOf("High_Sensor_" + ((TextBox)sender).Text) > -1)
                                {
                                    FiederTerminalTypeCombo.SelectedIndex = i;
                                    break;
                                }
                            }
                        }
                        else if (TypeOfHardwareTextBox.Text.Equals("H"))
                        {
                            for (int i = 0; i < FiederTerminalTypeCombo.Items.Count; i++)
                            {
                                if (FiederTerminalTypeCombo.Items[i].ToString().IndexOf("High_" + ((TextBox)sender).Text) > -1)
                                {
                                    FiederTerminalTypeCombo.SelectedIndex = i;
                                    break;
                                }
                            }
                        }
                    }
                    // The caret position is saved and restored because replacing Text moves the
                    // caret.
                    int iStartPos = ConfigurationNameTextBox.SelectionStart;
					ConfigurationNameTextBox.Text		= ConfigurationNameTextBox.Text.ToUpper();
                    ConfigurationNameTextBox.SelectionStart = iStartPos;

					// An invalid configuration revision for the new name is replaced by the last
					// listed one.
					if(orderNumber.CheckFieldValidity(OrderNumber.FieldType.ConfigurationRevision, ConfigurationRevisionTextBox.Text)
						&& ConfigurationRevisionCombo.Items.Count>0)
						ConfigurationRevisionCombo.SelectedIndex	= ConfigurationRevisionCombo.Items.Count-1;					
					// An invalid name stays highlighted, so the next key press replaces it.
					if(!orderNumber.CheckFieldValidity(OrderNumber.FieldType.ConfigurationName, ConfigurationNameTextBox.Text))
						ConfigurationNameTextBox.SelectAll();
					CheckFieldValidity(OrderNumber.FieldType.ConfigurationName, ConfigurationNameTextBox.Text);
					// The hardware type is re-checked, since the name may no longer agree with it.
					CheckFieldValidity(OrderNumber.FieldType.TypeOfHardware, TypeOfHardwareTextBox.Text);
				}
			}
		}
		
		/// <summary>
		/// Same matching and validation for the display language, keeping the caret in place while
		/// the text is upper-cased.
		/// </summary>
		private void DisplayLanguageTextBox_TextChanged(object sender, System.EventArgs e) 
		{
			if(DisplayLanguageCombo.Items.Count == asDisplayLanguages.Length)
			{
				for(int i = 0; i < asDisplayLanguages.Length; i++)
				{
					if(((TextBox) sender).Text == asDisplayLanguages[i])
						DisplayLanguageCombo.SelectedIndex = i;
				}
				int iStartPos = DisplayLanguageTextBox.SelectionStart;
                DisplayLanguageTextBox.Text		= DisplayLanguageTextBox.Text.ToUpper();
                DisplayLanguageTextBox.SelectionStart = iStartPos;
				// An invalid value is selected in full, as for the configuration name.
				if(!orderNumber.CheckFieldValidity(OrderNumber.FieldType.DisplayLanguage, DisplayLanguageTextBox.Text))
					DisplayLanguageTextBox.SelectAll();
				CheckFieldValidity(OrderNumber.FieldType.DisplayLanguage, DisplayLanguageTextBox.Text);
			}
		}
		
		/// <summary>
		/// Same matching, upper-casing and validation for the configuration revision.
		/// </summary>
		private void ConfigurationRevisionTextBox_TextChanged(object sender, System.EventArgs e) 
		{
			if(ConfigurationRevisionCombo.Items.Count == asConfigurationRevisions.Length)
			{
				for(int i = 0; i < asConfigurationRevisions.Length; i++)
				{
					if(((TextBox) sender).Text == asConfigurationRevisions[i])
						ConfigurationRevisionCombo.SelectedIndex = i;
				}
				ConfigurationRevisionTextBox.Text	= ConfigurationRevisionTextBox.Text.ToUpper();
				ConfigurationRevisionTextBox.SelectAll();
				CheckFieldValidity(OrderNumber.FieldType.ConfigurationRevision, ConfigurationRevisionTextBox.Text);
			}
		}

		#endregion

		#region Events on Page Entering / Exiting
        private void ConfigurationNameLabel_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Sets up the order number page on every entry, in a way that depends on the chosen path.
        /// </summary>
        private void OrderNumberSelection_Enter(object sender, System.EventArgs e)
        {
            ((WizardPage)sender).FindForm().Size = new Size(650, 580);
            // The online path clears and disables every field once and waits for Scan; the offline
            // path fills fields from the object only on first entry but re-enables them on every
            // entry.
            if (onlinePathSelected && OnlinePathNotInitialized)
            {
                // On the online path the page is retitled for detection, since its values come
                // from the device scan.
                OrderNumberSelection.CaptionTitle = "Order number detection page";
                OrderNumberSelection.SubTitle = "Order number detection page";
                
                ClearOrderNumberCompoSelections();
                ClearOrderNumberTextFields();
                ClearOrderNumberInfoLabels();

                DisableOrderNumberTextFields();
                DisableOrderNumberCompoSelections();

                // Only the online path offers Scan; the offline branch hides the button.
                ScanOrderNumberButton.Show();

                OrderNumberLabel.Text	= resourceManager.GetString("scanOrderNumber");

                // Cleared so that re-entering the page online keeps the scanned values.
                OnlinePathNotInitialized = false;
            }
            else if (!onlinePathSelected)
            {
                if (OfflinePathNotInitialized)
                {
                    ClearOrderNumberCompoSelections();
                    ClearOrderNumberTextFields();
                    ClearOrderNumberInfoLabels();
					// The IED keys and names come from the object's revision properties and must
					// be loaded before the stored order number is decoded against them.
					GetIEDTypesFromTheIEDObject();
					OfflinePathNotInitialized = false;
                    // Fills the fields from the order number stored on the object, if there is
                    // one.
                    GetObjectOrderNumberParameters();
                }
                EnableOrderNumberTextFields();
                EnableOrderNumberCompoSelections();


                ScanOrderNumberButton.Hide();
                OrderNumberLabel.Text	= resourceManager.GetString("insertOrderNumber");
                // Refreshes the relay picture each time the offline page is shown.
                SetWizardRelayImage();
            }
            // Back is allowed from this page, and Finish stays hidden until the last page.
            parentWizard.EnableBackButton = Status.Yes;
            parentWizard.ShowFinishButton = Status.No;
			// Next is enabled only when every order number field is valid.
			CheckAllOrderNumberFieldValidities();
        }

        /// <summary>
        /// Each Enter handler selects the whole text, so a single typed character replaces the
        /// field's code.
        /// </summary>
        private void FeederTerminalTypeTextBox_Enter(object sender, System.EventArgs e)
        {
            FeederTerminalTypeTextBox.SelectAll();
        }

        private void Revision_TextBox_Enter(object sender, System.EventArgs e)
        {
            Revision_TextBox.SelectAll();
        }

        private void TypeOfHardwareTextBox_Enter(object sender, System.EventArgs e)
        {
            TypeOfHardwareTextBox.SelectAll();
        }

        private void PowerSupplyTextBox_Enter(object sender, System.EventArgs e)
        {
            PowerSupplyTextBox.SelectAll();
        }

        private void OpticalConnectorTextBox_Enter(object sender, System.EventArgs e)
        {
            OpticalConnectorTextBox.SelectAll();
        }

        private void RearCommunicationTextBox_Enter(object sender, System.EventArgs e)
        {
            RearCommunicationTextBox.SelectAll();
        }

        private void ConfigurationNameTextBox_Enter(object sender, System.EventArgs e)
        {
            ConfigurationNameTextBox.SelectAll();
        }

        private void DisplayLanguageTextBox_Enter(object sender, System.EventArgs e)
        {
            DisplayLanguageTextBox.SelectAll();
        }

        private void ConfigurationRevisionTextBox_Enter(object sender, System.EventArgs e)
        {
            ConfigurationRevisionTextBox.SelectAll();
        }

        /// <summary>
        /// Resets the host to the start state: generic title, Back disabled, Next enabled and
        /// Finish hidden.
        /// </summary>
        private void OnlineOffline_Enter(object sender, System.EventArgs e)
        {
			parentWizard.Title = resourceManager.GetString("objectTypeWizard");
            parentWizard.EnableBackButton = Status.No;
            parentWizard.EnableNextButton = Status.Yes;
            parentWizard.ShowNextButton = Status.Yes;
            parentWizard.ShowFinishButton = Status.No;
            parentWizard.AssignDefaultButton = true;
            ((WizardPage)sender).FindForm().Size = new Size(430, 460);
            // Loads the relay picture, falling back to the logo if the picture file is missing.
            SetWizardRelayImage();
        }

        /// <summary>
        /// Sets the buttons for the scan page; its work starts only when the user presses the scan
        /// button.
        /// </summary>
        private void MMIFileDownload_Enter(object sender, System.EventArgs e)
        {
            parentWizard.EnableBackButton = Status.Yes;
            parentWizard.EnableNextButton = Status.Yes;
            parentWizard.ShowNextButton = Status.Yes;
            parentWizard.ShowFinishButton = Status.No;
            parentWizard.AssignDefaultButton = true;
            ((WizardPage)sender).FindForm().Size = new Size(430, 460);
        }

        /// <summary>
        /// Prepares the import page: stores the order number, compares the revision stored for the
        /// IED type, and sets the label and button texts for the protocol and path.
        /// </summary>
        private void ImportARFile_Enter(object sender, System.EventArgs e)
        {
            parentWizard.EnableBackButton = Status.Yes;
            parentWizard.EnableNextButton = Status.Yes;
            parentWizard.ShowNextButton = Status.Yes;
            parentWizard.ShowFinishButton = Status.No;
            parentWizard.AssignDefaultButton = true;
            // Stays empty when the object has no IEDType property.
            string iedType = "";

            if (nso.Dso != null && nso.Dso.HasProperty("IEDType"))
            {
                nso.Dso.SetPropertyValue("IEDType", nso.Dso.GetPropertyValue("IEDType"));
                iedType = nso.Dso.GetPropertyValue("IEDType").ToString();
            }
            // The order number is written before IEDType is read again, since the setter may
            // change IEDType.
            SetObjectsOrderNumber();
            
            if (nso.Dso != null && nso.Dso.HasProperty("IEDType"))
            {
                iedType = nso.Dso.GetPropertyValue("IEDType").ToString();
            }

            // Stays empty when no matching revision property exists or the lookup throws.
            string revision = "";
            // The revision code held in the order number object, which is compared with the
            // object's stored revision.
            string orderRevision = orderNumber.GetRevision();
            try
            {
                // The revision stored on the object is compared with the order number's revision;
                // a mismatch only posts an informational message.
                if (nso.Dso != null && nso.Dso.HasProperty("Revision" + nso.Dso.GetPropertyValue("IEDType").ToString()))
                    revision = nso.Dso.GetPropertyValue("Revision" + iedType).ToString();
            }
            catch { }

            if (revision != orderRevision)
                new PCMToolMessage(resourceManager.GetString("unsupportedVersion") + ": " + iedType + " " + orderRevision, Category.INFO, "", nso.Caption);


            ((WizardPage)sender).FindForm().Size = new Size(430, 460);

            // IEC61850 online offers a scan, IEC61850 offline offers an import, and other
            // protocols get a generate button whose label names the configuration and the
            // revision.
            if (GetProtocol(nso).StartsWith("IEC61850") && onlinePathSelected)
            {
                ImportPreConfigInfoLabel.Text = resourceManager.GetString("scanGateway");
                ImportConfigurationButton.Text = resourceManager.GetString("scan");

            }
            else if (GetProtocol(nso).StartsWith("IEC61850") && !onlinePathSelected)
            {
                ImportPreConfigInfoLabel.Text = resourceManager.GetString("importGatewayConf");
                ImportConfigurationButton.Text = resourceManager.GetString("import");

            }
            else
            {

                // The label uses the object's revision found above, which may differ from the
                // order number's revision.
                ImportPreConfigInfoLabel.Text = resourceManager.GetString("generateConf") + " " +
                    orderNumber.GetConfigurationName() +
                    " " + resourceManager.GetString("revision") +
                    " " + revision + " " +
                    resourceManager.GetString("forPCM");
                ImportConfigurationButton.Text = resourceManager.GetString("generate");
            }

        }

        /// <summary>
        /// On the last page Next is hidden and Finish is shown; wizardControl_FinishClick then
        /// stores the order number.
        /// </summary>
        private void SetupComplete_Enter(object sender, System.EventArgs e)
        {
            parentWizard.EnableBackButton = Status.Yes;
            parentWizard.ShowNextButton = Status.No;
            parentWizard.ShowFinishButton = Status.Yes;
            parentWizard.AssignDefaultButton = true;
        }

        #endregion

        #region Communication functions
        /// <summary>
        /// Reads the device's type identifier, rebuilds the order number lists for it, then reads
        /// the identification parameters listed in the XML and fills the fields; each failure ends
        /// the session and shows a message.
        /// </summary>
        private void ReadIEDIdentificationParameters()
        {
            // A fresh wrapper is made for each scan; the callbacks below are its only link to the
            // waiting thread.
            communicationWrapper = new PCMCommunicationWrapper();
            // The session targets the loopback address for the target object; the address and
            // names are fixed here.
            communicationWrapper.BeginSession(nso, "127.0.0.1", "ObjectTypeWizard", "xx");
            communicationWrapper.PCMParameterJobReadyEventHandler = ParameterJobReadyEvent;
            communicationWrapper.PCMParameterJobStatusEventHandler = ParameterStatusEvent;
            // The first job reads a single parameter, whose value is the device's type identifier.
            PCMParameterDescription[] desc = new PCMParameterDescription[1];
            desc[0] = new PCMParameterDescription("F");
            // The event is reset before each job so that an old signal cannot end the wait early.
            mre.Reset();
            // The retry settings are raised only for this read and set back to 1 afterwards; 20
            // retries at 3000 ms fit within the 60000 ms wait.
            communicationWrapper.RetryCount = 20;
            communicationWrapper.RetryDelay = 3000;
            // The job runs in silent mode, and the UI thread then blocks on mre until a callback
            // fires or the wait times out.
            communicationWrapper.StartParameterReadJob(desc, ParameterJobControl.Silent);
            // WaitOne returns false on timeout; true means one of the job event handlers set the
            // event.
            bool signalled = mre.WaitOne(60000, false);
            // The retry settings go back to 1 whatever the result.
            communicationWrapper.RetryCount = 1;
            communicationWrapper.RetryDelay = 1;
            if (signalled)
            {
                switch (jobStatus)
                {
                    // A wake-up while still in progress comes from the status callback, not from a
                    // finished job, so it is reported as a communication failure.
                    case ParameterJobStatus.InProgress:

                        communicationWrapper.EndSession();
                        MessageBox.Show(communicationFailed, resourceManager.GetString("commError"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;

                    case ParameterJobStatus.Success:

                        try
                        {
                            // The value is trimmed before the comparison, so padding does not
                            // cause a mismatch.
                            sIED = jobDesc[0].Value.ToString().Trim();
                            // Only REX521 is accepted; any other identification ends the session
                            // and leaves the fields unchanged.
                            if (sIED != "REX521")
                            {
                                communicationWrapper.EndSession();
                                MessageBox.Show(this, resourceManager.GetString("unsupportedType")+": "+sIED, resourceManager
                                        .GetString("scanCompleteError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            // The session stays open at this point, because the second read below
                            // uses it.
                            ClearOrderNumberCompoSelections();
                            ClearOrderNumberTextFields();

                            // The IED keys must be loaded before ProcessXML, because
                            // PopulateOrderNumberControls passes them to the order number object.
                            GetIEDTypesFromTheIEDObject();
                            // sIED still holds the raw identifier here, so the lists and the
                            // identification parameters are read for that key.
                            ProcessXML();
                            EnableOrderNumberCompoSelections();
                            // The type text box handler keeps its fixed text regardless of this
                            // value.
                            FeederTerminalTypeTextBox.Text = sIED;
                        }
                        catch (Exception e)
                        {
                            communicationWrapper.EndSession();
                            MessageBox.Show(this, resourceManager.GetString("iedTypeScanFail"), resourceManager.GetString
                                    ("scanCompleteError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        // Success continues to the second read below.
                        break;
                    default:
                        communicationWrapper.EndSession();
                        MessageBox.Show(communicationFailed, resourceManager.GetString("commError"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                }
            }
            else
            {
                communicationWrapper.EndSession();
                MessageBox.Show(this, timeOut, resourceManager.GetString("commError"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            


            // The second read runs only after the first succeeded, when ProcessXML listed the
            // identification parameters; with none listed the session ends here.
            if (asIEDIdentificationParameters.Length != 0)
            {
                // One description is built per listed parameter name, in the same order, so the
                // results can be read by position.
                desc = new PCMParameterDescription[asIEDIdentificationParameters.Length];
                for (int i = 0; i < asIEDIdentificationParameters.Length; i++)
                {
                    desc[i] = new PCMParameterDescription(asIEDIdentificationParameters[i]);
                }
                
                // Same reset, retry settings and 60-second wait as for the first read.
                mre.Reset();
                communicationWrapper.RetryCount = 20;
                communicationWrapper.RetryDelay = 3000;
                communicationWrapper.StartParameterReadJob(desc, ParameterJobControl.Silent);
                signalled = mre.WaitOne(60000, false);
                communicationWrapper.RetryCount = 1;
                communicationWrapper.RetryDelay = 1;

                if (signalled)
                {
                    switch (jobStatus)
                    {
                        case ParameterJobStatus.InProgress:

                            communicationWrapper.EndSession();
                            MessageBox.Show(communicationFailed, resourceManager.GetString("commError"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Unlike the other failures this case breaks instead of returning;
                            // nothing follows the switch on this path.
                            break;

                        case ParameterJobStatus.Success:

                            try
                            {
                                // The array is rebuilt to match the parameter count before it is
                                // filled.
                                asIEDIdentificationParameterValues = new string[asIEDIdentificationParameters.Length];
                                for (int i = 0; i < asIEDIdentificationParameters.Length; i++)
                                {
                                    // Values are read by position, so jobDesc must return the
                                    // parameters in the requested order.
                                    asIEDIdentificationParameterValues[i] = jobDesc[i].Value.ToString().Trim();
                                }
								// Fills the combos and text boxes from the values; the session is
								// ended afterwards.
								SetIdentificationParameters();
                                communicationWrapper.EndSession();
                            }
                            catch (Exception e)
                            {

                                communicationWrapper.EndSession();
                                MessageBox.Show(this, resourceManager.GetString("iedIdentificationScanFail"), resourceManager.GetString
                                        ("scanCompleteError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            break;
                        default:
                            communicationWrapper.EndSession();
                            MessageBox.Show(this, communicationFailed, resourceManager.GetString("commError"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                    }
                }
                else
                {
                    communicationWrapper.EndSession();
                    MessageBox.Show(this, timeOut, resourceManager.GetString("commError"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
            }
            else
                communicationWrapper.EndSession();

        }

        /// <summary>
        /// For IEC61850 protocols, connects over FTP to the IP of the AS parent, logs in, downloads
        /// the configuration file into the imported-CID folder and imports it; every failure shows
        /// a warning and closes the sockets.
        /// </summary>
        private void ReadIEDConfigurationType()
        {
            bool isIEC61850 = false;

            // Target path for the download: the data folder when it is known, otherwise the folder
            // next to this assembly.
            string fileLocation = "";

            if (this.PCMDataLocation != "")
                fileLocation = Path.Combine( Path.Combine(this.PCMDataLocation, "FIConPackImportedCID" ), "spazc40x.cid");
            else
                fileLocation = Path.Combine( Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),"FIConPackImportedCID"),"spazc40x.cid");

            string ip = "";
            string username = "<ftp-username>";
            string password = "<ftp-password>";
            
            //for IEC61850
            if (GetProtocol(nso).StartsWith("IEC61850"))
            {
                // Only IEC61850 protocols take the FTP download and SCL import path; for any other
                // protocol this method does nothing.
                isIEC61850 = true;
            }
            
            if (isIEC61850)
            {
                // Kernel debug mode turns on echoing of the FTP exchange.
                if (nso.Kernel != null && nso.Kernel.DebugModeEnabled)
                    SetDebugMode(true);
                try
                {
                    // The IP comes from the parent of type AS; if it is missing or the lookup
                    // throws, the user is warned and nothing is downloaded.
                    if (nso.Dso.GetParent(DataStructureType.AS).HasProperty("IP"))
                        ip = (string)nso.Dso.GetParent(DataStructureType.AS).GetPropertyValue("IP");
                    else
                    {
                        MessageBox.Show(this, resourceManager.GetString("unknownIP"), resourceManager.GetString("readConf"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    
                }
                catch
                {
                    MessageBox.Show(this, resourceManager.GetString("unknownIP"), resourceManager.GetString("readConf"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // connects to the dongle
                try
                {
                    // Opens the control connection and checks the server greeting.
                    ConnectToDongle(ip);
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, resourceManager.GetString("connectionFailed") + "\n" + e.Message, resourceManager.GetString("readConf"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.Cleanup();
                    return;
                }
                // logs into the dongle.

                try
                {
                    this.FTPAuthentication(username, password);
                }
                catch (Exception e)
                {
                    // If the default credentials fail, the password dialog repeats until a login
                    // works or the user cancels; on cancel the sockets are cleaned up.
                    bool retry = true;
                    // One dialog is reused across attempts, so its fields keep the last entry.
                    PasswordDialog dialog = new PasswordDialog();
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    while (retry)
                    {
                        retry = false;
                        // The dialog is shown modally, and each OK tries a login with the entered
                        // credentials.
                        dialog.ShowDialog();
                        if (dialog.DialogResult == DialogResult.OK)
                        {
                            try
                            {
                                this.FTPAuthentication(dialog.GetUserName(), dialog.GetPassword());
                            }
                            catch
                            {
                                // The message shows the first login failure's text, not the text
                                // of the retry that just failed.
                                MessageBox.Show(dialog, resourceManager.GetString("loginFailed") + "\n" + e.Message, resourceManager.GetString("readConf"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                retry = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(dialog, resourceManager.GetString("loginFailed") + "\n" + e.Message, resourceManager.GetString("readConf"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            this.Cleanup();
                            return;
                        }
                    }


                }

                // Creating the folder and deleting an older file are attempted, and failures here
                // are ignored; the download below reports any problem with the target.
                try
                {
                    if (this.PCMDataLocation != "")
                    {
                        if (!Directory.Exists(Path.Combine(this.PCMDataLocation, "FIConPackImportedCID")))
                            Directory.CreateDirectory(Path.Combine(this.PCMDataLocation, "FIConPackImportedCID"));
                    }
                    else
                    {
                        if (!Directory.Exists(Path.Combine(Assembly.GetExecutingAssembly().Location, "FIConPackImportedCID")))
                            Directory.CreateDirectory(Path.Combine(Assembly.GetExecutingAssembly().Location, "FIConPackImportedCID"));

                    }

                    // Any earlier copy is deleted because FTPDownload opens the file without
                    // truncating it.
                    if (File.Exists(fileLocation))
                        File.Delete(fileLocation);
                }
                catch { }
                
                try
                {
                    // With resume false the file is written from its start.
                    this.FTPDownload("spazc40x.cid", fileLocation, false);
                    // QUIT ends the session, and Cleanup closes both sockets.
                    this.FTPClose();
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, resourceManager.GetString("getConfFailed") + "\n" + e.Message, resourceManager.GetString("readConf"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.Cleanup();
                    return;
                }

                // Import happens only after the download succeeded and the control connection was
                // closed.
                this.ImportFile(fileLocation);

            }
        }

        /// <summary>
        /// These file job handlers use the same event as the parameter jobs, so only one job may be
        /// waiting at a time.
        /// </summary>
        private void FileJobReadyEvent(FileJobStatus status, PCMFileDescription description)
        {
            // Only a final status stores the result and signals mre; in-progress reports are left
            // to FileStatusEvent.
            if (status != FileJobStatus.InProgress)
            {
                fileJobStatus = status;
                fileJobDesc = description;
                mre.Set();
            }
        }

        private void FileStatusEvent(FileJobStatus status)
        {
            // An in-progress report also signals mre, so a waiting thread wakes before the job
            // ends.
            if (status == FileJobStatus.InProgress)
            {
                fileJobStatus = status;
                mre.Set();
            }
        }

        /// <summary>
        /// Only final states store the result and wake the waiting thread; intermediate states are
        /// ignored here.
        /// </summary>
        private void ParameterJobReadyEvent(ParameterJobStatus status, PCMParameterDescription[] description)
        {
            if (status != ParameterJobStatus.InProgress)
            {
                // The status and description are stored before Set, so the woken thread reads
                // both.
                jobStatus = status;
                jobDesc = description;
                mre.Set();
            }
        }
        /// <summary>
        /// An in-progress status also wakes the waiting thread, which then treats the job as
        /// failed.
        /// </summary>
        private void ParameterStatusEvent(
            ParameterJobStatus status,
            PCMParameterDescription[] description,
            int count,
            int totalCount)
        {
            if (status == ParameterJobStatus.InProgress)
            {
                jobStatus = status;
                jobDesc = description;
                mre.Set();
            }
        }
        #endregion

		#endregion

		#region Utilities

		#region Order number field handlings

		/// <summary>
		/// Empties all nine order number text boxes; each box whose text changes raises its
		/// TextChanged handler.
		/// </summary>
		private void ClearOrderNumberTextFields()
		{
			FeederTerminalTypeTextBox.Clear();
			Revision_TextBox.Clear();
			PowerSupplyTextBox.Clear();
			TypeOfHardwareTextBox.Clear();
			ConfigurationNameTextBox.Clear();
			RearCommunicationTextBox.Clear();
			OpticalConnectorTextBox.Clear();
			DisplayLanguageTextBox.Clear();
			ConfigurationRevisionTextBox.Clear();
		}
		
		/// <summary>
		/// Empties the item lists and texts of all nine combos; ProcessXML or
		/// GetIEDTypesFromTheIEDObject must refill them before the fields can be matched again.
		/// </summary>
		private void ClearOrderNumberCompoSelections()
		{
			FiederTerminalTypeCombo.Items.Clear();
			RevisionCombo.Items.Clear();
			TypeOfHardwareCombo.Items.Clear();
			PowerSupplyCombo.Items.Clear();
			OpticalConnectorCombo.Items.Clear();
			ConfigurationNameCombo.Items.Clear();			
			RearCommunicationCombo.Items.Clear();
			DisplayLanguageCombo.Items.Clear();
			ConfigurationRevisionCombo.Items.Clear();

			FiederTerminalTypeCombo.Text = "";
			RevisionCombo.Text = "";
			TypeOfHardwareCombo.Text = "";
			PowerSupplyCombo.Text = "";
			OpticalConnectorCombo.Text = "";
			ConfigurationNameCombo.Text = "";			
			RearCommunicationCombo.Text = "";
			DisplayLanguageCombo.Text = "";
			ConfigurationRevisionCombo.Text = "";
		}

		/// <summary>
		/// Blanks every description label next to the combos.
		/// </summary>
		private void ClearOrderNumberInfoLabels()
		{
			SWRevisionInfoLabel.Text 				= "";
			FunctionalityLevelInfoLabel.Text 	= "";
			HWNumberInfoLabel.Text 				= "";
			AuxiliaryVoltageInfoLabel.Text 		= "";
			ConfigurationNameInfoLabel.Text 	= "";
			RearCommunicationInfoLabel.Text 	= "";
			DisplayLanguageInfoLabel.Text 				= "";
			ConfigurationRevisionInfoLabel.Text = "";
		}

		/// <summary>
		/// The online branch leaves the IED-type and revision combos as they are, while the offline
		/// branch enables all nine.
		/// </summary>
		private void EnableOrderNumberCompoSelections()
		{
			if (onlinePathSelected)
			{
				ConfigurationNameCombo.Enabled = true;
				RearCommunicationCombo.Enabled = true;
				OpticalConnectorCombo.Enabled = true;
				TypeOfHardwareCombo.Enabled = true;
				PowerSupplyCombo.Enabled = true;
				DisplayLanguageCombo.Enabled = true;
				ConfigurationNameCombo.Enabled = true;
				ConfigurationRevisionCombo.Enabled = true;
			}
			else
			{
				FiederTerminalTypeCombo.Enabled = true;
				ConfigurationNameCombo.Enabled = true;
				RearCommunicationCombo.Enabled = true;
				OpticalConnectorCombo.Enabled = true;
				PowerSupplyCombo.Enabled = true;
				TypeOfHardwareCombo.Enabled = true;
				RevisionCombo.Enabled = true;
				ConfigurationRevisionCombo.Enabled = true;
				DisplayLanguageCombo.Enabled = true;
			}
		}

		/// <summary>
		/// Disables every combo, as the online path does until a scan succeeds.
		/// </summary>
		private void DisableOrderNumberCompoSelections()
		{
			FiederTerminalTypeCombo.Enabled = false;
            ConfigurationNameCombo.Enabled = false;
            RearCommunicationCombo.Enabled = false;
            OpticalConnectorCombo.Enabled = false;
            PowerSupplyCombo.Enabled = false;
            TypeOfHardwareCombo.Enabled = false;
            RevisionCombo.Enabled = false;
            DisplayLanguageCombo.Enabled = false;
			ConfigurationRevisionCombo.Enabled = false;
		}
				
		/// <summary>
		/// Disables every order number text box, matching the disabled combos.
		/// </summary>
		private void DisableOrderNumberTextFields()
		{
			FeederTerminalTypeTextBox.Enabled = false;
			Revision_TextBox.Enabled = false;
			TypeOfHardwareTextBox.Enabled = false;
			PowerSupplyTextBox.Enabled = false;
			OpticalConnectorTextBox.Enabled = false;
			ConfigurationNameTextBox.Enabled = false;
			RearCommunicationTextBox.Enabled = false;
			DisplayLanguageTextBox.Enabled = false;
			ConfigurationRevisionTextBox.Enabled = false;
		}
				
		private void EnableOrderNumberTextFields()
		{
			FeederTerminalTypeTextBox.Enabled = true;
			Revision_TextBox.Enabled = true;
			TypeOfHardwareTextBox.Enabled = true;
			PowerSupplyTextBox.Enabled = true;
			OpticalConnectorTextBox.Enabled = true;
			ConfigurationNameTextBox.Enabled = true;
			RearCommunicationTextBox.Enabled = true;
			DisplayLanguageTextBox.Enabled = true;
			ConfigurationRevisionTextBox.Enabled = true;
		}

		/// <summary>
		/// Collects IED keys from the object's General property names that begin with "Revision"
		/// plus the fixed type prefix, derives the configuration names, and appends both lists,
		/// sorted, to their combos; without a data object nothing happens.
		/// </summary>
		private void GetIEDTypesFromTheIEDObject()
		{
			PropertyTable pt;
			if(nso.Dso!=null)
			{
				pt = nso.Dso.GetPropertyTable("General");

				// The table is treated as a property bag so that its property specs can be listed
				// by name.
				PropertySpec[] ps = ((PropertyBag) pt).Properties.ToArray();
				// Cleared so that repeated calls do not duplicate entries; the caller must clear
				// the combos themselves.
				asIEDTypes.Clear();
				asConfNames.Clear();

				for(int i=0; i<ps.Length; i++)
				{
					// The upper-case test lets any casing pass, but the check below requires the
					// exact casing.
					if(ps[i].Name.ToUpper().StartsWith("REVISION"))
					{
						if(ps[i].Name.StartsWith("RevisionREX521"))
						{
							// "Revision" is 8 characters, so "RevisionREX521_High_H01" gives
							// "REX521_High_H01".
							string iedType = ps[i].Name.Substring(8, ps[i].Name.Length - 8);
							asIEDTypes.Add(iedType);
							string [] typeParts = iedType.Split('_');
							// Three parts such as REX521_High_H01 keep the name in [2]; four parts
							// such as REX521_High_Sensor_H01 keep it in [3].
							if(typeParts.Length == 3)
							{
								if(!asConfNames.Contains(typeParts[2])) 
									asConfNames.Add(typeParts[2]);
							}
							else
							{
								if(!asConfNames.Contains(typeParts[3])) 
									asConfNames.Add(typeParts[3]);
							}
						}
					}
				}
				// Both lists are sorted, so combo positions and the indexes stored for the name
				// field follow sorted order.
				asIEDTypes.Sort();
				asConfNames.Sort();
				FiederTerminalTypeCombo.Items.AddRange(asIEDTypes.ToArray());
				ConfigurationNameCombo.Items.AddRange(asConfNames.ToArray());
			}
		}

		/// <summary>
		/// Validates one field's text through the order number object, writes the normalized code
		/// or the "invalid" text into the combo, updates the description, colours the text box and
		/// refreshes the Next button; returns true when the field is valid.
		/// </summary>
		private bool CheckFieldValidity(OrderNumber.FieldType type, string text)
		{
			Color background	 = SystemColors.Window;
			bool valid = false;
			// orderNumber.CheckFieldValidity returns true for an invalid value; the field is then
			// marked invalid and shown in yellow, so the meaning is the reverse of this method's
			// return value.
			if(orderNumber.CheckFieldValidity(type, text))
			{
				// The enum value is used as the flag index.
				ValidOrderNumberFields[Convert.ToUInt16(type)] = false;
				string invalidStr = resourceManager.GetString("invalid");
				switch(type)
				{
					case OrderNumber.FieldType.IED:
						// The IED case changes only the combo text, since that field has no
						// description label.
						FiederTerminalTypeCombo.Text								= invalidStr;
						break;
					case OrderNumber.FieldType.Revision:
						RevisionCombo.Text 						= invalidStr;
						SWRevisionInfoLabel.Text 					= ""; 
						break;
					case OrderNumber.FieldType.TypeOfHardware:
						TypeOfHardwareCombo.Text 					= invalidStr;
						FunctionalityLevelInfoLabel.Text 	= ""; 
						break;
					case OrderNumber.FieldType.PowerSupply:
						PowerSupplyCombo.Text 						= invalidStr;
						HWNumberInfoLabel.Text 				= ""; 
						break;
					case OrderNumber.FieldType.OpticalConnector:
						OpticalConnectorCombo.Text 				= invalidStr;
						AuxiliaryVoltageInfoLabel.Text 		= ""; 
						break;
					case OrderNumber.FieldType.RearCommunication:
						RearCommunicationCombo.Text				= invalidStr;
						RearCommunicationInfoLabel.Text 	= ""; 
						break;
					case OrderNumber.FieldType.ConfigurationName:
						ConfigurationNameCombo.Text 				= invalidStr;
						ConfigurationNameInfoLabel.Text 	= ""; 
						break;
					case OrderNumber.FieldType.DisplayLanguage:
						DisplayLanguageCombo.Text				= invalidStr;
						DisplayLanguageInfoLabel.Text			= ""; 
						break;
					case OrderNumber.FieldType.ConfigurationRevision:
						ConfigurationRevisionCombo.Text			= invalidStr;
						ConfigurationRevisionInfoLabel.Text 	= ""; 
						break;
				}
				// Yellow marks the invalid field's text box in the switch below.
				background	 = Color.Yellow;
			}
			else
			{
				switch(type)
				{
					case OrderNumber.FieldType.IED:
						// On success, the combo shows the code as the order number object now
						// holds it.
						FiederTerminalTypeCombo.Text				= orderNumber.GetIEDType();
						break;
					case OrderNumber.FieldType.Revision:
						RevisionCombo.Text 						= orderNumber.GetRevision();
						// The description arrays are indexed by the index stored in orderNumber,
						// so each must be as long as its value list.
						SWRevisionInfoLabel.Text 					= asRevisionDescriptions[orderNumber.Revision]; 
						break;
					case OrderNumber.FieldType.TypeOfHardware:
						TypeOfHardwareCombo.Text 					= orderNumber.GetTypeOfHardware();
						FunctionalityLevelInfoLabel.Text 	= asTypeOfHardwareDescriptions[orderNumber.TypeOfHardware]; 
						break;
					case OrderNumber.FieldType.PowerSupply:
						PowerSupplyCombo.Text 						= orderNumber.GetPowerSupply();
						HWNumberInfoLabel.Text 				= asPowerSupplyDescriptions[orderNumber.PowerSupply]; 
						break;
					case OrderNumber.FieldType.OpticalConnector:
						OpticalConnectorCombo.Text 				= orderNumber.GetOpticalConnector();
						AuxiliaryVoltageInfoLabel.Text 		= asOpticalConnectorDescriptions[orderNumber.OpticalConnector]; 
						break;
					case OrderNumber.FieldType.RearCommunication:
						RearCommunicationCombo.Text				= orderNumber.GetrearCommunication();
						RearCommunicationInfoLabel.Text 	= asRearCommunicationDescriptions[orderNumber.RearCommunication]; 
						break;
					case OrderNumber.FieldType.ConfigurationName:
						// The configuration name has no description lookup here, so its label is
						// left as it was.
						ConfigurationNameCombo.Text		= orderNumber.GetConfigurationName();
						break;
					case OrderNumber.FieldType.DisplayLanguage:
						DisplayLanguageCombo.Text				= orderNumber.GetDisplayLanguage();
						DisplayLanguageInfoLabel.Text			= asDisplaylanguageDescriptions[orderNumber.DisplayLanguage]; 
						break;
					case OrderNumber.FieldType.ConfigurationRevision:
						ConfigurationRevisionCombo.Text			= orderNumber.GetConfigurationRevision();
						ConfigurationRevisionInfoLabel.Text		= asConfigurationRevisionDescriptions[orderNumber.ConfigurationRevision]; 
						break;
				}
				valid												= true;
				ValidOrderNumberFields[Convert.ToUInt16(type)] = true;
			}

			// Only the text box of the checked field is recoloured; the other boxes keep their
			// colour.
			switch(type)
			{
				case OrderNumber.FieldType.IED:
					FeederTerminalTypeTextBox.BackColor			= background;
					break;
				case OrderNumber.FieldType.Revision:
					Revision_TextBox.BackColor					= background;
					break;
				case OrderNumber.FieldType.TypeOfHardware:
					TypeOfHardwareTextBox.BackColor				= background;
					break;
				case OrderNumber.FieldType.PowerSupply:
					PowerSupplyTextBox.BackColor				= background;
					break;
				case OrderNumber.FieldType.OpticalConnector:
					OpticalConnectorTextBox.BackColor			= background;
					break;
				case OrderNumber.FieldType.RearCommunication:
					RearCommunicationTextBox.BackColor			= background;
					break;
				case OrderNumber.FieldType.ConfigurationName:
					ConfigurationNameTextBox.BackColor			= background;
					break;
				case OrderNumber.FieldType.DisplayLanguage:
					DisplayLanguageTextBox.BackColor			= background;
					break;
				case OrderNumber.FieldType.ConfigurationRevision:
					ConfigurationRevisionTextBox.BackColor		= background;
					break;
			}

			// Every single-field check also recomputes the Next button from all the flags.
			CheckAllOrderNumberFieldValidities();
			return valid;
		}
		
		/// <summary>
		/// Enables Next only when every flag is true; a single false flag, for example for an
		/// invalid power supply, disables it.
		/// </summary>
		private void CheckAllOrderNumberFieldValidities()
		{
			bool ready = true;
			// The IED flag is forced true, so the IED field never blocks Next.
			ValidOrderNumberFields[(int) OrderNumber.FieldType.IED] = true;
			foreach(bool valid in ValidOrderNumberFields)
				ready &= valid;

			if(ready)
			{
				parentWizard.EnableNextButton = Status.Yes;
			}
			else
			{
				parentWizard.EnableNextButton = Status.No;
			}
		}

		private void InitializeOrderNumber()
		{
		}

		/// <summary>
		/// Reads all value and description lists for the current sIED from the XML mapping, reads
		/// the identification parameter names, and appends the values to the combos. The combos are
		/// only appended to, so callers must clear them first.
		/// </summary>
		private void ProcessXML()
		{

			wizardXML.ReadValues(sIED, "PowerSupply"				, out asPowerSupplies);
            wizardXML.ReadValues(sIED, "OpticalConnector"			, out asOpticalConnectors);
            // TypeOfHardware and Revision are read for "REX521" as a whole, while the other lists
            // depend on the selected IED key.
            wizardXML.ReadValues("REX521", "TypeOfHardware"		    , out asTypeOfHardwares);
            wizardXML.ReadValues("REX521", "Revision"               , out asRevisions);
            wizardXML.ReadValues(sIED, "RearCommunication"		, out asRearCommunications);
            wizardXML.ReadValues(sIED, "DisplayLanguage"			, out asDisplayLanguages);
            wizardXML.ReadValues(sIED, "ConfigurationRevision"		, out asConfigurationRevisions);

            // Descriptions are read with the same keys as their values, so the arrays line up.
            wizardXML.ReadDescriptions(sIED, "PowerSupply", out asPowerSupplyDescriptions);
            wizardXML.ReadDescriptions(sIED, "OpticalConnector", out asOpticalConnectorDescriptions);
            wizardXML.ReadDescriptions("REX521", "TypeOfHardware", out asTypeOfHardwareDescriptions);
            wizardXML.ReadDescriptions(sIED, "RearCommunication", out asRearCommunicationDescriptions);
            wizardXML.ReadDescriptions(sIED, "DisplayLanguage", out asDisplaylanguageDescriptions);
            wizardXML.ReadDescriptions(sIED, "ConfigurationRevision", out asConfigurationRevisionDescriptions);
            // Revision descriptions come from the ReleaseID field of each revision entry rather
            // than from a plain description.
            wizardXML.ReadDescriptionsForField("REX521", "Revision", "ReleaseID", out asRevisionDescriptions);


            //IED identification comm parameters
            wizardXML.ReadParameter(sIED, out asIEDIdentificationParameters);

            
            // Appends the freshly read lists to the combos and hands them to the order number
            // object.
            PopulateOrderNumberControls();
        }

        #endregion

		#endregion

        #region misc
        /// <summary>
        /// Prepares per-target state: loads the XML mapping from the package folder, creates the
        /// order number object, the nine validity flags and the wait event, and resolves the help
        /// file path for the current language.
        /// </summary>
        private void Init()
        {
            // The IED key stays cleared until a scan, a paste or the stored object fills it.
            sIED = "";

            wizardXML = new WizardXML();

            // Splitting on the directory separator and dropping the last two parts gives the path two levels up.
            string[] pathParts = this.ConnectivityPackagePath.Split(Path.DirectorySeparatorChar);

            // Example: a path that splits into C:, a, b and c keeps the first two parts and gives
            // "C:\a".
            if (pathParts.Length > 0)
                this.ConPackRootPath = string.Join(@"\", pathParts, 0, pathParts.Length - 2);

            string iedType = "";
            // The XML file name prefix is the first three characters of the object type name.
            if (nso.PCMObjectType.Name.Length > 2)
                iedType = nso.PCMObjectType.Name.Substring(0, 3);
            else
                iedType = FeederTerminalTypeTextBox.Text.Substring(0, 3);
                
            wizardXML.ProcessXML(Path.Combine(ConnectivityPackagePath, iedType + "HWVersionMappings.xml"));

            // A fresh object for each target discards any index chosen before.
            orderNumber = new OrderNumber();


            // Nine flags, indexed by OrderNumber.FieldType.
            ValidOrderNumberFields = new bool[9]; 
            // Starts unsignalled; each job resets it again before waiting.
            mre = new System.Threading.ManualResetEvent(false);
            string helpNameSpace = "";
            try
            {
                if (nso != null)
                {
                    // First choice is the chm file under Help, then the culture's two letters,
                    // then the IEC standard folder, all beneath the package folder.
                    helpNameSpace = Path.Combine(
                                            Path.Combine(
                                                Path.Combine(
                                                    Path.Combine(this.ConnectivityPackagePath, HELP_FILE_PATH), GetLanguage()
                                                ), GetStandard()
                                            ), HELP_FILE_NAME);

                    // Help falls back in this order: current language and standard, current
                    // language with IEC, EN with the standard, and finally EN with IEC.
                    if (!File.Exists(helpNameSpace))
                    {
                        helpNameSpace = Path.Combine(
                            Path.Combine(
                                Path.Combine(
                                    Path.Combine(this.ConnectivityPackagePath, HELP_FILE_PATH), GetLanguage()
                                ), "IEC"
                            ), HELP_FILE_NAME);
                        if (!File.Exists(helpNameSpace))
                        {
                            helpNameSpace = Path.Combine(
                            Path.Combine(
                                Path.Combine(
                                    Path.Combine(this.ConnectivityPackagePath, HELP_FILE_PATH), "EN"
                                ), GetStandard()
                            ), HELP_FILE_NAME);
                        }
                        if (!File.Exists(helpNameSpace))
                        {
                            helpNameSpace = Path.Combine(
                            Path.Combine(
                                Path.Combine(
                                    Path.Combine(this.ConnectivityPackagePath, HELP_FILE_PATH), "EN"
                                ), "IEC"
                            ), HELP_FILE_NAME);
                        }
                    }

                    
                }
            }
            catch (Exception e)
            {
                // Any failure while building the path is rethrown wrapped in the tool's exception
                // type.
                throw new PCMToolException(e);
            }
            // The help provider points at whichever candidate the fallbacks ended on, whether or
            // not that file exists.
            helpProvider1.HelpNamespace = helpNameSpace;

        }

        /// <summary>
        /// Appends each value list to its combo and passes all the lists, plus the IED keys and
        /// names, to the order number object; the configuration name and IED combos are filled
        /// elsewhere.
        /// </summary>
        private void PopulateOrderNumberControls()
        {
            OpticalConnectorCombo.Items.AddRange(asOpticalConnectors);
            TypeOfHardwareCombo.Items.AddRange(asTypeOfHardwares);
            RearCommunicationCombo.Items.AddRange(asRearCommunications);
            RevisionCombo.Items.AddRange(asRevisions);
            PowerSupplyCombo.Items.AddRange(asPowerSupplies);
            DisplayLanguageCombo.Items.AddRange(asDisplayLanguages);
            ConfigurationRevisionCombo.Items.AddRange(asConfigurationRevisions);
            // The order number object indexes into these same arrays, so it must be given them
            // again after every reload.
            orderNumber.SetIdentityStrings((string[])asIEDTypes.ToArray(typeof(string)), asPowerSupplies, asRevisions, asOpticalConnectors, asTypeOfHardwares, (string[])asConfNames.ToArray(typeof(string)), asRearCommunications, asDisplayLanguages, asConfigurationRevisions);
            // The order number caption is set to its localized text here.
            OrderNumberStringLabel.Text	= resourceManager.GetString("ordernumber") + ":";
        }

        /// <summary>
        /// Replaces the designer's page list with the built array and starts on the first page.
        /// </summary>
        private void AddWizardPagesToWizardControl()
        {
            wizardControl.WizardPages.Clear();
            wizardControl.WizardPages.AddRange(this.wizardPages);
            wizardControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds the page array and the offset tables that Next uses to jump past pages.
        /// </summary>
        private void InitializeWizardPageArray()
        {
            importedWizardPages = communicationWizard.GetWizardPages();
            numOfCommunicationWizardPages = importedWizardPages.Length;
            if (numOfCommunicationWizardPages == 0)
            {
                // With no communication pages both offset arrays stay all zero, so Next and Back
                // move one page at a time.
                wizardPages = new WizardPage[4];
                wizardPages[0] = this.OnlineOffline;
                wizardPages[1] = this.OrderNumberSelection;
                wizardPages[2] = this.ImportARFile;
                wizardPages[3] = this.SetupComplete;

                WizardPageOfflineOffsetValues = new int[4];
                WizardPageOnlineOffsetValues = new int[4];

            }
            else
            {
                // Page order: mode selection, the communication pages, order number, import, setup
                // complete.
                this.wizardPages = new WizardPage[4 + importedWizardPages.GetLength(0)];
                this.wizardPages[0] = OnlineOffline;
                for (int i = 0; i < importedWizardPages.GetLength(0); i++)
                {
                    this.wizardPages[i + 1] = importedWizardPages[i];
                }
                this.wizardPages[importedWizardPages.GetLength(0) + 1] = this.OrderNumberSelection;
                this.wizardPages[importedWizardPages.GetLength(0) + 2] = this.ImportARFile;
                this.wizardPages[importedWizardPages.GetLength(0) + 3] = this.SetupComplete;


                // Traced with three communication pages at indexes 0 to 6, the online path visits
                // 0, 1, 2, 3, 4, 5, 6, and the offline path visits 0, 4, 1, 2, 3, 5, 6, so offline
                // the order number page comes before the communication pages.
                WizardPageOnlineOffsetValues = new int[this.wizardPages.Length];
                WizardPageOfflineOffsetValues = new int[this.wizardPages.Length];

                // Offline, page 0 skips all communication pages: with 3 of them, 0 + 3 + 1 = 4,
                // which is OrderNumberSelection.
                WizardPageOfflineOffsetValues[0] = numOfCommunicationWizardPages;

                // From OrderNumberSelection at index n + 1 the offset -n - 1 makes the next step n
                // + 1 - n - 1 + 1 = 1.
                WizardPageOfflineOffsetValues[(numOfCommunicationWizardPages + 1)] = (-numOfCommunicationWizardPages) - 1;
                // From the last communication page, offset 1 skips two pages forward.
                WizardPageOfflineOffsetValues[numOfCommunicationWizardPages] = 1;

                // The import page keeps a zero offset, so Next from it is a one-page step to
                // SetupComplete.
                WizardPageOfflineOffsetValues[numOfCommunicationWizardPages + 2] = 0;
            }
		}

		/// <summary>
		/// Picks the IED key and the display language from the scanned values, then writes the
		/// revision, name, configuration revision, language, power supply, optical connector and
		/// rear communication codes into the text boxes, whose handlers validate each one.
		/// </summary>
		private void SetIdentificationParameters()
		{
			// The hardware letter in values[5] decides whether the key must contain "High_" or
			// "Sensor_" before the name from values[1]; otherwise any key containing that name is
			// taken.
			foreach (object fteOption in FiederTerminalTypeCombo.Items)
            {
                // Values[5] must be at least 11 characters long: index 7 picks the hardware letter
                // and indexes 9 and 10 are read further down.
                if (this.asIEDIdentificationParameterValues[5].Substring(7, 1).Equals("H"))
                {
                    if (fteOption.ToString().IndexOf("High_" + this.asIEDIdentificationParameterValues[1]) > -1)
                    {
                        FiederTerminalTypeCombo.SelectedItem = fteOption;
                        break;
                    }
                }
                else if (this.asIEDIdentificationParameterValues[5].Substring(7, 1).Equals("S"))
                {
                    if (fteOption.ToString().IndexOf("Sensor_" + this.asIEDIdentificationParameterValues[1]) > -1)
                    {
                        FiederTerminalTypeCombo.SelectedItem = fteOption;
                        break;
                    }
                }
                else if (fteOption.ToString().IndexOf(this.asIEDIdentificationParameterValues[1]) > -1)
                {
                    FiederTerminalTypeCombo.SelectedItem = fteOption;
                    break;
                } 
           }

			// The first language item starting with the scanned language text is selected.
			foreach(object oLItem in DisplayLanguageCombo.Items)
			{
                if (oLItem.ToString().StartsWith(this.asIEDIdentificationParameterValues[3]))
				{
					DisplayLanguageCombo.SelectedItem = oLItem;
					break;
				}
			}
            // Values are written in this order; each write raises its text box handler, and the
            // name write can rebuild the lists.
            Revision_TextBox.Text = asIEDIdentificationParameterValues[0];
            ConfigurationNameTextBox.Text = asIEDIdentificationParameterValues[1];
            ConfigurationRevisionTextBox.Text = asIEDIdentificationParameterValues[2];
            // An English display language is mapped to the order code "FI".
            if (asIEDIdentificationParameterValues[3].StartsWith("English"))
            {
                DisplayLanguageTextBox.Text = "FI";
            }
            // The power supply code comes from the last letter of values[4]; with any other ending
            // the field is left unchanged.
            if (asIEDIdentificationParameterValues[4].EndsWith("H"))
                PowerSupplyTextBox.Text = "H";
            else if (asIEDIdentificationParameterValues[4].EndsWith("L"))
                PowerSupplyTextBox.Text = "L";
            // Positions 9 and 10 of values[5] hold the optical connector and rear communication
            // codes.
            OpticalConnectorTextBox.Text = asIEDIdentificationParameterValues[5].Substring(9, 1);
            RearCommunicationTextBox.Text = asIEDIdentificationParameterValues[5].Substring(10, 1);
        }

        /// <summary>
        /// Sets the fields from a 17-character order number in values[1], resets the type text on
        /// failure, and stores the result on the object in every case.
        /// </summary>
        private bool SetOrdernumberParameters()
        {
            bool returnValue = true;
            // A full order number is 17 characters long; any other length is rejected and the type
            // is reset to REX521.
            if (asIEDIdentificationParameterValues[1].Length == 17)
            {
                returnValue = SetOrderNumber(asIEDIdentificationParameterValues[1]);
            }
            else
            {
                MessageBox.Show(this, resourceManager.GetString("invalidNumber"), resourceManager.GetString("readIDParams"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                returnValue = false;
            }

            if (!returnValue)
            {
                FeederTerminalTypeTextBox.Text = "REX521";
            }
            SetObjectsOrderNumber();
            return returnValue;
        }

        /// <summary>
        /// Fills the text boxes from a 17-character order number string; returns false for null or
        /// for a wrong length, the latter after showing a message.
        /// </summary>
        private bool SetOrderNumber(string oNumber)
        {
            // The fields are cleared before the length check, so a rejected string also leaves
            // them empty.
            ClearOrderNumberTextFields();
            string orderString = "";
            if (oNumber != null)
            {
                orderString = oNumber;

            }
            else
            {
                return false;
            }
            // Order number layout, 17 characters: 0-5 type, 6 revision, 7 hardware, 8 power
            // supply, 9 optical connector, 10 rear communication, 11-13 configuration name, 14
            // configuration revision, 15-16 display language.
            if (orderString.Length == 17)
            {

                // Each box gets focus before its text is set, so its TextChanged handler validates
                // the field as if the user had typed it.
                FeederTerminalTypeTextBox.Focus();
                FeederTerminalTypeTextBox.Text = "REX521";

                Revision_TextBox.Focus();
                // Example: for a string whose seventh character is "C", the revision box receives
                // "C".
                Revision_TextBox.Text = orderString[6].ToString();

                TypeOfHardwareTextBox.Focus();
                TypeOfHardwareTextBox.Text = orderString[7].ToString();

                PowerSupplyTextBox.Focus();
                PowerSupplyTextBox.Text = orderString[8].ToString();

                OpticalConnectorTextBox.Focus();
                OpticalConnectorTextBox.Text = orderString[9].ToString();

                RearCommunicationTextBox.Focus();
                RearCommunicationTextBox.Text = orderString[10].ToString();

                ConfigurationNameTextBox.Focus();
                // The configuration name is cleared here instead of taken from positions 11-13.
                ConfigurationNameTextBox.Text = "";

                ConfigurationRevisionTextBox.Focus();
                ConfigurationRevisionTextBox.Text = orderString[14].ToString();

                DisplayLanguageTextBox.Focus();
                // The last two characters form the display language code.
                DisplayLanguageTextBox.Text = orderString.Substring(15, 2);

            }
            else
            {
                MessageBox.Show(this, resourceManager.GetString("invalidNumber"), resourceManager.GetString("objectTypeWizard"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void ObjectTypeWizardMain_Load(object sender, System.EventArgs e)
        {
        }

        private void panel13_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        private void wizardControl_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Handles a paste into any order number box: clears every combo and text box, reads the
        /// clipboard and, for text of at least 17 characters, rebuilds the lists for the pasted IED
        /// and fills each field.
        /// </summary>
        private void OrderNumberPasteEvent()
        {
            ClearOrderNumberTextFields();
            RevisionCombo.Items.Clear();
            TypeOfHardwareCombo.Items.Clear();
            PowerSupplyCombo.Items.Clear();
            OpticalConnectorCombo.Items.Clear();
            RearCommunicationCombo.Items.Clear();
            ConfigurationRevisionCombo.Items.Clear();
            DisplayLanguageCombo.Items.Clear();

            RevisionCombo.Text = "";
            TypeOfHardwareCombo.Text = "";
            PowerSupplyCombo.Text = "";
            OpticalConnectorCombo.Text = "";
            RearCommunicationCombo.Text = "";
            ConfigurationRevisionCombo.Text = "";
            DisplayLanguageCombo.Text = "";

            ClearOrderNumberInfoLabels();

            IDataObject clipboardData = Clipboard.GetDataObject();
            string orderString = "";
            // Non-text clipboard content leaves the string empty, which fails the length test
            // below.
            if (clipboardData.GetDataPresent(DataFormats.StringFormat))
            {
                orderString = (string)clipboardData.GetData(DataFormats.StringFormat);
            }

            // Longer clipboard text is accepted; only the first 17 characters are used.
            if (orderString.Length >= 17)
            {
                string typeOfHardware = orderString[7].ToString();
                // Characters 11 to 13 hold the configuration name.
                string configurationName = orderString.Substring(11, 3);
                // The IED key is built as "REX521_<hardware word>_<configuration name>", for
                // example hardware "H" and name "H01" give "REX521_High_H01".
                sIED = "REX521_" + GetTypeOfHardware(typeOfHardware) + "_" + configurationName;
                // The XML lists must be loaded for this IED before the text boxes are filled,
                // because their TextChanged handlers match against those lists.
                ProcessXML();
                // Selects the IED and name combos for the new key; the name selection can trigger
                // ConfigurationNameCombo_SelectedIndexChanged and another rebuild of the lists.
                SetFeederTerminalComboSelection();

                // The type text box handler always forces its text back to "REX521", whatever was
                // pasted.
                FeederTerminalTypeTextBox.Text = orderString.Substring(0, 6);

                Revision_TextBox.Focus();
                Revision_TextBox.Text = orderString[6].ToString();

                TypeOfHardwareTextBox.Focus();
                TypeOfHardwareTextBox.Text = orderString[7].ToString();

                PowerSupplyTextBox.Focus();
                PowerSupplyTextBox.Text = orderString[8].ToString();

                OpticalConnectorTextBox.Focus();
                OpticalConnectorTextBox.Text = orderString[9].ToString();

                RearCommunicationTextBox.Focus();
                RearCommunicationTextBox.Text = orderString[10].ToString();

                ConfigurationNameTextBox.Focus();
                ConfigurationNameTextBox.Text = orderString.Substring(11, 3);

                ConfigurationRevisionTextBox.Focus();
                ConfigurationRevisionTextBox.Text = orderString[14].ToString();

                DisplayLanguageTextBox.Focus();
                DisplayLanguageTextBox.Text = orderString.Substring(15, 2);
            }
            else
            {
                MessageBox.Show(this, resourceManager.GetString("invalidNumber"), resourceManager.GetString("objectTypeWizard"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the relay picture from the package folder, scaled to the current size of the host
        /// picture, or the logo if the file is missing.
        /// </summary>
        private void SetWizardRelayImage()
        {
            string imageName = "REX";
            try
            {
                // Only a missing file is caught here; a corrupt image or a null
                // parentWizard.Picture still throws.
                Image relayImage = Image.FromFile(Path.Combine(ConnectivityPackagePath, imageName + ".jpg"));
                Size pictureSize = parentWizard.Picture.Size;
                parentWizard.Picture = relayImage.GetThumbnailImage(pictureSize.Width, pictureSize.Height, null, IntPtr.Zero);
                // The thumbnail is a separate image, so the loaded original can be disposed.
                relayImage.Dispose();
            }
            catch (FileNotFoundException)
            {
                SetDRAVEVIOLogo();
            }
        }

        /// <summary>
        /// Loads a fallback logo from a common folder two levels above the package folder and shows
        /// it as a 64 by 64 thumbnail; a missing file is reported in a message box.
        /// </summary>
        private void SetDRAVEVIOLogo()
        {
            string[] pathParts = this.ConnectivityPackagePath.Split('\\');

            string rootPath = "";
            if (pathParts.Length > 0)
                rootPath = string.Join(@"\", pathParts, 0, pathParts.Length - 2);

            try
            {
                Image logo = Image.FromFile(rootPath + @"\FI IED Common\Configuration Wizard\dravevio_logo.gif");
                parentWizard.Picture = logo.GetThumbnailImage(64, 64, null, IntPtr.Zero);
            }
            catch (FileNotFoundException exc)
            {
                MessageBox.Show(exc.Message, resourceManager.GetString("fileNotFound"));
            }
        }

        /// <summary>
        /// Sets the cursor for the current blocking operation; the blocking calls run on the UI
        /// thread between the two calls to this method.
        /// </summary>
        private void SetWaitCursor(bool doWait)
        {
            if (doWait)
                Cursor.Current = Cursors.WaitCursor;
            else
                Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Stores the encoded order number on the target object; it is called on Finish, on
        /// entering the import page and before the import verbs run.
        /// </summary>
        private void SetObjectsOrderNumber()
        {
            try
            {
                // The property value is "REX521" followed by the encoded fields; a rejected value
                // is shown as a conflict.
                nso.Dso.SetPropertyValue("OrderNumber", "REX521" + orderNumber.Get());
            }
            catch (Exception)
            {
                MessageBox.Show(resourceManager.GetString("orderNumberConflict"));
            }
        }

		/// <summary>
		/// Sets the type of Hardware.
		/// </summary>
		/// <param name="typeOfHardware">The type of Hardware to be set.</param>
		private void SetTypeOfHardware(string typeOfHardware)
		{
			// Any word other than the four listed leaves the text box unchanged.
			switch (typeOfHardware) 
			{
				case "Basic":
					TypeOfHardwareTextBox.Text = "B";
					break;
				case "Medium":
					TypeOfHardwareTextBox.Text = "M";
					break;
				case "High":
					TypeOfHardwareTextBox.Text = "H";
					break;
				case "High_Sensor":
                    TypeOfHardwareTextBox.Text = "S";
					break;
			}
		}

		/// <summary>
		/// Gets the type of Hardware.
		/// </summary>
		/// <param name="typeOfHardware">The index of the type of Hardware.</param>
		private string GetTypeOfHardware(string typeOfHardware)
		{
			// Hardware letters map to the words used in IED keys; any unknown letter gives "" and
			// so an IED key such as "REX521__H01".
			switch (typeOfHardware) 
			{
				case "B":
					return "Basic";
				case "M":
					return "Medium";
				case "H":
					return "High";
                case "S":
                    return "High_Sensor";
				default:
					return "";
			}
		}

		/// <summary>
		/// Selects the combo items that match sIED and the configuration name taken from it, but
		/// only when the combos hold the full lists.
		/// </summary>
		private void SetFeederTerminalComboSelection()
		{
			if(FiederTerminalTypeCombo.Items.Count==asIEDTypes.Count)
			{
				for(int i= 0; i<asIEDTypes.Count; i++)
				{
					if(sIED==(string) asIEDTypes[i])
						FiederTerminalTypeCombo.SelectedIndex = i;
				}
			}

			string[] keyParts = sIED.Split('_');

			string configurationName = "";

			// The key is split the same way: a three-part key has the name last, while High_Sensor
			// adds a fourth part.
			if(keyParts.Length == 3)
			{
				configurationName = keyParts[2];
			}
			else
			{				
				configurationName = keyParts[3];
			}

			if(ConfigurationNameCombo.Items.Count==asConfNames.Count)
			{
				for(int i= 0; i<asConfNames.Count; i++)
				{
					// Selecting a name, when the index changes, raises
					// ConfigurationNameCombo_SelectedIndexChanged, which clears and rebuilds the
					// other combos for that name.
					if(configurationName==(string) asConfNames[i])
						ConfigurationNameCombo.SelectedIndex = i;
				}
			}

		}



		/// <summary>
		/// Offline start: takes the IED key from the object's IEDType, loads its lists and, when a
		/// stored order number exists, decodes it into list indexes and writes each code into its
		/// text box.
		/// </summary>
		private void GetObjectOrderNumberParameters()
		{
			object	o = new object();

			if(nso.Dso!=null)
				o		= nso.Dso.GetPropertyValue("IEDType");

			if(o!=null)
			{
				sIED	= o.ToString();
				FeederTerminalTypeTextBox.Text	= "REX521";
				// The lists must be loaded for the key before the stored indexes are looked up in
				// them.
				ProcessXML();

				SetFeederTerminalComboSelection();

				o = nso.Dso.GetPropertyValue("OrderNumber");
				if(o!=null)
				{
					string	storedOrderNumber = o.ToString();
					// The stored order number starts with "REX521"; the rest is converted into the
					// eight list indexes used below.
					if(storedOrderNumber.Length>"REX521".Length)
					{
						int [] comboSelect;
						// The prefix is stripped first, because the decoder expects only the
						// encoded fields.
						orderNumber.GetComboSelectFromString(storedOrderNumber.Remove(0, "REX521".Length), out comboSelect);

						// The index order in comboSelect is revision, hardware, power supply,
						// optical connector, rear communication, configuration name, configuration
						// revision and display language.
						Revision_TextBox.Text					= asRevisions[comboSelect[0]];
						TypeOfHardwareTextBox.Text				= asTypeOfHardwares[comboSelect[1]];
						PowerSupplyTextBox.Text					= asPowerSupplies[comboSelect[2]];
						OpticalConnectorTextBox.Text		    = asOpticalConnectors[comboSelect[3]];
						RearCommunicationTextBox.Text	        = asRearCommunications[comboSelect[4]];
						ConfigurationNameTextBox.Text			= asConfNames[comboSelect[5]].ToString();
						ConfigurationRevisionTextBox.Text		= asConfigurationRevisions[comboSelect[6]];
						DisplayLanguageTextBox.Text				= asDisplayLanguages[comboSelect[7]];
					}
				}
			}
		}

       
        /// <summary>
        /// Imports a downloaded SCL file into the target object through the kernel's import tools,
        /// then finds the object again by GUID and, on success, copies SCLIedType into IEDType;
        /// returns false on any failure.
        /// </summary>
        private bool ImportFile(string sclFileName)
        {
            bool returnValue = true;
			bool done =false;
						
			if(nso.Dso==null)
			{ 
				new PCMToolMessage(resourceManager.GetString("incompleteNso"), Category.WORNING);
                return false;
			}
			
			// The GUID, kernel and structure type are saved first because a failed import may
			// leave nso stale, and the object is found again by GUID.
			Guid guid	= nso.GuidValue;
			IPCMKernel kernel	= nso.Kernel;
			DataStructureType structureType = nso.StructureType;
			
			// AS objects use the SCLImport tool and IED objects use the SCLHandler; other
			// structure types import nothing and only refresh the object.
			if(nso.StructureType==DataStructureType.AS)
			{
				if(nso.Kernel==null)
				{
					new PCMToolMessage(resourceManager.GetString("incompleteNso"), Category.WORNING);
                    return false;
				}

                ISCLImport oSCLImport = (ISCLImport)nso.Kernel.GetToolDescriptorInstance("SCLImport");

				if(oSCLImport==null)
				{	
					nso.Kernel.Navigator.OutputWindow.AddPane().OutputText(resourceManager.GetString("sclImportError"), OutputIcon.Critical);
					return false;
				}
				try
				{
					// The arguments are the file, the object's caption and the object.
					oSCLImport.Import(sclFileName,nso.Caption,nso);
				}
				catch
				{
					// After a failed import, the object is looked up again by its saved GUID.
					nso	= kernel.Navigator.GetStructure(structureType).GetObject(guid);
					new PCMToolMessage(resourceManager.GetString("errorImporting"), Category.ERROR);
					returnValue = false;
				}
			}
			else if(nso.StructureType==DataStructureType.IED)
			{
				if(nso.Kernel==null)
				{
					new PCMToolMessage(resourceManager.GetString("incompleteNso"), Category.WORNING);
					return false;
				}

				try
				{
					
					object oSCLHandler					= null;
					object oImportType					= null;
					object oObjectTypeHandling			= null;
					object oTechKeyDesignation			= null;
					object oSCLImportOptions  			= null;

					// The import options are built through reflection so that type enums in that
					// assembly are resolved when the code runs; if any step throws, the typed
					// two-argument ImportSCL call below is used instead.
					Assembly assembly					= System.Reflection.Assembly.LoadWithPartialName("DRAVEVIO.PCM.SCLHandlerCommon");
					// The types are fetched by full name; a missing one makes the later IsEnum
					// call throw, which lands in the outer catch and leads to the typed fallback.
					Type eimportArg						= assembly.GetType("DRAVEVIO.PCM.SCLHandlerCommon.enumImportType");
					Type eObjectTypeHandlingArg			= assembly.GetType("DRAVEVIO.PCM.SCLHandlerCommon.enumObjectTypeHandling");
					Type eTechKeyDesignationArg			= assembly.GetType("DRAVEVIO.PCM.SCLHandlerCommon.enumTechKeyDesignation");
					
					if(eimportArg.IsEnum)
					{
						// Enum values are read as static fields; the argument given to GetValue is
						// ignored.
						oImportType					= eimportArg.GetField("Update").GetValue("Update");
					}
					if(eObjectTypeHandlingArg.IsEnum)
					{
						oObjectTypeHandling			= eObjectTypeHandlingArg.GetField("DontImportUnknown").GetValue("DontImportUnknown");
					}
					if(eTechKeyDesignationArg.IsEnum)
					{
						oTechKeyDesignation			= eTechKeyDesignationArg.GetField("UseSCLNames").GetValue("UseSCLNames");
					}

					// Positional constructor arguments for the options object: import type,
					// designation, object type handling, then three fixed values.
					object[] parametrit				= new object[6];
					parametrit[0]					= oImportType;
					parametrit[1]					= oTechKeyDesignation;
					parametrit[2]					= oObjectTypeHandling;
					parametrit[3]					= null;
					parametrit[4]					= false;
					parametrit[5]					= true; 

					// The options object is created by name with case-insensitive lookup and the
					// six arguments.
					oSCLImportOptions				= assembly.CreateInstance("DRAVEVIO.PCM.SCLHandlerCommon.SCLImportOptions", true, BindingFlags.Default, null, parametrit, null, null );
					oSCLHandler						= nso.Kernel.GetToolDescriptorInstance("SCLHandler");
	
					if(oSCLHandler==null)
					{	
						nso.Kernel.Navigator.OutputWindow.AddPane().OutputText(resourceManager.GetString("sclHandlerError"), OutputIcon.Critical);
						return false;
					}

					try
					{
						// The working directory is set to the application base before import,
						// which the handler may rely on for relative paths.
						Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
						// Late-bound call with the object, the file and the options; a failure
						// here returns false at once instead of using the fallback.
						oSCLHandler.GetType().InvokeMember("ImportSCL", BindingFlags.InvokeMethod, null, oSCLHandler, new object[] {nso, sclFileName, oSCLImportOptions} );
					}
					catch
					{
						nso	= kernel.Navigator.GetStructure(structureType).GetObject(guid);
						new PCMToolMessage(resourceManager.GetString("errorImporting"), Category.ERROR);
						return false;
					}
					done =true;
				}
				catch
				{
					// Any failure before the late-bound import, such as a missing assembly or
					// type, selects the typed two-argument import below.
					done =false;
				}
				if(!done)
				{
					IPCMSCLHandler oSCLHandler					= (IPCMSCLHandler)nso.Kernel.GetToolDescriptorInstance("SCLHandler");
					
					if(oSCLHandler==null)
					{	
						nso.Kernel.Navigator.OutputWindow.AddPane().OutputText(resourceManager.GetString("sclHandlerError"), OutputIcon.Critical);
						return false;
					}
					
					try
					{
						Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
						oSCLHandler.ImportSCL(nso, sclFileName);
					}
					catch
					{
						nso	= kernel.Navigator.GetStructure(structureType).GetObject(guid);
						new PCMToolMessage(resourceManager.GetString("errorImporting"), Category.ERROR);
						returnValue = false;
					}
				}
			}

						
			// The object is looked up again by GUID after any import, since the old reference may
			// have been replaced.
			nso	= kernel.Navigator.GetStructure(structureType).GetObject(guid);
			
			if(returnValue)
			{
                // A missing object after the lookup counts as a failure.
                if (nso!=null && nso.Dso!=null)
                {
                    if (nso.Dso.HasProperty("SCLIedType"))
                    {
                        object value = nso.Dso.GetPropertyValue("SCLIedType");
                    
                        try
                        {

                            // After a successful import, IEDType is set from SCLIedType; a
                            // rejected value is ignored.
                            nso.Dso.SetPropertyValue("IEDType", value);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    new PCMToolMessage(resourceManager.GetString("incompleteNso"), Category.WORNING);
                    return false;
                }
           
            }

            return returnValue;
        }

        /// <summary>
        /// Finds the ProtocolName of the object's AS counterpart or of its nearest ancestor; the
        /// value decides between the IEC61850 paths and the verb-based import.
        /// </summary>
        private string GetProtocol(IPCMNavigatorStructureObject nso)
        {
            bool found = false;
            IPCMNavigatorStructureObject parentNso = null;

            string protocol = "";

            // Outside the AS structure, the matching AS object is looked up first; if the object
            // is not in AS, the protocol is empty.
            if (!nso.Kernel.Navigator.ActiveStructure.Equals(DataStructureType.AS))
            {



                // Locates the AS structure among the navigator's structures.
                IPCMNavigatorStructure[] structs = nso.Kernel.Navigator.GetStructures();
                IPCMNavigatorStructure asStructure = null;
                foreach (IPCMNavigatorStructure thisStruct in structs)
                {
                    if (thisStruct.StructureType.Equals(DataStructureType.AS))
                    {
                        asStructure = thisStruct;
                        break;
                    }
                }

                try
                {
                    // Only objects that also belong to AS have a counterpart there.
                    if (((DataStructureObject)nso.Dso).DataStructureTypeCollection.Contains(DataStructureType.AS))

                        parentNso = asStructure.GetObject(nso.Dso);
                    else
                        return "";
                }
                catch
                {
                    return "";
                }
            }
            else
                parentNso = nso;

            // The search walks up through the parents until ProtocolName is found, stopping at an
            // SCL object or the root; if nothing is found the result is empty.
            while (!found && parentNso != null && !parentNso.Dso.DataStructureObjectType.Equals(DataStructureObjectType.SCL))
            {
                if (parentNso.Dso.HasProperty("ProtocolName"))
                {
                    protocol = (string)parentNso.Dso.GetPropertyValue("ProtocolName");
                    found = true;
                }

                // The loop moves to the parent even after a match, and the loop test then stops
                // it.
                parentNso = parentNso.GetParent();
            }



            return protocol;
        }

        private void SetDebugMode(bool debugOn)
        {
            if (debugOn)
                debug = true;
            else
                debug = false;

        }

        #region ftp library

        /// <summary>
        /// Opens the FTP control connection to the given IPv4 address and checks the greeting;
        /// failures surface as IOException for the caller's message.
        /// </summary>
        private void ConnectToDongle(string ip)
        {
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Port 21 is the FTP control port; ip must be a dotted IPv4 address or IPAddress.Parse
            // throws.
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ip), remotePort);

            try
            {
                clientSocket.Connect(ep);
            }
            catch (Exception e)
            {
                // The original exception is replaced by a fixed message.
                throw new IOException("Couldn't connect to remote server");
            }

            // Reads the server greeting before any command is sent.
            this.ReadFTPReply();

            // 220 is the greeting for a ready server; any other greeting closes the socket and
            // reports the reply text after the code.
            if (retValue != 220)
            {
                this.FTPClose();
                throw new IOException(reply.Substring(4));
            }
            if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("Connected to " + ip);
        }

        /// <summary>
        /// Logs in with USER and, when the server asks, PASS; any unexpected reply code becomes an
        /// IOException carrying the server's text.
        /// </summary>
        private void FTPAuthentication(string username, string pass)
        {
            if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("USER " + username);
            this.SendFTPCommand("USER " + username);

            // 230 after USER means no password is needed; 331 asks for PASS; any other code aborts
            // the login.
            if (retValue != 331 && retValue != 230)
            {
                throw new IOException(reply.Substring(4));
            }

            if (retValue != 230)
            {
                // The password is masked in the debug output.
                if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("PASS xxx");
                this.SendFTPCommand("PASS " + pass);

                // 202 is accepted as well, since it means no password was required.
                if (retValue != 230 && retValue != 202)
                {
                    throw new IOException(reply.Substring(4));
                }
            }
        }

        private void SetBinaryMode(bool mode)
        {
            if (mode)
            {
                this.SendFTPCommand("TYPE I");
            }
            else
            {
                this.SendFTPCommand("TYPE A");
            }

            if (retValue != 200)
            {
                throw new IOException(reply.Substring(4));
            }
        }

        /// <summary>
        /// Downloads one remote file over a passive data connection into a local file, optionally
        /// resuming from the local file's length, and checks the final transfer reply.
        /// </summary>
        private void FTPDownload(string remFileName, string locFile, bool resume)
        {
            string saveFileName = locFile;

            // Binary mode is set before the data socket is opened so the configuration file
            // arrives byte for byte.
            this.SetBinaryMode(true);

            // open streams
            if (saveFileName.Equals(""))
            {
                // An empty local name means the remote name is used in the working directory.
                saveFileName = remFileName;
            }

            // The file is created empty first because it is opened below with FileMode.Open, which
            // needs an existing file.
            if (!File.Exists(saveFileName))
            {
                Stream tmp = File.Create(saveFileName);
                tmp.Close();
            }

            // The file is opened without truncation, so with resume false an existing longer file
            // would keep its old tail; the caller deletes the target first for this reason.
            FileStream stream = new FileStream(saveFileName, FileMode.Open);
            if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("File stream open");

            // PASV is sent and the data socket connected before REST and RETR, as passive mode
            // requires.
            this.CreateDataSocket();

            long offset = 0;

            // With resume, REST asks the server to start at the local length; any reply other than
            // 350 falls back to offset 0.
            if (resume)
            {
                offset = stream.Length;
                if (offset > 0)
                {
                    this.SendFTPCommand("REST " + offset);
                    if (retValue != 350)
                    {
                        offset = 0;
                    }
                }
                if (offset > 0)
                {
                    if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("seeking to " + offset);
                    long npos = stream.Seek(offset, SeekOrigin.Begin);
                    if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("new pos=" + npos);
                }
            }

            // RETR starts the transfer on the data socket that is already connected.
            this.SendFTPCommand("RETR " + remFileName);

            // 125 and 150 both mean the data transfer is starting; the final 226 or 250 is read
            // after the data socket closes, unless it came in the same read as the start, since
            // ReadFTPLine keeps only the last line of a read.
            bool transferEnded = retValue == 226 || retValue == 250;
            if (retValue != 150 && retValue != 125 && !transferEnded)
            {
                throw new IOException(reply.Substring(4));
            }

            while (true)
            {
                // Receive blocks until data arrives or until the server closes the data
                // connection, which returns 0.
                bytes = cSocket.Receive(buffer, buffer.Length, 0);
                // Write comes before the zero check, and writing zero bytes is harmless, so the
                // loop stops after the remote side closes the data connection.
                stream.Write(buffer, 0, bytes);
                if (bytes <= 0)
                {
                    break;
                }
            }

            stream.Close();
            if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("File stream closed");

            // The data socket is closed before the final reply is read.
            if (cSocket.Connected)
            {
                cSocket.Close();
                cSocket = null;
                if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("Data socket closed");
            }

            if (!transferEnded) this.ReadFTPReply();

            if (retValue != 226 && retValue != 250)
            {
                throw new IOException(reply.Substring(4));
            }
        }

        /// <summary>
        /// Ends the FTP session and releases both sockets.
        /// </summary>
        private void FTPClose()
        {
            // QUIT is sent only while the control socket is still open; Cleanup then closes the
            // data and control sockets and clears them.
            if (clientSocket != null)
            {
                this.SendFTPCommand("QUIT");
            }
            this.Cleanup();
            if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("Closed");
        }

        /// <summary>
        /// Reads one reply and stores its line and its numeric code for the caller.
        /// </summary>
        private void ReadFTPReply()
        {
            reply = ReadFTPLine();
            // The first three characters must be the numeric reply code; any other reply makes
            // int.Parse throw.
            retValue = int.Parse(reply.Substring(0, 3));
        }

        /// <summary>
        /// Closes whichever sockets are open and clears them, so repeated calls are harmless.
        /// </summary>
        private void Cleanup()
        {
            if (cSocket != null)
            {
                cSocket.Close();
                cSocket = null;
            }
            if (clientSocket != null)
            {
                clientSocket.Close();
                clientSocket = null;
                if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("Socket closed");
            }
        }

        /// <summary>
        /// Reads from the control connection until a short receive, keeps the last complete line,
        /// and reads again while that line is a continuation line.
        /// </summary>
        private string ReadFTPLine()
        {
            string tmpReply = "";

            while (true)
            {
                bytes = clientSocket.Receive(buffer, buffer.Length, 0);
                tmpReply += ASCII.GetString(buffer, 0, bytes);
                // A receive shorter than the buffer is taken as the end of the reply; a reply of
                // exactly 512 bytes causes one more blocking receive.
                if (bytes < buffer.Length)
                {
                    break;
                }
            }

            char[] seperator = { '\n' };
            string[] strArr = tmpReply.Split(seperator);

            // The reply normally ends with "\n", so the last split element is empty and the final
            // complete line is the second to last; a reply of two characters or fewer has no such
            // line.
            if (tmpReply.Length > 2)
            {
                tmpReply = strArr[strArr.Length - 2];
            }
            else
            {
                tmpReply = strArr[0];
            }

            // FTP multi-line replies use "nnn-" on continuation lines and "nnn " on the final
            // line, so a dash at index 3 means the reply is incomplete and the next chunk is read
            // recursively.
            if (!tmpReply.Substring(3, 1).Equals(" ")) return ReadFTPLine();

            else
            {
                if (debug)
                {
                    for (int k = 0; k < strArr.Length - 1; k++)
                    {
                        nso.Kernel.Navigator.OutputWindow.AddPane().OutputText(strArr[k]);
                    }
                }
            }
            return tmpReply;
        }

        /// <summary>
        /// Sends one command line and reads its reply synchronously, so retValue and reply then
        /// describe this command's answer.
        /// </summary>
        private void SendFTPCommand(string command)
        {
            // CR and LF are stripped so a value cannot inject a second command line; exactly one
            // CRLF is added.
            command = command.Replace("\r", "").Replace("\n", "");
            byte[] cmdBytes = Encoding.ASCII.GetBytes((command + "\r\n").ToCharArray());
            clientSocket.Send(cmdBytes, cmdBytes.Length, 0);
            this.ReadFTPReply();
        }

        /// <summary>
        /// Sends PASV, parses the server's address and port from the 227 reply and connects the
        /// data socket there.
        /// </summary>
        private void CreateDataSocket()
        {
            this.SendFTPCommand("PASV");

            if (retValue != 227)
            {
                throw new IOException(reply.Substring(4));
            }

            int index1 = reply.IndexOf('(');
            int index2 = reply.IndexOf(')');
            // The address and port are the comma list inside the parentheses of the 227 reply.
            string ipData = reply.Substring(index1 + 1, index2 - index1 - 1);
            int[] parts = new int[6];

            int len = ipData.Length;
            int partCount = 0;
            string buf = "";

            // Six numbers are expected, four address octets and two port bytes; a seventh value
            // overruns the parts array and throws.
            for (int i = 0; i < len && partCount <= 6; i++)
            {
                // Characters are taken one at a time; digits accumulate and commas close a number.
                char ch = char.Parse(ipData.Substring(i, 1));
                if (char.IsDigit(ch))
                    buf += ch;
                else if (ch != ',')
                {
                    throw new IOException("Malformed PASV reply: " + reply);
                }
                // The last number has no trailing comma, so the final character also closes the
                // current number.
                if (ch == ',' || i + 1 == len)
                {
                    try
                    {
                        parts[partCount++] = int.Parse(buf);
                        buf = "";
                    }
                    catch (Exception e1)
                    {
                        throw new IOException("Malformed PASV reply: " + reply);
                    }
                }
            }

            // The first four numbers form the dotted data address.
            string ipAddress = parts[0] + "." + parts[1] + "." + parts[2] + "." + parts[3];

            // The last two PASV numbers are the high and low bytes of the data port, so (4, 1)
            // gives 4 * 256 + 1 = 1025.
            int port = (parts[4] << 8) + parts[5];

            cSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ipAddress), port);
            try
            {
                cSocket.Connect(ep);
                if (debug) nso.Kernel.Navigator.OutputWindow.AddPane().OutputText("Data Socket connected");
            }
            catch (Exception e)
            {
                // The connection error is replaced by a fixed message.
                throw new IOException("Can't connect to remote server");
            }
        }
        #endregion
        #region SCL Import

        /// <summary>
        /// Returns the two-letter language of the current user culture, which is used as a help
        /// folder name.
        /// </summary>
        private string GetLanguage()
        {
            string lang="";
            try
            {
                // The user management tool is fetched from the kernel by name.
                IPCMUserManagement oUMS		= (IPCMUserManagement)nso.Kernel.GetToolDescriptorInstance("UMS");
                // The first two letters of the culture name select the help folder; on any failure
                // EN is used.
                lang = oUMS.GetCurrentCulture().Name.Substring(0,2);
            }
            catch{}
            if (lang == "")
                return "EN";
            else
                return lang;
        }

        /// <summary>
        /// The standard folder for help is fixed to IEC.
        /// </summary>
        private string GetStandard()
        {
            return "IEC";
        }
        #endregion

        #endregion

    }
}
