namespace Lines4PPC
{
    using System;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    /// Modal options dialog. OK writes every value to the registry under the names MainForm reads
    /// back after the menu closes; Cancel or closing the form changes nothing.
    /// </summary>
    public partial class form_settings : Form
    {
        public form_settings()
        {
            this.InitializeComponent();
            // Screens wider than 640 get a normal window instead of a maximized one, as in the
            // other forms.
            if (Screen.PrimaryScreen.Bounds.Width > 640)
            {
                this.WindowState = FormWindowState.Normal;
            }
            if (MainForm.GameLanguage == 1)
            {
                this.Text = "Options";
                this.label_speed.Text = "Speed";
                this.label_diff.Text = "Colours";
                this.check_anim.Text = "Animation";
                this.check_help.Text = "Show next balls";
                this.label_type.Text = "Game type";
                this.label_lang.Text = "Language";
                this.check_sound.Text = "Sound";
                this.button_cancel.Text = "Cancel";
                this.combo_type.Items.AddRange(new object[] { "Lines", "Squares", "Blocks" });
            }
            else
            {
                this.combo_type.Items.AddRange(new object[] { "Линии", "Квадраты", "Блоки" });
            }

            // Текущие значения
            this.num_speed.Value = MainForm.speed;
            this.num_diff.Value = MainForm.diff;
            this.check_anim.Checked = MainForm.anim_show;
            this.check_help.Checked = MainForm.nextbals_show;
            this.combo_type.SelectedIndex = MainForm.GameType - 1;
            this.combo_lang.SelectedIndex = MainForm.GameLanguage - 1;
            // Sound is only read back on a handheld screen, so it is only offered there.
            this.check_sound.Checked = Sound.Enabled;
            this.check_sound.Visible = MainForm.PPC;
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            // Сохраняем настройки
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Speed", (Int32) this.num_speed.Value);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "difficult", (Int32) this.num_diff.Value);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "anim", this.check_anim.Checked);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Help", this.check_help.Checked);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", this.combo_type.SelectedIndex + 1);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Lang", this.combo_lang.SelectedIndex + 1);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "sound", this.check_sound.Checked);
            // The menu behind this form is redrawn in the chosen language; the other values reach
            // the board through MainForm's read-back after the menu.
            MainForm.GameLanguage = this.combo_lang.SelectedIndex + 1;
        }

        /// <summary>
        /// The handheld has no mouse: Up and Down move between the fields, Left and Right change
        /// the focused one, Enter and Escape press OK and Cancel.
        /// </summary>
        private void form_settings_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down))
            {
                this.SelectNextControl(this.ActiveControl, e.KeyCode == Keys.Down, true, true, true);
                e.Handled = true;
            }
            if ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right))
            {
                Int32 step = (e.KeyCode == Keys.Right) ? 1 : -1;
                if (this.ActiveControl is NumericUpDown)
                {
                    NumericUpDown num = (NumericUpDown) this.ActiveControl;
                    num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, num.Value + step * num.Increment));
                }
                if (this.ActiveControl is ComboBox)
                {
                    ComboBox combo = (ComboBox) this.ActiveControl;
                    combo.SelectedIndex = Math.Max(0, Math.Min(combo.Items.Count - 1, combo.SelectedIndex + step));
                }
                if (this.ActiveControl is CheckBox)
                {
                    ((CheckBox) this.ActiveControl).Checked = !((CheckBox) this.ActiveControl).Checked;
                }
                e.Handled = true;
            }
        }
    }
}
