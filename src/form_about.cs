/*
 * Shows an about screen by painting a bundled picture stretched over the form, then labels in the
 * chosen language, credit names, a version string and a separator line. Offsets double on a
 * 480-pixel-wide screen. The constructor picks the window state and title from the screen width
 * and MainForm.GameLanguage, which the painting also reads. A tap below the separator can open a
 * web page, every tap sets the dialog result, and a character key closes the form.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

#endregion

namespace Lines4PPC
   {
    public partial class form_about : System.Windows.Forms.Form
             {
             public form_about()
                    {
                    InitializeComponent();
                    // The designer maximizes the form, so screens wider than 640 pixels get a
                    // normal window instead.
                    if (Screen.PrimaryScreen.Bounds.Width>640)
                    {
                       this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    }
                   
                    // Only the values 1 and 2 change the title; any other value keeps the title
                    // set in InitializeComponent.
                    if (MainForm.GameLanguage == 1)
                    {
                        this.Text ="About";
                       
                    }
                     if (MainForm.GameLanguage == 2)
                    {
                        this.Text = "О Программе";

                    }
                    }

                protected override void OnPaintBackground(PaintEventArgs e)
                   {
                    // Zoom is 2 only when the screen is exactly 480 pixels wide and 1 otherwise,
                    // so on a 480-wide screen the title goes at y=40 instead of 20.
                    int Zoom = 1;
                    if (Screen.PrimaryScreen.Bounds.Width==480) 
                    {
                        Zoom=2;
                    }
                    
                    SolidBrush sbrush=new SolidBrush(Color.Red);
                    Font font_title=new Font(FontFamily.GenericSansSerif,20,FontStyle.Regular);
                    Font font=new Font(FontFamily.GenericSansSerif,10,FontStyle.Regular);
                    Font font_version=new Font(FontFamily.GenericSansSerif,16,FontStyle.Regular);
                    System.IO.Stream bmStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Lines4PPC.about.jpg");
                    Bitmap  bm  = new Bitmap(bmStream);

                    // The whole 240x320 source picture is scaled to fill the client area, whatever
                    // its size.
                    e.Graphics.DrawImage(bm, new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height), 0, 0, 240, 320, GraphicsUnit.Pixel);
                   
                   // The labels are drawn in red at x=0, 40*Zoom apart, and with any language
                   // value other than 1 or 2 no labels appear.
                   if (MainForm.GameLanguage == 1)
                    {
                   e.Graphics.DrawString("About",font_title,sbrush,0,20*Zoom);
                   e.Graphics.DrawString("Programming:",font,sbrush,0,60*Zoom);
                   e.Graphics.DrawString("Pictures:",font,sbrush,0,100*Zoom);
                   e.Graphics.DrawString("Site:",font,sbrush,0,140*Zoom);
                    }
                   if (MainForm.GameLanguage == 2)
                    {
                   e.Graphics.DrawString("О программе",font_title,sbrush,0,20*Zoom);
                   e.Graphics.DrawString("Программирование:",font,sbrush,0,60*Zoom);
                   e.Graphics.DrawString("Рисунки:",font,sbrush,0,100*Zoom);
                   e.Graphics.DrawString("Создание сайта:",font,sbrush,0,140*Zoom);
                    }
                          
                   // The brush is reused in blue for the credits, each drawn 20*Zoom below its
                   // label and 80*Zoom from the left edge.
                   sbrush.Color=Color.Blue;
         
                   e.Graphics.DrawString("DevOne",font,sbrush,80*Zoom,80*Zoom);
                   e.Graphics.DrawString("ArtTwo",font,sbrush,80*Zoom,120*Zoom);
                   e.Graphics.DrawString("WebThree",font,sbrush,80*Zoom,160*Zoom);
                   // The version string starts 60*Zoom left of the right edge, so on a 240-wide
                   // client at Zoom 1 it begins at x=180.
                   e.Graphics.DrawString("v2.3",font_version,sbrush,this.ClientSize.Width-60*Zoom,20*Zoom);
                    // This line marks the top of the band that form_about_MouseDown treats as the
                    // link area.
                    e.Graphics.DrawLine(Pens.Red, 0, this.ClientSize.Height - 50*Zoom, this.ClientSize.Width * Zoom, this.ClientSize.Height - 50*Zoom);
                    

          
                   // The bitmap is loaded from the resource on every background paint and released
                   // here once drawing is done, with its stream, the brush and the fonts.
                   bm.Dispose();
                   bmStream.Close();
                   sbrush.Dispose();
                   font_title.Dispose();
                   font.Dispose();
                   font_version.Dispose();
                  
                     }

                private void form_about_Load(object sender, EventArgs  e)
                      {
                           }
                         
               
                private void form_about_MouseDown(object sender, MouseEventArgs  e)
                      {
                          // The tappable band is the one below the line painted above, 50*Zoom
                          // from the bottom.
                          if (e.Y > this.ClientSize.Height - 50 * ((Screen.PrimaryScreen.Bounds.Width == 480) ? 2 : 1))
                         {
                          // The page opens only on screens 480 or 240 pixels wide.
                          if ((Screen.PrimaryScreen.Bounds.Width == 480) || (Screen.PrimaryScreen.Bounds.Width == 240))
                           {
                              System.Diagnostics.Process.Start("http://games.example/load/", null);
                           }
                        }
                          // Set for every tap, so a form shown with ShowDialog ends on any tap,
                          // whether or not the page opened.
                          DialogResult = System.Windows.Forms.DialogResult.OK;
                      }

                private void form_about_KeyPress(object sender, KeyPressEventArgs  e)

                      {
                        // Any key that produces a character closes the form.
                        Close();
                      }

                     

               private void form_about_KeyDown(object sender, KeyEventArgs  e)
                      {
                        
                       if (e.KeyCode == Keys.Up)
                     {
                         
                     }
                       if (e.KeyCode == Keys.Down)
                     {
                        
                     }
                        if (e.KeyCode == Keys.Left)
                     {
                          
                     }
                         if (e.KeyCode == Keys.Right)
                     {
                         
                     }

                         if (e.KeyCode == Keys.Enter)
                     {
                         
                     }
                      }


             }  
   }
