/*
 * Lists the given names with the first preselected; OK, Enter or a double-click stores the
 * selected row's index in SLD_Configuration and closes the dialog with OK.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.ObjectTypes.FI.REX
{
	/// <summary>
	/// Asks which single line diagram of the mapping to use when it has several.
	/// </summary>
	public class ImportSLD : System.Windows.Forms.Form
	{
		/// <summary>
		/// Index of the chosen name; the first one unless another is chosen.
		/// </summary>
		public int SLD_Configuration = 0;

		private ListBox SLDList;
		private Button OkButton;

		public ImportSLD(ref ArrayList names)
		{
			InitializeComponent();
			// A null name becomes an empty row, since the list rejects null, so row indices still
			// match the caller's list.
			foreach (object name in names)
				SLDList.Items.Add(name == null ? "" : name);
			if (SLDList.Items.Count > 0)
				SLDList.SelectedIndex = 0;
		}

		private void InitializeComponent()
		{
			this.SLDList = new ListBox();
			this.OkButton = new Button();
			this.SuspendLayout();

			this.SLDList.Location = new Point(12, 12);
			this.SLDList.Name = "SLDList";
			this.SLDList.Size = new Size(260, 120);
			this.SLDList.DoubleClick += new EventHandler(this.OkButton_Click);

			this.OkButton.Location = new Point(197, 140);
			this.OkButton.Name = "OkButton";
			this.OkButton.Text = "OK";
			this.OkButton.Click += new EventHandler(this.OkButton_Click);

			this.AcceptButton = this.OkButton;
			this.ClientSize = new Size(284, 175);
			this.Controls.AddRange(new Control[] { this.SLDList, this.OkButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportSLD";
			this.ShowInTaskbar = false;
			this.Text = "Single line diagram";
			this.ResumeLayout(false);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			if (SLDList.SelectedIndex >= 0)
				SLD_Configuration = SLDList.SelectedIndex;
			this.DialogResult = DialogResult.OK;
		}
	}
}
