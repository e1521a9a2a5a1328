namespace Lines4PPC
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// Modal main menu. DialogResult OK means play and Cancel means exit. The other entries open
    /// their own dialogs and then return here.
    /// </summary>
    public class form_menu : Form
    {
        private IContainer components = null;
        private Bitmap BackBuff;
        private Image menu_fon;
        /// <summary>
        /// Selected entry, always 0 to 4: game, settings, records, about, exit. Both keys and taps
        /// move it.
        /// </summary>
        private int menu_selected = 0;

        public form_menu()
        {
            this.InitializeComponent();
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The name must match the embedded file exactly. Otherwise the stream is null and
            // building the Bitmap fails.
            this.menu_fon = new Bitmap(executingAssembly.GetManifestResourceStream("Lines4PPC.about.jpg"));
            // InitializeComponent maximizes the form, but screens wider than 640 pixels get a
            // normal window instead.
            if (Screen.PrimaryScreen.Bounds.Width > 640)
            {
                base.WindowState = FormWindowState.Normal;
            }
            // Sized once from the client area after the window state is set. Painting copies it to
            // the form at 0,0.
            this.BackBuff = new Bitmap(base.ClientSize.Width, base.ClientSize.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                this.BackBuff.Dispose();
                this.menu_fon.Dispose();
            }
            base.Dispose(disposing);
        }

        private void form_menu_Closing(object sender, CancelEventArgs e)
        {
        }

        private void form_menu_KeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down stop at the first and last entry and never wrap around.
            if (e.KeyCode == Keys.Up)
            {
                if (this.menu_selected > 0)
                {
                    this.menu_selected--;
                }
            }
            if (e.KeyCode == Keys.Down)
            {
                if (this.menu_selected < 4)
                {
                    this.menu_selected++;
                }
            }
            if (e.KeyCode == Keys.Left)
            {
            }
            if (e.KeyCode == Keys.Right)
            {
            }
            // Entries 0 and 4 close this form by setting DialogResult. Entries 1 to 3 show a modal
            // dialog, dispose it and stay here.
            if (e.KeyCode == Keys.Return)
            {
                if (this.menu_selected == 0)
                {
                    base.DialogResult = DialogResult.OK;
                }
                if (this.menu_selected == 1)
                {
                    form_settings settings = new form_settings();
                    settings.ShowDialog();
                    settings.Dispose();
                }
                if (this.menu_selected == 2)
                {
                    form_records records = new form_records();
                    records.ShowDialog();
                    records.Dispose();
                }
                if (this.menu_selected == 3)
                {
                    form_about about = new form_about();
                    about.ShowDialog();
                    about.Dispose();
                }
                if (this.menu_selected == 4)
                {
                    base.DialogResult = DialogResult.Cancel;
                }
            }
            // Setting DialogResult on a modal form closes it, so the form repaints only while it
            // stays open.
            if ((base.DialogResult != DialogResult.OK) && (base.DialogResult != DialogResult.Cancel))
            {
                this.Refresh();
            }
        }

        private void form_menu_Load(object sender, EventArgs e)
        {
        }

        private void form_menu_MouseDown(object sender, MouseEventArgs e)
        {
            // Layout is in 240x320 units, and a 480-pixel-wide screen doubles every coordinate.
            // For example, the settings band 90..120 becomes 180..240.
            int num = 1;
            if (Screen.PrimaryScreen.Bounds.Width == 480)
            {
                num = 2;
            }
            // Each entry owns a 30-unit band between 60 and 210. Bounds are strict, so a tap
            // exactly on a boundary selects nothing.
            if ((e.Y > (60 * num)) && (e.Y < (90 * num)))
            {
                // This is checked before the assignment below. The first tap only selects an
                // entry, and a second tap on the same entry activates it.
                if (this.menu_selected == 0)
                {
                    base.DialogResult = DialogResult.OK;
                }
                this.menu_selected = 0;
            }
            if ((e.Y > (90 * num)) && (e.Y < (120 * num)))
            {
                if (this.menu_selected == 1)
                {
                    form_settings settings = new form_settings();
                    settings.ShowDialog();
                    settings.Dispose();
                }
                this.menu_selected = 1;
            }
            if ((e.Y > (120 * num)) && (e.Y < (150 * num)))
            {
                if (this.menu_selected == 2)
                {
                    form_records records = new form_records();
                    records.ShowDialog();
                    records.Dispose();
                }
                this.menu_selected = 2;
            }
            if ((e.Y > (150 * num)) && (e.Y < (180 * num)))
            {
                if (this.menu_selected == 3)
                {
                    form_about about = new form_about();
                    about.ShowDialog();
                    about.Dispose();
                }
                this.menu_selected = 3;
            }
            if ((e.Y > (180 * num)) && (e.Y < (210 * num)))
            {
                if (this.menu_selected == 4)
                {
                    base.DialogResult = DialogResult.Cancel;
                }
                this.menu_selected = 4;
            }
            this.Refresh();
        }

        private void form_menu_Paint(object sender, PaintEventArgs e)
        {
            // Same scale factor as for taps, so the drawn rows line up with the hit bands.
            int num = 1;
            if (Screen.PrimaryScreen.Bounds.Width == 480)
            {
                num = 2;
            }
            // Everything is drawn into BackBuff and copied in a single call. Together with the
            // empty OnPaintBackground, this avoids flicker.
            Graphics graphics = Graphics.FromImage(this.BackBuff);
            Font font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Regular);
            Font font_selected = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold | FontStyle.Underline);
            try
            {
                graphics.Clear(Color.Black);
                // Only the top-left 240x320 region of the picture is used, stretched over the
                // whole client area.
                graphics.DrawImage(this.menu_fon, new Rectangle(0, 0, base.ClientSize.Width, base.ClientSize.Height), 0, 0, 240, 320, GraphicsUnit.Pixel);
                graphics.DrawLine(Pens.Red, 0, base.ClientSize.Height - 50, base.ClientSize.Width, base.ClientSize.Height - 50);
                // Each entry is drawn regular when unselected and bold underlined when selected.
                // The selected version is shifted a few units left so the wider text stays roughly
                // centred. Text appears only when GameLanguage is 1 (English) or 2 (Russian).
                if (this.menu_selected != 0)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Game", font, Brushes.Blue, (float) (95 * num), (float) (60 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Игра", font, Brushes.Blue, (float) (95 * num), (float) (60 * num));
                    }
                }
                if (this.menu_selected == 0)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Game", font_selected, Brushes.Blue, (float) (93 * num), (float) (60 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Игра", font_selected, Brushes.Blue, (float) (93 * num), (float) (60 * num));
                    }
                }
                if (this.menu_selected != 1)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Options", font, Brushes.Blue, (float) (86 * num), (float) (90 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        // The Russian label is longer, so it starts further left: 70 units against
                        // 86 for the English one.
                        graphics.DrawString("Настройки", font, Brushes.Blue, (float) (70 * num), (float) (90 * num));
                    }
                }
                if (this.menu_selected == 1)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Options", font_selected, Brushes.Blue, (float) (82 * num), (float) (90 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Настройки", font_selected, Brushes.Blue, (float) (66 * num), (float) (90 * num));
                    }
                }
                if (this.menu_selected != 2)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Records", font, Brushes.Blue, (float) (83 * num), (float) (120 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Рекорды", font, Brushes.Blue, (float) (77 * num), (float) (120 * num));
                    }
                }
                if (this.menu_selected == 2)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Records", font_selected, Brushes.Blue, (float) (80 * num), (float) (120 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Рекорды", font_selected, Brushes.Blue, (float) (74 * num), (float) (120 * num));
                    }
                }
                if (this.menu_selected != 3)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("About", font, Brushes.Blue, (float) (92 * num), (float) (150 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("О программе", font, Brushes.Blue, (float) (57 * num), (float) (150 * num));
                    }
                }
                if (this.menu_selected == 3)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("About", font_selected, Brushes.Blue, (float) (89 * num), (float) (150 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("О программе", font_selected, Brushes.Blue, (float) (54 * num), (float) (150 * num));
                    }
                }
                if (this.menu_selected != 4)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Exit", font, Brushes.Blue, (float) (101 * num), (float) (180 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Выход", font, Brushes.Blue, (float) (88 * num), (float) (180 * num));
                    }
                }
                if (this.menu_selected == 4)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Exit", font_selected, Brushes.Blue, (float) (99 * num), (float) (180 * num));
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Выход", font_selected, Brushes.Blue, (float) (86 * num), (float) (180 * num));
                    }
                }
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                font.Dispose();
                font_selected.Dispose();
            }
            e.Graphics.DrawImage(this.BackBuff, 0, 0);
        }

        /// <summary>
        /// Left empty so the form background is never erased, since the back buffer covers it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Designed at 240x320 and scaled by DPI. KeyPreview lets the form see keys before any
        /// child control does.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.AutoScroll = true;
            base.ClientSize = new Size(240, 320);
            this.KeyPreview = true;
            base.Location = new Point(0, 0);
            this.Name = "form_menu";
            this.Text = "Меню";
            base.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.form_menu_Load);
            this.Paint += new PaintEventHandler(this.form_menu_Paint);
            this.MouseDown += new MouseEventHandler(this.form_menu_MouseDown);
            this.Closing += new CancelEventHandler(this.form_menu_Closing);
            this.KeyDown += new KeyEventHandler(this.form_menu_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
