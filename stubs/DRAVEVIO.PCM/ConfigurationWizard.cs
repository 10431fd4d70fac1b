// Stand-in for the host tool's configuration wizard API (DRAVEVIO.PCM.PCMConfigurationWizard) and
// its communication page (DRAVEVIO.PCM.Communication). Not the host itself.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.PCMConfigurationWizard
{
    public interface IPCMConfigurationWizardControl
    {
        event CancelEventHandler NextClick;
        event CancelEventHandler BackClick;
        event EventHandler FinishClick;
        Status ShowFinishButton { get; set; }
        Status ShowNextButton { get; set; }
        Status EnableNextButton { get; set; }
        Status EnableBackButton { get; set; }
        bool AssignDefaultButton { get; set; }
        string Title { get; set; }
        Image Picture { get; set; }
    }

    public interface IPCMConfigurationWizard
    {
        void SetWizardControl(IPCMConfigurationWizardControl wizardControl);
        void SetTargetObject(IPCMNavigatorStructureObject nso);
        WizardPage[] GetWizardPages();
    }

    public interface IPCMConfigurationWizardBroker
    {
        IPCMConfigurationWizard GetConfigurationWizard();
    }
}

namespace DRAVEVIO.PCM.PCMConfigurationWizard
{
    /// <summary>
    /// The host's wizard dialog: when it loads it takes the wizard from the object's type, hands it
    /// this dialog and the object, and shows its pages from the first. Its wizard control raises
    /// the button events with itself as sender; the dialog passes them on to the wizard.
    /// </summary>
    public class PCMConfigurationWizard : Crownwood.DotNetMagic.Forms.WizardDialog, IPCMConfigurationWizardControl
    {
        private const int WM_PASTE = 0x0302;
        private IPCMNavigatorStructureObject nso;

        public event CancelEventHandler NextClick;
        public event CancelEventHandler BackClick;
        public event EventHandler FinishClick;

        public PCMConfigurationWizard(IPCMNavigatorStructureObject nso)
        {
            this.nso = nso;
            Size = new Size(430, 460);
            wizardControl.NextClick += new CancelEventHandler(wizardControl_NextClick);
            wizardControl.BackClick += new CancelEventHandler(wizardControl_BackClick);
            wizardControl.FinishClick += new EventHandler(wizardControl_FinishClick);
        }

        public Status ShowFinishButton { get { return wizardControl.ShowFinishButton; } set { wizardControl.ShowFinishButton = value; } }
        public Status ShowNextButton { get { return wizardControl.ShowNextButton; } set { wizardControl.ShowNextButton = value; } }
        public Status EnableNextButton { get { return wizardControl.EnableNextButton; } set { wizardControl.EnableNextButton = value; } }
        public Status EnableBackButton { get { return wizardControl.EnableBackButton; } set { wizardControl.EnableBackButton = value; } }
        public bool AssignDefaultButton { get { return wizardControl.AssignDefaultButton; } set { wizardControl.AssignDefaultButton = value; } }
        public string Title { get { return wizardControl.Title; } set { wizardControl.Title = value; } }
        public Image Picture { get { return wizardControl.Picture; } set { wizardControl.Picture = value; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            IPCMConfigurationWizardBroker broker = nso.PCMObjectType as IPCMConfigurationWizardBroker;
            if (broker == null)
                return;
            IPCMConfigurationWizard wizard = broker.GetConfigurationWizard();
            wizard.SetWizardControl(this);
            wizard.SetTargetObject(nso);
            // The window keeps the title the wizard gave for its object; the header follows the pages.
            Text = Title;
            wizardControl.WizardPages.AddRange(wizard.GetWizardPages());
            if (wizardControl.SelectedIndex < 0)
                wizardControl.SelectedIndex = 0;
            wizardControl.ShowSelectedPage();
        }

        /// <summary>
        /// Ctrl+V in a text box reaches the box as WM_PASTE, as it does on Windows; Mono's text box
        /// pastes without sending the message.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            TextBoxBase box = Control.FromHandle(msg.HWnd) as TextBoxBase;
            if (keyData == (Keys.Control | Keys.V) && box != null)
            {
                Message paste = Message.Create(msg.HWnd, WM_PASTE, IntPtr.Zero, IntPtr.Zero);
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { paste });
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void wizardControl_NextClick(object sender, CancelEventArgs e)
        {
            if (NextClick != null)
                NextClick(sender, e);
        }

        private void wizardControl_BackClick(object sender, CancelEventArgs e)
        {
            if (BackClick != null)
                BackClick(sender, e);
        }

        private void wizardControl_FinishClick(object sender, EventArgs e)
        {
            if (FinishClick != null)
                FinishClick(sender, e);
        }
    }
}

namespace DRAVEVIO.PCM.Communication
{
    using DRAVEVIO.PCM.PCMConfigurationWizard;

    /// <summary>
    /// The host's communication page: the protocol and address of the object's parent. An object
    /// with no communication parent (none with a protocol) gets no page.
    /// </summary>
    public class CommunicationConfigWizard : IPCMConfigurationWizard
    {
        private IPCMConfigurationWizardControl wizardControl;
        private WizardPage[] pages = new WizardPage[0];
        private WizardPage page = new WizardPage();
        private Label protocolLabel = new Label();
        private Label addressLabel = new Label();

        public CommunicationConfigWizard()
        {
            page.Name = "Communication";
            page.CaptionTitle = "Communication";
            page.SubTitle = "Protocol and address of the communication parent";
            protocolLabel.SetBounds(16, 16, 360, 20);
            addressLabel.SetBounds(16, 44, 360, 20);
            page.Controls.AddRange(new Control[] { protocolLabel, addressLabel });
            page.Visible = false;
            page.Enter += new EventHandler(page_Enter);
        }

        public void SetWizardControl(IPCMConfigurationWizardControl wizardControl)
        {
            this.wizardControl = wizardControl;
        }

        public void SetTargetObject(IPCMNavigatorStructureObject nso)
        {
            IPCMNavigatorStructureObject parent = nso.GetParent();
            protocolLabel.Text = "Protocol: " + ParentValue(parent, "ProtocolName");
            addressLabel.Text = "Address: " + ParentValue(parent, "IP");
            pages = ParentValue(parent, "ProtocolName") == "" ? new WizardPage[0] : new WizardPage[] { page };
        }

        public WizardPage[] GetWizardPages()
        {
            return pages;
        }

        private static string ParentValue(IPCMNavigatorStructureObject parent, string name)
        {
            if (parent == null || parent.Dso == null || !parent.Dso.HasProperty(name))
                return "";
            return Convert.ToString(parent.Dso.GetPropertyValue(name));
        }

        /// <summary>
        /// The page asks nothing more, so Back and Next stay open on it.
        /// </summary>
        private void page_Enter(object sender, EventArgs e)
        {
            wizardControl.EnableBackButton = Status.Yes;
            wizardControl.EnableNextButton = Status.Yes;
        }
    }
}
