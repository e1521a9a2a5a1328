namespace Lines4PPC
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    /// Shows the top ten of the current game type, as MainForm.whenLose stores them; any tap or
    /// key closes it.
    /// </summary>
    public partial class form_records : Form
    {
        private Int32[] records = new Int32[10];

        public form_records()
        {
            InitializeComponent();
            if (Screen.PrimaryScreen.Bounds.Width > 640)
            {
                this.WindowState = FormWindowState.Normal;
            }
            if (MainForm.GameLanguage == 1)
            {
                this.Text = "Records";
            }

            // Read as whenLose reads them: a missing value is an encrypted "0", a value that
            // cannot be read counts as 0.
            for (Int32 i = 0; i < 10; i++)
            {
                try
                {
                    records[i] = LinesProtect.ConvToInt(LinesProtect.decrypt(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet" + MainForm.GameType.ToString() + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt("0".ToCharArray()))).ToString().ToCharArray()));
                }
                catch (Exception)
                {
                    records[i] = 0;
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Layout in 240x320 units, doubled on a 480-wide screen as in form_about.
            int Zoom = 1;
            if (Screen.PrimaryScreen.Bounds.Width == 480)
            {
                Zoom = 2;
            }
            Bitmap bm = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Lines4PPC.about.jpg"));
            e.Graphics.DrawImage(bm, new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height), 0, 0, 240, 320, GraphicsUnit.Pixel);
            bm.Dispose();

            string[] types;
            SolidBrush sbrush = new SolidBrush(Color.Red);
            Font font_title = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Regular);
            Font font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
            if (MainForm.GameLanguage == 1)
            {
                e.Graphics.DrawString("Records", font_title, sbrush, 0, 20 * Zoom);
                types = new string[] { "Lines", "Squares", "Blocks" };
            }
            else
            {
                e.Graphics.DrawString("Рекорды", font_title, sbrush, 0, 20 * Zoom);
                types = new string[] { "Линии", "Квадраты", "Блоки" };
            }
            e.Graphics.DrawString(types[MainForm.GameType - 1], font, sbrush, 0, 55 * Zoom);

            sbrush.Color = Color.Blue;
            for (Int32 i = 0; i < 10; i++)
            {
                e.Graphics.DrawString((i + 1).ToString() + ".", font, sbrush, 20 * Zoom, (80 + i * 18) * Zoom);
                e.Graphics.DrawString(records[i].ToString(), font, sbrush, 80 * Zoom, (80 + i * 18) * Zoom);
            }
            sbrush.Dispose();
            font_title.Dispose();
            font.Dispose();
        }

        private void form_records_MouseDown(object sender, MouseEventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void form_records_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key closes the form.
            Close();
        }
    }
}
