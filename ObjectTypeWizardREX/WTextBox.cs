/*
 * Text box that hands pasting to subscribers: a WM_PASTE message runs the attached handlers
 * instead of the built-in paste, and with none attached the control pastes normally.
 */
namespace ObjectTypeWizardREX
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for WTextBox.
    /// </summary>
    public class WTextBox : System.Windows.Forms.TextBox
    {
        private PasteEvent onPasteEvent = null;

        public WTextBox()
        {
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            bool isPasteEvent = (m.Msg == 0x0302);  //Windows Message WM_PASTE
            if (isPasteEvent && onPasteEvent != null)
            {
                onPasteEvent();
                // Skipping base.WndProc here keeps the clipboard text from being inserted.
                return;
            }
            base.WndProc(ref m);
        }

        public event PasteEvent OnPasteEvent
        {
            add
            {
                // The custom accessors store handlers in onPasteEvent, which WndProc checks for
                // null.
                onPasteEvent += value;
            }
            remove
            {
                onPasteEvent -= value;
            }
        }

        public delegate void PasteEvent();

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.ResumeLayout(false);
        }

        #endregion

    }
}
