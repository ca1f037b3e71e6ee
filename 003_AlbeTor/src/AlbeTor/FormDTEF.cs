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
        /// The option chosen in the last menu, set by its button.
        /// </summary>
        public static string sOpcao;

        public void Closer()
        {
            Close();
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
