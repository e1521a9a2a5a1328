namespace Lines4PPC
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class form_settings : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_speed;
        private System.Windows.Forms.NumericUpDown num_speed;
        private System.Windows.Forms.Label label_diff;
        private System.Windows.Forms.NumericUpDown num_diff;
        private System.Windows.Forms.CheckBox check_anim;
        private System.Windows.Forms.CheckBox check_help;
        private System.Windows.Forms.Label label_type;
        private System.Windows.Forms.ComboBox combo_type;
        private System.Windows.Forms.Label label_lang;
        private System.Windows.Forms.ComboBox combo_lang;
        private System.Windows.Forms.CheckBox check_sound;
        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_cancel;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора -- не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_speed = new System.Windows.Forms.Label();
            this.num_speed = new System.Windows.Forms.NumericUpDown();
            this.label_diff = new System.Windows.Forms.Label();
            this.num_diff = new System.Windows.Forms.NumericUpDown();
            this.check_anim = new System.Windows.Forms.CheckBox();
            this.check_help = new System.Windows.Forms.CheckBox();
            this.label_type = new System.Windows.Forms.Label();
            this.combo_type = new System.Windows.Forms.ComboBox();
            this.label_lang = new System.Windows.Forms.Label();
            this.combo_lang = new System.Windows.Forms.ComboBox();
            this.check_sound = new System.Windows.Forms.CheckBox();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_speed
            // 
            this.label_speed.Location = new System.Drawing.Point(10, 12);
            this.label_speed.Size = new System.Drawing.Size(120, 20);
            this.label_speed.Text = "Скорость";
            // 
            // num_speed
            // 
            this.num_speed.Increment = new decimal(5);
            this.num_speed.Location = new System.Drawing.Point(140, 10);
            this.num_speed.Maximum = new decimal(500);
            this.num_speed.Name = "num_speed";
            this.num_speed.Size = new System.Drawing.Size(90, 22);
            // 
            // label_diff
            // 
            this.label_diff.Location = new System.Drawing.Point(10, 42);
            this.label_diff.Size = new System.Drawing.Size(120, 20);
            this.label_diff.Text = "Число цветов";
            // 
            // num_diff
            // 
            this.num_diff.Location = new System.Drawing.Point(140, 40);
            this.num_diff.Maximum = new decimal(7);
            this.num_diff.Minimum = new decimal(1);
            this.num_diff.Name = "num_diff";
            this.num_diff.Size = new System.Drawing.Size(90, 22);
            this.num_diff.Value = new decimal(7);
            // 
            // check_anim
            // 
            this.check_anim.Location = new System.Drawing.Point(10, 70);
            this.check_anim.Name = "check_anim";
            this.check_anim.Size = new System.Drawing.Size(220, 22);
            this.check_anim.Text = "Анимация";
            // 
            // check_help
            // 
            this.check_help.Location = new System.Drawing.Point(10, 98);
            this.check_help.Name = "check_help";
            this.check_help.Size = new System.Drawing.Size(220, 22);
            this.check_help.Text = "Показывать будущие шары";
            // 
            // label_type
            // 
            this.label_type.Location = new System.Drawing.Point(10, 130);
            this.label_type.Size = new System.Drawing.Size(100, 20);
            this.label_type.Text = "Тип игры";
            // 
            // combo_type
            // 
            this.combo_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_type.Location = new System.Drawing.Point(110, 128);
            this.combo_type.Name = "combo_type";
            this.combo_type.Size = new System.Drawing.Size(120, 22);
            // 
            // label_lang
            // 
            this.label_lang.Location = new System.Drawing.Point(10, 160);
            this.label_lang.Size = new System.Drawing.Size(100, 20);
            this.label_lang.Text = "Язык";
            // 
            // combo_lang
            // 
            this.combo_lang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_lang.Items.AddRange(new object[] { "English", "Русский" });
            this.combo_lang.Location = new System.Drawing.Point(110, 158);
            this.combo_lang.Name = "combo_lang";
            this.combo_lang.Size = new System.Drawing.Size(120, 22);
            // 
            // check_sound
            // 
            this.check_sound.Location = new System.Drawing.Point(10, 188);
            this.check_sound.Name = "check_sound";
            this.check_sound.Size = new System.Drawing.Size(220, 22);
            this.check_sound.Text = "Звук";
            // 
            // button_ok
            // 
            this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ok.Location = new System.Drawing.Point(10, 280);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(100, 28);
            this.button_ok.Text = "OK";
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(130, 280);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(100, 28);
            this.button_cancel.Text = "Отмена";
            // 
            // form_settings
            // 
            this.AcceptButton = this.button_ok;
            this.CancelButton = this.button_cancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.label_speed);
            this.Controls.Add(this.num_speed);
            this.Controls.Add(this.label_diff);
            this.Controls.Add(this.num_diff);
            this.Controls.Add(this.check_anim);
            this.Controls.Add(this.check_help);
            this.Controls.Add(this.label_type);
            this.Controls.Add(this.combo_type);
            this.Controls.Add(this.label_lang);
            this.Controls.Add(this.combo_lang);
            this.Controls.Add(this.check_sound);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_cancel);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "form_settings";
            this.Text = "Настройки";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.form_settings_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
