using System.Windows.Forms;

namespace AlbeTor
{
    /// <summary>
    /// The window every screen is built on (cCreateDynamicObjects.CreateDynamicForm sets it up).
    /// With KeyPreview on, Enter confirms with OK and Escape leaves with Cancel; a focused
    /// button answers Enter with its own Click.
    /// </summary>
    public class FormDTEF : Form
    {
        /// <summary>
        /// The option chosen in the menu on screen, set by its button; empty until one is chosen.
        /// </summary>
        public static string sOpcao;

        public void Closer()
        {
            Close();
        }

        /// <summary>
        /// Mono disables a form that was shown before it is shown modally (Direcao_OnDisplayErro
        /// shows, hides and then opens the same form as a dialog); a dialog must take input.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible && Modal)
            {
                Enabled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyCode == Keys.Enter && !(ActiveControl is Button))
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
