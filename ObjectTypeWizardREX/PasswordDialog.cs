/*
 * Collects a user name and a masked password; OK and Cancel close the dialog through their
 * DialogResult, and the caller then reads the typed text with GetUserName and GetPassword.
 */
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace ObjectTypeWizardREX
{
	/// <summary>
	/// Asks for the gateway's user name and password when the default login is refused.
	/// </summary>
	public class PasswordDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static and shared by every dialog; all of its label, button and title texts are looked
		/// up here.
		/// </summary>
		static ResourceManager resourceManager = new ResourceManager("ObjectTypeWizardREX.Dyn_WizardUITexts", Assembly.GetExecutingAssembly());

		private Label UserNameLabel;
		private Label PasswordLabel;
		private TextBox UserNameTextBox;
		private TextBox PasswordTextBox;
		private Button OkButton;
		private Button CancelButton_;

		public PasswordDialog()
		{
			InitializeComponent();
		}

		public string GetUserName()
		{
			return UserNameTextBox.Text;
		}

		public string GetPassword()
		{
			return PasswordTextBox.Text;
		}

		private void InitializeComponent()
		{
			this.UserNameLabel = new Label();
			this.PasswordLabel = new Label();
			this.UserNameTextBox = new TextBox();
			this.PasswordTextBox = new TextBox();
			this.OkButton = new Button();
			this.CancelButton_ = new Button();
			this.SuspendLayout();

			this.UserNameLabel.Location = new Point(12, 15);
			this.UserNameLabel.Size = new Size(90, 20);
			this.UserNameLabel.Text = resourceManager.GetString("userName");

			this.UserNameTextBox.Location = new Point(110, 12);
			this.UserNameTextBox.Name = "UserNameTextBox";
			this.UserNameTextBox.Size = new Size(160, 20);

			this.PasswordLabel.Location = new Point(12, 45);
			this.PasswordLabel.Size = new Size(90, 20);
			this.PasswordLabel.Text = resourceManager.GetString("password");

			this.PasswordTextBox.Location = new Point(110, 42);
			this.PasswordTextBox.Name = "PasswordTextBox";
			this.PasswordTextBox.PasswordChar = '*';
			this.PasswordTextBox.Size = new Size(160, 20);

			this.OkButton.DialogResult = DialogResult.OK;
			this.OkButton.Location = new Point(114, 78);
			this.OkButton.Name = "OkButton";
			this.OkButton.Text = resourceManager.GetString("ok");

			this.CancelButton_.DialogResult = DialogResult.Cancel;
			this.CancelButton_.Location = new Point(195, 78);
			this.CancelButton_.Name = "CancelButton";
			this.CancelButton_.Text = resourceManager.GetString("cancel");

			this.AcceptButton = this.OkButton;
			this.CancelButton = this.CancelButton_;
			this.ClientSize = new Size(284, 113);
			this.Controls.AddRange(new Control[] { this.UserNameLabel, this.UserNameTextBox, this.PasswordLabel, this.PasswordTextBox, this.OkButton, this.CancelButton_ });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordDialog";
			this.ShowInTaskbar = false;
			this.Text = resourceManager.GetString("login");
			this.ResumeLayout(false);
		}
	}
}
