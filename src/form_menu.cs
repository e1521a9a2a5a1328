/*
 * Shows a full-screen menu of five items (game, options, records, about, exit), labelled in
 * English when MainForm.GameLanguage is 1 and in Russian when it is 2. The index menu_selected is
 * moved by the Up and Down keys or by a tap, and is activated by Return or by tapping the item
 * already selected. Items 0 and 4 end the modal menu by setting DialogResult to OK or Cancel;
 * items 1 to 3 open another form modally and dispose it when it closes. Every paint redraws the
 * whole menu into an off-screen bitmap and copies it to the screen, and coordinates laid out for a
 * 240-pixel width are doubled on 480-wide screens.
 */
namespace Lines4PPC
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class form_menu : Form
    {
        private IContainer components = null;
        /// <summary>
        /// Off-screen frame sized once to the client area in the constructor; Paint draws into it
        /// and then copies it out in one call.
        /// </summary>
        private Bitmap BackBuff;
        /// <summary>
        /// Background picture from the embedded resource; Paint only uses its top-left 240 by 320
        /// pixels, stretched to the client area.
        /// </summary>
        private Image menu_fon;
        /// <summary>
        /// Highlighted item, 0 (game) to 4 (exit); both the key and mouse handlers keep it within
        /// that range.
        /// </summary>
        private int menu_selected = 0;

        public form_menu()
        {
            this.InitializeComponent();
            this.menu_fon = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Lines4PPC.about.jpg"));
            // InitializeComponent maximizes the form; on screens wider than 640 pixels it stays at
            // its normal 240 by 320 size instead.
            if (Screen.PrimaryScreen.Bounds.Width > 640)
            {
                this.WindowState = FormWindowState.Normal;
            }
            // Created after the window state is settled, so the buffer matches the client size at
            // that moment and is not resized later.
            this.BackBuff = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
        }

        /// <summary>
        /// Besides the designer container, releases the frame buffer and background image that the
        /// constructor created.
        /// </summary>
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

        /// <summary>
        /// Up stops at 0 and Down stops at 4, so pressing Up on the first item does nothing; Left
        /// and Right have no effect.
        /// </summary>
        private void form_menu_KeyDown(object sender, KeyEventArgs e)
        {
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
            if (e.KeyCode == Keys.Return)
            {
                if (this.menu_selected == 0)
                {
                    this.DialogResult = DialogResult.OK;
                }
                if (this.menu_selected == 1)
                {
                    // ShowDialog blocks this handler until the settings form closes, so the menu
                    // only redraws after it returns; the same holds for the records and about
                    // forms.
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
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            // Once DialogResult is OK or Cancel the modal menu is closing, so it is only redrawn
            // while DialogResult is neither.
            if ((this.DialogResult != DialogResult.OK) && (this.DialogResult != DialogResult.Cancel))
            {
                this.Refresh();
            }
        }

        private void form_menu_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Items sit in 30-pixel bands from 60 to 210, times Zoom. The first tap on an item only
        /// highlights it, and a tap on the already highlighted item activates it. Example with Zoom
        /// 2: a tap at y=200 falls in 180..240, which is item 1, and it opens settings only if item
        /// 1 was already selected. Band edges are exclusive, so y=180 hits no item and only causes
        /// a redraw.
        /// </summary>
        private void form_menu_MouseDown(object sender, MouseEventArgs e)
        {
            int Zoom = 1;
            // Only a width of exactly 480 doubles the layout; every other width uses the 240-pixel
            // coordinates unscaled.
            if (Screen.PrimaryScreen.Bounds.Width == 480)
            {
                Zoom = 2;
            }
            if ((e.Y > (60 * Zoom)) && (e.Y < (90 * Zoom)))
            {
                if (this.menu_selected == 0)
                {
                    this.DialogResult = DialogResult.OK;
                }
                // Assigned after the check, so the first tap on an item only highlights it.
                this.menu_selected = 0;
            }
            if ((e.Y > (90 * Zoom)) && (e.Y < (120 * Zoom)))
            {
                if (this.menu_selected == 1)
                {
                    form_settings settings = new form_settings();
                    settings.ShowDialog();
                    settings.Dispose();
                }
                this.menu_selected = 1;
            }
            if ((e.Y > (120 * Zoom)) && (e.Y < (150 * Zoom)))
            {
                if (this.menu_selected == 2)
                {
                    form_records records = new form_records();
                    records.ShowDialog();
                    records.Dispose();
                }
                this.menu_selected = 2;
            }
            if ((e.Y > (150 * Zoom)) && (e.Y < (180 * Zoom)))
            {
                if (this.menu_selected == 3)
                {
                    form_about about = new form_about();
                    about.ShowDialog();
                    about.Dispose();
                }
                this.menu_selected = 3;
            }
            if ((e.Y > (180 * Zoom)) && (e.Y < (210 * Zoom)))
            {
                if (this.menu_selected == 4)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
                this.menu_selected = 4;
            }
            // Redraws even after DialogResult has been set here, unlike the key handler.
            this.Refresh();
        }

        /// <summary>
        /// Builds the whole frame in BackBuff before copying it, which together with the empty
        /// OnPaintBackground avoids flicker.
        /// </summary>
        private void form_menu_Paint(object sender, PaintEventArgs e)
        {
            int Zoom = 1;
            if (Screen.PrimaryScreen.Bounds.Width == 480)
            {
                Zoom = 2;
            }
            Graphics graphics = Graphics.FromImage(this.BackBuff);
            Font font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Regular);
            Font font_selected = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold | FontStyle.Underline);
            try
            {
                graphics.Clear(Color.Black);
                // Stretches the 240 by 320 source region onto the client area, so the picture
                // fills the screen at either zoom.
                graphics.DrawImage(this.menu_fon, new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height), 0, 0, 240, 320, GraphicsUnit.Pixel);
                // Red rule 50 pixels above the bottom edge, in unscaled client pixels.
                graphics.DrawLine(Pens.Red, 0, this.ClientSize.Height - 50, this.ClientSize.Width, this.ClientSize.Height - 50);
                // Each item is drawn once: in the plain font unless it is selected, otherwise bold
                // and underlined and a few pixels further left (game at 93 instead of 95) for the
                // wider text. A GameLanguage other than 1 or 2 leaves every label undrawn. The y
                // values 60 to 180 are the tops of the mouse handler's bands.
                if (this.menu_selected != 0)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Game", font, Brushes.Blue, 95 * Zoom, 60 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Игра", font, Brushes.Blue, 95 * Zoom, 60 * Zoom);
                    }
                }
                if (this.menu_selected == 0)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Game", font_selected, Brushes.Blue, 93 * Zoom, 60 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Игра", font_selected, Brushes.Blue, 93 * Zoom, 60 * Zoom);
                    }
                }
                if (this.menu_selected != 1)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Options", font, Brushes.Blue, 86 * Zoom, 90 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Настройки", font, Brushes.Blue, 70 * Zoom, 90 * Zoom);
                    }
                }
                if (this.menu_selected == 1)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Options", font_selected, Brushes.Blue, 82 * Zoom, 90 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Настройки", font_selected, Brushes.Blue, 66 * Zoom, 90 * Zoom);
                    }
                }
                if (this.menu_selected != 2)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Records", font, Brushes.Blue, 83 * Zoom, 120 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Рекорды", font, Brushes.Blue, 77 * Zoom, 120 * Zoom);
                    }
                }
                if (this.menu_selected == 2)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Records", font_selected, Brushes.Blue, 80 * Zoom, 120 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Рекорды", font_selected, Brushes.Blue, 74 * Zoom, 120 * Zoom);
                    }
                }
                if (this.menu_selected != 3)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("About", font, Brushes.Blue, 92 * Zoom, 150 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("О программе", font, Brushes.Blue, 57 * Zoom, 150 * Zoom);
                    }
                }
                if (this.menu_selected == 3)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("About", font_selected, Brushes.Blue, 89 * Zoom, 150 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("О программе", font_selected, Brushes.Blue, 54 * Zoom, 150 * Zoom);
                    }
                }
                if (this.menu_selected != 4)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Exit", font, Brushes.Blue, 101 * Zoom, 180 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Выход", font, Brushes.Blue, 88 * Zoom, 180 * Zoom);
                    }
                }
                if (this.menu_selected == 4)
                {
                    if (MainForm.GameLanguage == 1)
                    {
                        graphics.DrawString("Exit", font_selected, Brushes.Blue, 99 * Zoom, 180 * Zoom);
                    }
                    if (MainForm.GameLanguage == 2)
                    {
                        graphics.DrawString("Выход", font_selected, Brushes.Blue, 86 * Zoom, 180 * Zoom);
                    }
                }
            }
            finally
            {
                // The finally block also frees both fonts, even when drawing throws.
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
        /// Left empty so no background erase happens before Paint, which clears and fills the whole
        /// client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Designer layout: a 240 by 320 client area shown maximized, with KeyPreview set so the
        /// form sees key presses first. The Load and Closing handlers it wires up are empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 320);
            this.KeyPreview = true;
            this.Location = new Point(0, 0);
            this.Name = "form_menu";
            this.Text = "Меню";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.form_menu_Load);
            this.Paint += new PaintEventHandler(this.form_menu_Paint);
            this.MouseDown += new MouseEventHandler(this.form_menu_MouseDown);
            this.Closing += new CancelEventHandler(this.form_menu_Closing);
            this.KeyDown += new KeyEventHandler(this.form_menu_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
