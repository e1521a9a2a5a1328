namespace Lines4PPC
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class form_about : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // form_about
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "form_about";
            this.Text = "О программе";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.form_about_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_about_MouseDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.form_about_KeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.form_about_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
