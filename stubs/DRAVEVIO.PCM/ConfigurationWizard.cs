// Stand-in for the host tool's configuration wizard API (DRAVEVIO.PCM.PCMConfigurationWizard) and
// its communication page (DRAVEVIO.PCM.Communication). Not the host itself.
using System;
using System.ComponentModel;
using System.Drawing;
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
    /// The host's wizard dialog: shows the pages of the object type's wizard.
    /// </summary>
    public class PCMConfigurationWizard : Crownwood.DotNetMagic.Forms.WizardDialog, IPCMConfigurationWizardControl
    {
        private IPCMNavigatorStructureObject nso;

        public event CancelEventHandler NextClick;
        public event CancelEventHandler BackClick;
        public event EventHandler FinishClick;

        public PCMConfigurationWizard(IPCMNavigatorStructureObject nso)
        {
            this.nso = nso;
        }

        public Status ShowFinishButton { get; set; }
        public Status ShowNextButton { get; set; }
        public Status EnableNextButton { get; set; }
        public Status EnableBackButton { get; set; }
        public bool AssignDefaultButton { get; set; }
        public string Title { get { return Text; } set { Text = value; } }
        public Image Picture { get; set; }
    }
}

namespace DRAVEVIO.PCM.Communication
{
    using DRAVEVIO.PCM.PCMConfigurationWizard;
    using DRAVEVIO.PCM.PCMInterfaces.Communication;

    /// <summary>
    /// The host's communication page: protocol and address of the object's parent.
    /// </summary>
    public class CommunicationConfigWizard : IPCMConfigurationWizard
    {
        public void SetWizardControl(IPCMConfigurationWizardControl wizardControl)
        {
        }

        public void SetTargetObject(IPCMNavigatorStructureObject nso)
        {
        }

        public WizardPage[] GetWizardPages()
        {
            return new WizardPage[0];
        }
    }

    /// <summary>
    /// Reads parameters from the relay.
    /// </summary>
    public class PCMCommunicationWrapper
    {
        /// <summary>
        /// The simulated relay: a name=value file, set by the host program.
        /// </summary>
        public static string DeviceFile = "";

        public PCMParameterJobReadyEventHandler PCMParameterJobReadyEventHandler;
        public PCMParameterJobStatusEventHandler PCMParameterJobStatusEventHandler;

        public int RetryCount { get; set; }
        public int RetryDelay { get; set; }

        public void BeginSession(IPCMNavigatorStructureObject nso, string address, string client, string password)
        {
        }

        public void StartParameterReadJob(PCMParameterDescription[] descriptions, ParameterJobControl control)
        {
        }

        public void EndSession()
        {
        }
    }
}
