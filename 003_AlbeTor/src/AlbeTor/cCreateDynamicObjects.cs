/*
 * Builds preset Windows Forms controls and a borderless form from position, size and font
 * arguments. Each method returns a new control that the caller must place and add.
 * CreateDynamicForm is the only method that composes another: it adds a picture box from
 * CreateDynamicPicBox when an image is passed. Grids and labels use Verdana at a size the caller
 * chooses, while text inputs and buttons use a fixed Tahoma font.
 */
using System.Windows.Forms;
using System.Drawing;

namespace AlbeTor
{
    public class cCreateDynamicObjects
    {
        /// <summary>
        /// Public and initialised to an empty string; no method in this class reads or assigns it.
        /// </summary>
        public string sResposta = "";

        public DataGridView CreateDynamicDataGridView(int lcX, int lcY, int szX, int szY, float fontSize, int intColumn)
        {
            // The grid is disabled, hides its headers and borders, and cannot add rows, so it can
            // only display rows and values that the caller adds.
            var dataGridView = new System.Windows.Forms.DataGridView()
            {
                Location = new System.Drawing.Point(lcX, lcY),
                Size = new System.Drawing.Size(szX, szY),
                ColumnHeadersVisible = false,
                RowHeadersVisible = false,
                BorderStyle = BorderStyle.None,
                CellBorderStyle = DataGridViewCellBorderStyle.None,
                Enabled = false,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
            };

            dataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.Fill);

            dataGridView.Font = new System.Drawing.Font("Verdana", fontSize, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0);
            // Assigning ColumnCount creates that many unnamed text columns, which are sized by the
            // AllCells mode set above. For example, an intColumn of 3 gives three columns and 0
            // gives none.
            dataGridView.ColumnCount = intColumn;
            return dataGridView;
        }

        public Panel CreateDynamicPanel(int lcX, int lcY, int szX, int szY)
        {
            // The nested initializer sets Enabled and Visible on the panel's existing
            // VerticalScroll object rather than assigning a new one.
            return new System.Windows.Forms.Panel()
            {
                Location = new Point(lcX, lcY),
                Size = new Size(szX, szY),
                VerticalScroll = { Enabled = true, Visible = true },
            };
        }

        public Label CreateDynamicLabel(string sName, string sText, int lcX, int lcY, int szX, int szY, int optAlign, float fontSize)
        {
            // An optAlign of 1 gives a label of fixed size szX by szY with white text on dark
            // cyan. Any other value gives an auto-sized black label on a transparent background,
            // and szX and szY are ignored.
            if (optAlign == 1)
            {
                return new Label()
                {
                    Location = new Point(lcX, lcY),
                    Size = new Size(szX, szY),
                    ForeColor = System.Drawing.Color.White,
                    BackColor = System.Drawing.Color.DarkCyan,
                    Font = new System.Drawing.Font("Verdana", fontSize, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0),
                    FlatStyle = FlatStyle.Flat,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Name = sName,
                    Text = sText,
                };
            }

            return new Label()
            {
                Location = new Point(lcX, lcY),
                AutoSize = true,
                ForeColor = System.Drawing.Color.Black,
                BackColor = System.Drawing.Color.Transparent,
                Font = new System.Drawing.Font("Verdana", fontSize, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0),
                FlatStyle = FlatStyle.Flat,
                TextAlign = ContentAlignment.MiddleCenter,
                Name = sName,
                Text = sText,
            };
        }

        /// <summary>
        /// maxLength caps how many characters the user can type; TabIndex is always 1, so several
        /// boxes on one form share the same tab order value.
        /// </summary>
        public TextBox createDynamicTextBox(string sName, int lcX, int lcY, int szX, int szY, string text, int maxLength)
        {
            // The font is fixed at Tahoma 12 and the text is right-aligned, so only the position,
            // size, name, text and length cap come from the caller.
            return new TextBox()
            {
                Location = new System.Drawing.Point(lcX, lcY),
                Size = new System.Drawing.Size(szX, szY),
                Name = sName,
                TabIndex = 1,
                RightToLeft = System.Windows.Forms.RightToLeft.No,
                Text = text,
                TextAlign = HorizontalAlignment.Right,
                MaxLength = maxLength,
                Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0),
            };
        }

        public MaskedTextBox createDynamicMaskedTextBox(string sName, int lcX, int lcY, int szX, int szY, string mask, string text)
        {
            // The initializer assigns Mask before Text, so the initial text is applied through the
            // mask that was just set.
            return new MaskedTextBox()
            {
                Location = new System.Drawing.Point(lcX, lcY),
                Size = new System.Drawing.Size(szX, szY),
                Name = sName,
                TabIndex = 1,
                Mask = mask,
                Text = text,
                TextAlign = HorizontalAlignment.Right,
                Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0),
            };
        }

        public PictureBox CreateDynamicPicBox(Image iconName, string picBoxName)
        {
            // new Bitmap builds a separate bitmap from iconName, so the picture box holds its own
            // image rather than the caller's instance.
            System.Drawing.Image myIcon = new System.Drawing.Bitmap(iconName);

            // The location and size are fixed whatever the form's size. The box spans x = 426 to
            // 526, so on a client area narrower than 526 pixels it runs past the right edge.
            return new PictureBox()
            {
                Image = myIcon,
                Location = new System.Drawing.Point(426, 38),
                Name = picBoxName,
                Size = new System.Drawing.Size(100, 95),
                TabIndex = 5,
                TabStop = false,
                BackgroundImageLayout = ImageLayout.Stretch,
            };
        }

        public Button CreateDynamicButton(Image imageName, string btnName, string btnText, int lcX, int lcY, int szX, int szY)
        {
            // The caller's image is copied into a new Bitmap and drawn to the left, with the bold
            // text aligned to the right after it.
            return new Button()
            {
                FlatAppearance = { BorderColor = System.Drawing.Color.White, },
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Tahoma", 7.75F, FontStyle.Bold, GraphicsUnit.Point, 0),
                Image = new Bitmap(imageName),
                ImageAlign = ContentAlignment.MiddleLeft,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                Location = new Point(lcX, lcY),
                Name = btnName,
                Size = new Size(szX, szY),
                TabIndex = 2,
                Text = btnText,
                TextAlign = ContentAlignment.MiddleRight,
                UseVisualStyleBackColor = true
            };
        }

        public FormDTEF CreateDynamicForm(string formName, int szX, int szY, Image picBoxImage, string pictureBoxName)
        {
            // The form has no border or control box, so it cannot be moved or closed from the
            // frame. KeyPreview lets the form see key events before its focused control does. The
            // background comes from the project's Fundo_Fox resource, stretched to fill the form.
            FormDTEF dynamicForm = new FormDTEF()
            {
                AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F),
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font,
                BackColor = System.Drawing.SystemColors.Window,
                ClientSize = new System.Drawing.Size(szX, szY),
                MaximizeBox = false,
                MinimizeBox = false,
                Name = formName,
                StartPosition = FormStartPosition.CenterScreen,
                Text = "DADOS DA TRANSAÇÃO",
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                KeyPreview = true,
                ControlBox = false,
                BackgroundImage = global::AlbeTor.Properties.Resources.Fundo_Fox,
                BackgroundImageLayout = ImageLayout.Stretch,
            };

            dynamicForm.ResumeLayout(false);
            dynamicForm.PerformLayout();

            // With a null image the form is returned with no child controls, and pictureBoxName is
            // not used.
            if (picBoxImage != null)
            {
                dynamicForm.Controls.Add(CreateDynamicPicBox(picBoxImage, pictureBoxName));
            }

            dynamicForm.ResumeLayout(false);
            dynamicForm.PerformLayout();

            return dynamicForm;
        }

    }
}
