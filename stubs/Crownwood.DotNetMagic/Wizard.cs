// Stand-in for the Crownwood.DotNetMagic wizard controls the host's wizard dialog is built on:
// pages, a control that shows one page at a time, and the dialog that holds it. Not the library.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    public enum Status { Default, Yes, No, Enable, Disable }

    /// <summary>
    /// One page of a wizard. Enter fires when the page is shown.
    /// </summary>
    public class WizardPage : Panel
    {
        private string captionTitle = "";
        private string subTitle = "";
        private bool fullPage;
        private bool selected;
        private string toolTip = "";

        public string CaptionTitle { get { return captionTitle; } set { captionTitle = value; } }
        public string SubTitle { get { return subTitle; } set { subTitle = value; } }
        public bool FullPage { get { return fullPage; } set { fullPage = value; } }
        public bool Selected { get { return selected; } set { selected = value; } }
        public string ToolTip { get { return toolTip; } set { toolTip = value; } }
        public Color InactiveBackColor { get; set; }
        public Color InactiveTextBackColor { get; set; }
        public Color InactiveTextColor { get; set; }
        public Color SelectBackColor { get; set; }
        public Color SelectTextBackColor { get; set; }
        public Color SelectTextColor { get; set; }
    }

    public class WizardPageCollection : CollectionBase
    {
        public WizardPage this[int index]
        {
            get { return (WizardPage)List[index]; }
        }

        public void Add(WizardPage page)
        {
            List.Add(page);
        }

        public void AddRange(WizardPage[] pages)
        {
            foreach (WizardPage page in pages)
                List.Add(page);
        }

        public int IndexOf(WizardPage page)
        {
            return List.IndexOf(page);
        }
    }

    /// <summary>
    /// Shows the selected page between a header and a trailer panel.
    /// </summary>
    public class WizardControl : UserControl
    {
        private WizardPageCollection wizardPages = new WizardPageCollection();
        private Panel headerPanel = new Panel();
        private Panel trailerPanel = new Panel();
        private string title = "";
        private Font subTitleFont;

        public event CancelEventHandler NextClick;
        public event CancelEventHandler BackClick;
        public event EventHandler FinishClick;

        public WizardPageCollection WizardPages { get { return wizardPages; } }
        public Panel HeaderPanel { get { return headerPanel; } }
        public Panel TrailerPanel { get { return trailerPanel; } }
        public string Title { get { return title; } set { title = value; } }
        public Font SubTitleFont { get { return subTitleFont; } set { subTitleFont = value; } }

        /// <summary>
        /// The index of the page marked Selected; pages carry the selection.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < wizardPages.Count; i++)
                    if (wizardPages[i].Selected)
                        return i;
                return -1;
            }
            set
            {
                for (int i = 0; i < wizardPages.Count; i++)
                    wizardPages[i].Selected = (i == value);
            }
        }

        protected void OnNextClick(CancelEventArgs e)
        {
            if (NextClick != null)
                NextClick(this, e);
        }

        protected void OnBackClick(CancelEventArgs e)
        {
            if (BackClick != null)
                BackClick(this, e);
        }

        protected void OnFinishClick(EventArgs e)
        {
            if (FinishClick != null)
                FinishClick(this, e);
        }
    }
}

namespace Crownwood.DotNetMagic.Forms
{
    using Crownwood.DotNetMagic.Controls;

    public class WizardDialog : Form
    {
        protected WizardControl wizardControl;

        public WizardDialog()
        {
            wizardControl = new WizardControl();
            wizardControl.Dock = DockStyle.Fill;
            Controls.Add(wizardControl);
        }
    }
}
