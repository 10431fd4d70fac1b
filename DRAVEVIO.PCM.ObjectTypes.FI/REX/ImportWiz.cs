using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.ObjectTypes.FI.REX
{
	/// <summary>
	/// Lets the user pick the preconfiguration and its revision for the import, then collects the
	/// function block and parameter description files from Configurations. Not shown, it finishes
	/// with the type and revision it was given.
	/// </summary>
	public class ImportWiz : System.Windows.Forms.Form
	{
		private const string TYPE_PREFIX = "REX521_";

		/// <summary>
		/// True once a preconfiguration was chosen; Import continues only then.
		/// </summary>
		public bool finished = false;

		private string iedType;
		private string iedRevision;
		private ResourceManager resourceManager;
		private Configurations configurations;
		private ArrayList functionblocks = new ArrayList();

		private Label PreconfigurationLabel;
		private ComboBox PreconfigurationCombo;
		private Label RevisionLabel;
		private ComboBox RevisionCombo;
		private Button OkButton;
		private Button CancelButton_;

		/// <summary>
		/// Takes the files from the package root's Communication/&lt;protocol&gt; and Parameters
		/// folders; the type may carry its REX521_ prefix. Not shown, it finishes at once.
		/// </summary>
		public ImportWiz(string protocol, string iedType, string iedRevision, bool showWizard, ResourceManager resourceManager)
		{
			this.iedType = iedType.StartsWith(TYPE_PREFIX) ? iedType.Substring(TYPE_PREFIX.Length) : iedType;
			this.iedRevision = iedRevision;
			this.resourceManager = resourceManager;

			string root = Path.GetDirectoryName(this.GetType().Assembly.Location);
			if (string.Compare(Directory.GetParent(root).Name, "PCMFrame", true) == 0)
				root = Directory.GetParent(root).Parent.FullName;
			configurations = new Configurations(Path.Combine(Path.Combine(root, "Communication"), protocol), Path.Combine(root, "Parameters"));

			InitializeComponent();

			if (!showWizard)
				Finish();
		}

		/// <summary>
		/// The chosen type without its REX521_ prefix, e.g. Basic_B01.
		/// </summary>
		public string GetIEDType()
		{
			return iedType;
		}

		public string GetIEDRevision()
		{
			return iedRevision;
		}

		/// <summary>
		/// The function block description files of the chosen type and revision.
		/// </summary>
		public ArrayList GetFunctionblocks()
		{
			return functionblocks;
		}

		/// <summary>
		/// The parameter description files that go with GetFunctionblocks.
		/// </summary>
		public ArrayList GetParamDescriptions()
		{
			return configurations.GetParameterDescriptions();
		}

		private void Finish()
		{
			functionblocks = configurations.GetConfiguration(iedType, iedRevision);
			finished = true;
		}

		private void InitializeComponent()
		{
			this.PreconfigurationLabel = new Label();
			this.PreconfigurationCombo = new ComboBox();
			this.RevisionLabel = new Label();
			this.RevisionCombo = new ComboBox();
			this.OkButton = new Button();
			this.CancelButton_ = new Button();
			this.SuspendLayout();

			this.PreconfigurationLabel.Location = new Point(12, 15);
			this.PreconfigurationLabel.Size = new Size(120, 20);
			this.PreconfigurationLabel.Text = resourceManager.GetString("preconfiguration");

			this.PreconfigurationCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.PreconfigurationCombo.Location = new Point(140, 12);
			this.PreconfigurationCombo.Name = "PreconfigurationCombo";
			this.PreconfigurationCombo.Size = new Size(160, 21);
			foreach (string name in Enum.GetNames(typeof(REX521.REXType)))
				this.PreconfigurationCombo.Items.Add(name.Substring(TYPE_PREFIX.Length));
			this.PreconfigurationCombo.SelectedIndexChanged += new EventHandler(this.PreconfigurationCombo_SelectedIndexChanged);

			this.RevisionLabel.Location = new Point(12, 45);
			this.RevisionLabel.Size = new Size(120, 20);
			this.RevisionLabel.Text = resourceManager.GetString("revision");

			this.RevisionCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.RevisionCombo.Location = new Point(140, 42);
			this.RevisionCombo.Name = "RevisionCombo";
			this.RevisionCombo.Size = new Size(160, 21);

			this.OkButton.Location = new Point(144, 80);
			this.OkButton.Name = "OkButton";
			this.OkButton.Text = resourceManager.GetString("ok");
			this.OkButton.Click += new EventHandler(this.OkButton_Click);

			this.CancelButton_.DialogResult = DialogResult.Cancel;
			this.CancelButton_.Location = new Point(225, 80);
			this.CancelButton_.Name = "CancelButton";
			this.CancelButton_.Text = resourceManager.GetString("cancel");

			this.AcceptButton = this.OkButton;
			this.CancelButton = this.CancelButton_;
			this.ClientSize = new Size(314, 115);
			this.Controls.AddRange(new Control[] { this.PreconfigurationLabel, this.PreconfigurationCombo, this.RevisionLabel, this.RevisionCombo, this.OkButton, this.CancelButton_ });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportWiz";
			this.ShowInTaskbar = false;
			this.Text = resourceManager.GetString("import");
			this.ResumeLayout(false);

			this.PreconfigurationCombo.SelectedItem = iedType;
			this.RevisionCombo.SelectedItem = iedRevision;
		}

		/// <summary>
		/// The revisions of a type are the members of its REX521 revision enum, such as
		/// REX521_High_H50Revision for High_H50.
		/// </summary>
		private void PreconfigurationCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			Type revisions = typeof(REX521).GetNestedType(TYPE_PREFIX + PreconfigurationCombo.SelectedItem + "Revision");
			RevisionCombo.Items.Clear();
			if (revisions != null)
				RevisionCombo.Items.AddRange(Enum.GetNames(revisions));
			if (RevisionCombo.Items.Count > 0)
				RevisionCombo.SelectedIndex = RevisionCombo.Items.Count - 1;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			if (PreconfigurationCombo.SelectedItem == null || RevisionCombo.SelectedItem == null)
				return;
			iedType = (string)PreconfigurationCombo.SelectedItem;
			iedRevision = (string)RevisionCombo.SelectedItem;
			Finish();
			this.DialogResult = DialogResult.OK;
		}
	}
}
