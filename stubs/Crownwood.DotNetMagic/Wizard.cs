// Stand-in for the Crownwood.DotNetMagic wizard controls the host's wizard dialog is built on:
// pages, a control that shows one page at a time, and the dialog that holds it. Not the library.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// How a wizard button is shown or enabled: Default leaves it to the page position.
    /// </summary>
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

        /// <summary>
        /// Raised by the wizard control when it shows this page.
        /// </summary>
        public new event EventHandler Enter;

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

        internal void RaiseEnter()
        {
            if (Enter != null)
                Enter(this, EventArgs.Empty);
        }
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
    /// Shows the selected page between a header (title, page subtitle, picture) and a trailer
    /// with the Back, Next, Finish and Cancel buttons.
    /// </summary>
    public class WizardControl : UserControl
    {
        private WizardPageCollection wizardPages = new WizardPageCollection();
        private Panel headerPanel = new Panel();
        private Panel trailerPanel = new Panel();
        private Panel pagePanel = new Panel();
        private Label titleLabel = new Label();
        private Label subTitleLabel = new Label();
        private PictureBox pictureBox = new PictureBox();
        private Button backButton = new Button();
        private Button nextButton = new Button();
        private Button finishButton = new Button();
        private Button cancelButton = new Button();
        private WizardPage shownPage;
        private Status showFinishButton = Status.Default;
        private Status showNextButton = Status.Default;
        private Status enableNextButton = Status.Default;
        private Status enableBackButton = Status.Default;
        private bool assignDefaultButton;
        private Font subTitleFont;

        public event CancelEventHandler NextClick;
        public event CancelEventHandler BackClick;
        public event EventHandler FinishClick;

        public WizardControl()
        {
            titleLabel.Font = new Font(Font, FontStyle.Bold);
            titleLabel.SetBounds(8, 6, 300, 20);
            subTitleLabel.SetBounds(16, 30, 300, 28);
            pictureBox.Dock = DockStyle.Right;
            pictureBox.Size = new Size(64, 64);
            pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox.Image = new Bitmap(64, 64);
            headerPanel.Controls.AddRange(new Control[] { pictureBox, titleLabel, subTitleLabel });
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Height = 64;
            headerPanel.BackColor = SystemColors.Window;

            backButton.Text = "< Back";
            nextButton.Text = "Next >";
            finishButton.Text = "Finish";
            cancelButton.Text = "Cancel";
            // The dialog that holds the control closes on Finish and Cancel.
            finishButton.DialogResult = DialogResult.OK;
            cancelButton.DialogResult = DialogResult.Cancel;
            backButton.Click += new EventHandler(backButton_Click);
            nextButton.Click += new EventHandler(nextButton_Click);
            finishButton.Click += new EventHandler(finishButton_Click);
            trailerPanel.Controls.AddRange(new Control[] { backButton, nextButton, finishButton, cancelButton });
            trailerPanel.Dock = DockStyle.Bottom;
            trailerPanel.Height = 40;
            trailerPanel.Resize += new EventHandler(trailerPanel_Resize);

            pagePanel.Dock = DockStyle.Fill;
            Controls.AddRange(new Control[] { pagePanel, headerPanel, trailerPanel });
        }

        public WizardPageCollection WizardPages { get { return wizardPages; } }
        public Panel HeaderPanel { get { return headerPanel; } }
        public Panel TrailerPanel { get { return trailerPanel; } }
        /// <summary>
        /// Only stored in this stub: the header's subtitle label keeps the control's font, whereas
        /// in the library this font is the one the header subtitle is shown in.
        /// </summary>
        public Font SubTitleFont { get { return subTitleFont; } set { subTitleFont = value; } }

        public string Title
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }

        public Image Picture
        {
            get { return pictureBox.Image; }
            set { pictureBox.Image = value; }
        }

        public Status ShowFinishButton { get { return showFinishButton; } set { showFinishButton = value; UpdateButtons(); } }
        public Status ShowNextButton { get { return showNextButton; } set { showNextButton = value; UpdateButtons(); } }
        public Status EnableNextButton { get { return enableNextButton; } set { enableNextButton = value; UpdateButtons(); } }
        public Status EnableBackButton { get { return enableBackButton; } set { enableBackButton = value; UpdateButtons(); } }
        public bool AssignDefaultButton { get { return assignDefaultButton; } set { assignDefaultButton = value; UpdateButtons(); } }

        /// <summary>
        /// The index of the page marked Selected; pages carry the selection. A control on screen
        /// shows the page it is set to.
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
                if (IsHandleCreated)
                    ShowSelectedPage();
            }
        }

        /// <summary>
        /// Puts the selected page in view when another one is shown, and raises its Enter.
        /// </summary>
        public void ShowSelectedPage()
        {
            int index = SelectedIndex;
            WizardPage page = index < 0 ? null : wizardPages[index];
            if (page != shownPage)
            {
                if (shownPage != null)
                {
                    shownPage.Visible = false;
                    pagePanel.Controls.Remove(shownPage);
                }
                shownPage = page;
                if (page != null)
                {
                    page.Dock = DockStyle.Fill;
                    pagePanel.Controls.Add(page);
                    page.Visible = true;
                    page.RaiseEnter();
                    subTitleLabel.Text = page.SubTitle;
                }
            }
            UpdateButtons();
        }

        /// <summary>
        /// Applies the Show and Enable states; Default shows Next and Finish by the page position.
        /// </summary>
        private void UpdateButtons()
        {
            int index = SelectedIndex;
            bool last = index == wizardPages.Count - 1;
            backButton.Enabled = IsOn(enableBackButton, index > 0);
            nextButton.Visible = IsOn(showNextButton, true);
            nextButton.Enabled = IsOn(enableNextButton, !last);
            finishButton.Visible = IsOn(showFinishButton, last);
            Form form = FindForm();
            if (assignDefaultButton && form != null)
                form.AcceptButton = nextButton.Visible ? nextButton : finishButton;
        }

        private static bool IsOn(Status status, bool byDefault)
        {
            if (status == Status.Default)
                return byDefault;
            return status == Status.Yes || status == Status.Enable;
        }

        private void trailerPanel_Resize(object sender, EventArgs e)
        {
            int x = trailerPanel.Width - 8;
            foreach (Button button in new Button[] { cancelButton, finishButton, nextButton, backButton })
            {
                x -= button.Width + 4;
                button.Location = new Point(x, 8);
            }
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            OnBackClick(args);
            if (!args.Cancel)
                SelectedIndex = SelectedIndex - 1;
            ShowSelectedPage();
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            OnNextClick(args);
            if (!args.Cancel)
                SelectedIndex = SelectedIndex + 1;
            ShowSelectedPage();
        }

        private void finishButton_Click(object sender, EventArgs e)
        {
            OnFinishClick(EventArgs.Empty);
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
