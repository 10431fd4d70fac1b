using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

namespace REX521.Tests
{
	/// <summary>
	/// Opens the wizard by the type's wizard verb (the host's wizard dialog, modal) and runs a script in
	/// it once it is shown. Message boxes coming up meanwhile are answered and their texts kept; the
	/// gateway's password dialog gets the next of Logins, or Cancel. The dialog is closed after the script.
	/// </summary>
	public class WizardRun
	{
		public readonly List<string> Messages = new List<string>();
		public readonly Queue<string[]> Logins = new Queue<string[]>();
		public DialogResult Answer = DialogResult.OK;
		public PCMConfigurationWizard Dialog;

		public static WizardRun Open(IPCMNavigatorStructureObject ied, Action<WizardRun> script)
		{
			WizardRun run = new WizardRun();
			Exception failure = null;
			Timer start = new Timer { Interval = 50 }, closer = new Timer { Interval = 50 };
			closer.Tick += delegate { run.AnswerDialogs(); };
			start.Tick += delegate
			{
				start.Stop();
				closer.Start();
				run.Dialog = Application.OpenForms.OfType<PCMConfigurationWizard>().First();
				try { script(run); }
				catch (Exception e) { failure = e; }
				run.Dialog.Close();
			};
			start.Start();
			foreach (PCMVerb verb in ied.PCMObjectType.GetVerbs(ied))
				if (verb.Text == "Configuration wizard")
					verb.PerformClick(ied);
			closer.Stop();
			if (failure != null)
				ExceptionDispatchInfo.Capture(failure).Throw();
			return run;
		}

		private void AnswerDialogs()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
			{
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				if (text != null)
				{
					Messages.Add((string)text.GetValue(form));
					form.DialogResult = Answer;
				}
				else if (form is ObjectTypeWizardREX.PasswordDialog)
				{
					string[] login = Logins.Count > 0 ? Logins.Dequeue() : null;
					if (login != null)
					{
						form.Controls.Find("UserNameTextBox", true)[0].Text = login[0];
						form.Controls.Find("PasswordTextBox", true)[0].Text = login[1];
					}
					form.DialogResult = login != null ? DialogResult.OK : DialogResult.Cancel;
				}
			}
		}

		public T Find<T>(string name) where T : Control
		{
			return (T)Dialog.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// The wizard control's button of that text; clicking a disabled or hidden one fails.
		/// </summary>
		public Button Button(string text)
		{
			return Descendants(Dialog).OfType<Button>().First(b => b.Text == text);
		}

		public void Click(string text)
		{
			Button button = Button(text);
			Assert.True(button.Enabled && button.Visible, text + " is off on " + Page);
			button.PerformClick();
		}

		public string[] PageNames
		{
			get { return Descendants(Dialog).OfType<WizardControl>().First().WizardPages.Cast<WizardPage>().Select(p => p.Name).ToArray(); }
		}

		public string Page
		{
			get { return Descendants(Dialog).OfType<WizardPage>().Single(p => p.Visible).Name; }
		}

		/// <summary>
		/// The order code as the boxes at the top of the order number page show it.
		/// </summary>
		public string OrderCode
		{
			get
			{
				return string.Concat(new string[] { "FeederTerminalTypeTextBox", "Revision_TextBox", "TypeOfHardwareTextBox", "PowerSupplyTextBox", "OpticalConnectorTextBox",
					"RearCommunicationTextBox", "ConfigurationNameTextBox", "ConfigurationRevisionTextBox", "DisplayLanguageTextBox" }.Select(n => Find<TextBox>(n).Text));
			}
		}

		/// <summary>
		/// From the mode page to the order number page: offline, or online with the relay scanned.
		/// </summary>
		public void ToOrderNumberPage(bool online)
		{
			Find<RadioButton>(online ? "OnlineConfigurationRadio" : "OfflineConfigurationRadio").Checked = true;
			while (Page != "OrderNumberSelection")
				Click("Next >");
			if (online)
				Find<Button>("ScanOrderNumberButton").PerformClick();
		}

		/// <summary>
		/// Delivers WM_PASTE to the box, as the dialog does for Ctrl+V (Mono's text box sends none).
		/// </summary>
		public void Paste(string box, string text)
		{
			Clipboard.SetText(text);
			TextBox target = Find<TextBox>(box);
			target.Focus();
			typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { Message.Create(target.Handle, 0x0302, IntPtr.Zero, IntPtr.Zero) });
		}

		private static IEnumerable<Control> Descendants(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in Descendants(child))
					yield return grandChild;
			}
		}
	}
}
