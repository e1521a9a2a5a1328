/*
 * Runs a ball-lines game on a 9×9 board held in Map, where -1 is an empty cell and 0..diff-1 is a
 * colour that also indexes the rows of animations. A click or Enter selects a ball, and a second
 * one on an empty cell calls hod. hod snapshots the state for undo, then peredvigenie finds a path
 * and slides the ball along it. proverka_del then removes a line, rectangle or block, as GameType
 * decides, and posleHoda drops the three previewed balls only when the ball moved and nothing was
 * removed. posleHoda also picks the next preview cells and colours; when no empty cell is left, it
 * records the score through whenLose and calls newGame. Drawing is composed in the BackBuff
 * bitmap, and settings and high scores live under one HKEY_CURRENT_USER key that is read again
 * after every menu.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

using System.Threading;
using System.IO;

using System.Reflection;

namespace Lines4PPC
{
	/// <summary>
	/// Every board drawing and every mouse conversion uses a cell size of 48 pixels when the
	/// primary screen is exactly 480 wide and 24 otherwise. Cell (i, j) therefore covers pixels
	/// i*24 to i*24+23 on the 24-pixel layout.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// Frame column (0..4) of animations shown for the selected ball; timer_anim_Tick moves it
	    /// back and forth and panel_Pole_MouseDown restarts it at 0.
	    /// </summary>
	    private Int32 anim_pos = 0;
        /// <summary>
        /// hod sets this to false before a move, peredvigenie sets it to true when the ball
        /// actually moved, and any removal sets it back to false. proverka_del does nothing while
        /// it is false, and hod calls posleHoda only if it is still true after the removal check.
        /// </summary>
        private Boolean zapusk_posle_hoda = true;
        /// <summary>
        /// True while anim_pos counts down. It starts true, so the first tick steps from 0 to -1,
        /// clamps back to 0 and turns the count upward.
        /// </summary>
        private Boolean anim_napravl = true;
        /// <summary>
        /// Played on each board click, and only when PPC is set.
        /// </summary>
        private Sound SoundClick;
	    /// <summary>
	    /// Played when posleHoda places new balls, and only when PPC is set.
	    /// </summary>
	    private Sound SoundNew;
		/// <summary>
		/// Digit images 0 to 9, which drawSchet places 13 pixels apart to show the score.
		/// </summary>
		private Image img_c_0;
        private Image img_c_1;
        private Image img_c_2;
        private Image img_c_3;
        private Image img_c_4;
        private Image img_c_5;
        private Image img_c_6;
        private Image img_c_7;
        private Image img_c_8;
        private Image img_c_9;
        /// <summary>
        /// Board background; a 216×216 region of it is drawn under the balls.
        /// </summary>
        private Image img_pole;
        /// <summary>
        /// Form background; OnPaintBackground draws its top-left 240×320 region.
        /// </summary>
        private Image img_fon;

        /// <summary>
        /// Indexed [colour, frame]. Its 7 rows bound the colour values, so diff may not exceed 7.
        /// Frame 0 is the still ball, frame 4 is the preview marker, and all five frames make up
        /// the selection animation.
        /// </summary>
        private Image[,] animations = new Image[7, 5];

        // Число цветов шаров
        public static Int32 diff = 7;

        // КПК версия
        public static Boolean PPC = false;

        // Включить анимацию
        public static Boolean anim_show = true;

        // Показывать будущие шары
        public static Boolean nextbals_show = true;

        // Выбранный язык
        public static Int32 GameLanguage = 1;

        // Выбранный тип игры
        public static Int32 GameType = 1;

        // Координаты выделенного шара
        private Point selected_Ball = new Point(100, 100);
        // Координаты шара на который кликнули
        private Point Ball_Click = new Point(100, 100);
	    /// <summary>
	    /// Keyboard cursor cell. 100 in either coordinate means hidden, the same sentinel that
	    /// selected_Ball uses, and a mouse click hides the cursor again.
	    /// </summary>
	    private Point Cursor_pos = new Point(100, 100);

	    /// <summary>
	    /// Cells where the next three balls will appear. An entry of (-1, -1) means no free cell
	    /// was left for that ball, and posleHoda then skips it.
	    /// </summary>
	    private Point[] next_balls_points = new Point[3];
	    /// <summary>
	    /// Copy of next_balls_points taken by hod before the last move and restored by
	    /// boxStepBack_Click.
	    /// </summary>
	    private Point[] pred_balls_points = new Point[3];

	    // Вектора
        private ArrayList points = new ArrayList();

        // Для определения дороги
        private Int32[,] Map_pred = new Int32[9, 9];

        /// <summary>
        /// Scratch grid for peredvigenie's wave search. It holds -1 for a ball, 0 for an empty cell
        /// not yet reached, and k for a cell k-1 steps from the target.
        /// </summary>
        private Int32[,] Road = new Int32[9, 9];
	    // Временный массив для удаления "гусениц"
	    private Int32[,] TempMap = new Int32[9, 9];
		/// <summary>
		/// Board indexed [x, y], with x the column and y the row. -1 is empty, and any other value
		/// is a colour index into animations.
		/// </summary>
		private Int32[,] Map = new Int32[9, 9];
	    /// <summary>
	    /// Preview colours from before the last move, restored by undo.
	    /// </summary>
	    private Int32[] ball_saved = new Int32[3];
	    /// <summary>
	    /// Colours of the next three balls, paired by index with next_balls_points; each lies in
	    /// 0..diff-1.
	    /// </summary>
	    private Int32[] ball_next = new Int32[3];

        // Счетчик шаров для удаления
        private Int32 count = 0;

        // Счет
        public static Char[] schet;
        /// <summary>
        /// Score from before the last move, restored by boxStepBack_Click.
        /// </summary>
        private Char[] schet_saved;

        // Текущий тип шара
        private Int32 ball_tek;

        // Скорость анимации
        public static Int32 speed;

        /// <summary>
        /// Off-screen bitmap sized to the client area when InitImages runs. panel_Pole_Paint
        /// composes the whole board in it and then copies it to the panel with one DrawImage.
        /// </summary>
        private Bitmap BackBuff;
	    /// <summary>
	    /// 91×23 bitmap holding seven digits 13 pixels wide; drawSchet redraws into it and hands it
	    /// to the score box.
	    /// </summary>
	    private Bitmap imgSchet;
        private Lines.MyPanel panel_Pole;
	    private PictureBox boxSchet;
        private PictureBox boxNext0;
        private PictureBox boxNext1;
        private PictureBox boxNext2;
        private SaveFileDialog saveFileDialog1;
		private OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Timer timer_anim;
        private PictureBox boxNew;
        private PictureBox boxSave;
        private PictureBox boxLoad;
        private PictureBox boxMenu;
        private PictureBox boxExit;
        private PictureBox boxStepBack;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// InitializeComponent must run before InitImages, because InitImages sizes bitmaps from
		/// boxNext0..2 and from the client area that it sets up.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
		    Assembly asm = Assembly.GetExecutingAssembly();
            // The two sounds come only from embedded resources, whereas images may also be read
            // from files.
            SoundClick = new Sound(asm.GetManifestResourceStream("Lines4PPC.2.wav"));
            SoundNew = new Sound(asm.GetManifestResourceStream("Lines4PPC.1.wav"));
            // The score is only ever held in the form LinesProtect.encrypt returns. Every change
            // decrypts it, converts it to Int32, adds points and encrypts the result again.
            schet = LinesProtect.encrypt("0".ToCharArray());
            schet_saved = LinesProtect.encrypt("0".ToCharArray());

            // Screens up to 480 pixels wide get a maximized window; wider ones get a normal
            // window.
            if (Screen.PrimaryScreen.Bounds.Width <= 480)
			{
			    WindowState = FormWindowState.Maximized;
			}
            else
            {
                WindowState = FormWindowState.Normal;
            }            
			                 
            // Инициализация графики
            InitImages();

		    // speed is the pause in milliseconds after each animation step. MainForm_Load replaces
		    // it with the stored value, and it stays 15 only if that read throws.
		    if ((Screen.PrimaryScreen.Bounds.Width == 480))
		    {
		        speed = 15;
		    }
		    else
		    {
		        speed = 15;
		    }

            // Only screens exactly 240 or 480 wide count as PPC. That turns on both sounds and the
            // reading of the stored sound setting.
            if ((Screen.PrimaryScreen.Bounds.Width == 480) || (Screen.PrimaryScreen.Bounds.Width == 240))
            {
                PPC = true;
            }
		}

	    /// <summary>
	    /// Loads the 47 images the game draws: ten digits, seven colours with five frames each, the
	    /// board and the background. It then creates the drawing surfaces that depend on the
	    /// control sizes.
	    /// </summary>
	    private void InitImages()
	    {
	        // Directory of the first module of the running assembly; the imgs folder is looked for
	        // next to it.
	        string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

	        // Any failure, such as one missing file, drops to the catch block. That block loads
	        // every image again from embedded resources, so images already read from files are
	        // replaced.
	        try
	        {
	            // Если есть библиотека, то загружаем графику из файлов
	            img_c_0 = new Bitmap(appPath + "\\imgs\\c_0.bmp");
	            img_c_1 = new Bitmap(appPath + "\\imgs\\c_1.bmp");
	            img_c_2 = new Bitmap(appPath + "\\imgs\\c_2.bmp");
	            img_c_3 = new Bitmap(appPath + "\\imgs\\c_3.bmp");
	            img_c_4 = new Bitmap(appPath + "\\imgs\\c_4.bmp");
	            img_c_5 = new Bitmap(appPath + "\\imgs\\c_5.bmp");
	            img_c_6 = new Bitmap(appPath + "\\imgs\\c_6.bmp");
	            img_c_7 = new Bitmap(appPath + "\\imgs\\c_7.bmp");
	            img_c_8 = new Bitmap(appPath + "\\imgs\\c_8.bmp");
	            img_c_9 = new Bitmap(appPath + "\\imgs\\c_9.bmp");

	            // File names are the colour index followed by the frame index, so anim\32.bmp is
	            // colour 3, frame 2; the embedded resource names follow the same pattern.
	            animations[0, 0] = new Bitmap(appPath + "\\imgs\\anim\\00.bmp");
	            animations[0, 1] = new Bitmap(appPath + "\\imgs\\anim\\01.bmp");
	            animations[0, 2] = new Bitmap(appPath + "\\imgs\\anim\\02.bmp");
	            animations[0, 3] = new Bitmap(appPath + "\\imgs\\anim\\03.bmp");
	            animations[0, 4] = new Bitmap(appPath + "\\imgs\\anim\\04.bmp");

	            animations[1, 0] = new Bitmap(appPath + "\\imgs\\anim\\10.bmp");
	            animations[1, 1] = new Bitmap(appPath + "\\imgs\\anim\\11.bmp");
	            animations[1, 2] = new Bitmap(appPath + "\\imgs\\anim\\12.bmp");
	            animations[1, 3] = new Bitmap(appPath + "\\imgs\\anim\\13.bmp");
	            animations[1, 4] = new Bitmap(appPath + "\\imgs\\anim\\14.bmp");

	            animations[2, 0] = new Bitmap(appPath + "\\imgs\\anim\\20.bmp");
	            animations[2, 1] = new Bitmap(appPath + "\\imgs\\anim\\21.bmp");
	            animations[2, 2] = new Bitmap(appPath + "\\imgs\\anim\\22.bmp");
	            animations[2, 3] = new Bitmap(appPath + "\\imgs\\anim\\23.bmp");
	            animations[2, 4] = new Bitmap(appPath + "\\imgs\\anim\\24.bmp");

	            animations[3, 0] = new Bitmap(appPath + "\\imgs\\anim\\30.bmp");
	            animations[3, 1] = new Bitmap(appPath + "\\imgs\\anim\\31.bmp");
	            animations[3, 2] = new Bitmap(appPath + "\\imgs\\anim\\32.bmp");
	            animations[3, 3] = new Bitmap(appPath + "\\imgs\\anim\\33.bmp");
	            animations[3, 4] = new Bitmap(appPath + "\\imgs\\anim\\34.bmp");

	            animations[4, 0] = new Bitmap(appPath + "\\imgs\\anim\\40.bmp");
	            animations[4, 1] = new Bitmap(appPath + "\\imgs\\anim\\41.bmp");
	            animations[4, 2] = new Bitmap(appPath + "\\imgs\\anim\\42.bmp");
	            animations[4, 3] = new Bitmap(appPath + "\\imgs\\anim\\43.bmp");
	            animations[4, 4] = new Bitmap(appPath + "\\imgs\\anim\\44.bmp");

	            animations[5, 0] = new Bitmap(appPath + "\\imgs\\anim\\50.bmp");
	            animations[5, 1] = new Bitmap(appPath + "\\imgs\\anim\\51.bmp");
	            animations[5, 2] = new Bitmap(appPath + "\\imgs\\anim\\52.bmp");
	            animations[5, 3] = new Bitmap(appPath + "\\imgs\\anim\\53.bmp");
	            animations[5, 4] = new Bitmap(appPath + "\\imgs\\anim\\54.bmp");

	            animations[6, 0] = new Bitmap(appPath + "\\imgs\\anim\\60.bmp");
	            animations[6, 1] = new Bitmap(appPath + "\\imgs\\anim\\61.bmp");
	            animations[6, 2] = new Bitmap(appPath + "\\imgs\\anim\\62.bmp");
	            animations[6, 3] = new Bitmap(appPath + "\\imgs\\anim\\63.bmp");
	            animations[6, 4] = new Bitmap(appPath + "\\imgs\\anim\\64.bmp");

                img_pole = new Bitmap(appPath + "\\imgs\\pole.jpg");
                img_fon = new Bitmap(appPath + "\\imgs\\fon.jpg");
	        }
            catch (Exception)
	        {
	            // иначе загружаем графику из памяти
	            Assembly asm = Assembly.GetExecutingAssembly();
                img_c_0 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_0.bmp"));
                img_c_1 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_1.bmp"));
                img_c_2 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_2.bmp"));
                img_c_3 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_3.bmp"));
                img_c_4 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_4.bmp"));
                img_c_5 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_5.bmp"));
                img_c_6 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_6.bmp"));
                img_c_7 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_7.bmp"));
                img_c_8 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_8.bmp"));
                img_c_9 = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.c_9.bmp"));

                animations[0, 0] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.00.bmp"));
                animations[0, 1] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.01.bmp"));
                animations[0, 2] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.02.bmp"));
                animations[0, 3] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.03.bmp"));
                animations[0, 4] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.04.bmp"));

                animations[1, 0] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.10.bmp"));
                animations[1, 1] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.11.bmp"));
                animations[1, 2] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.12.bmp"));
                animations[1, 3] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.13.bmp"));
                animations[1, 4] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.14.bmp"));

                animations[2, 0] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.20.bmp"));
                animations[2, 1] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.21.bmp"));
                animations[2, 2] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.22.bmp"));
                animations[2, 3] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.23.bmp"));
                animations[2, 4] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.24.bmp"));

                animations[3, 0] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.30.bmp"));
                animations[3, 1] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.31.bmp"));
                animations[3, 2] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.32.bmp"));
                animations[3, 3] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.33.bmp"));
                animations[3, 4] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.34.bmp"));

                animations[4, 0] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.40.bmp"));
                animations[4, 1] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.41.bmp"));
                animations[4, 2] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.42.bmp"));
                animations[4, 3] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.43.bmp"));
                animations[4, 4] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.44.bmp"));

                animations[5, 0] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.50.bmp"));
                animations[5, 1] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.51.bmp"));
                animations[5, 2] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.52.bmp"));
                animations[5, 3] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.53.bmp"));
                animations[5, 4] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.54.bmp"));

                animations[6, 0] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.60.bmp"));
                animations[6, 1] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.61.bmp"));
                animations[6, 2] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.62.bmp"));
                animations[6, 3] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.63.bmp"));
                animations[6, 4] = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.64.bmp"));

                img_pole = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.pole.JPG"));
                img_fon = new Bitmap(asm.GetManifestResourceStream("Lines4PPC.fon.jpg"));
	        }

            // Инитим графическую поверхность
            BackBuff = new Bitmap(ClientSize.Width, ClientSize.Height);
            // Seven digits 13 pixels wide make 91 pixels.
            imgSchet = new Bitmap(91, 23);

            // Each preview box gets its own bitmap, so synchronizeImages can draw into it through
            // Graphics.FromImage.
            boxNext0.Image = new Bitmap(boxNext0.Width, boxNext0.Height);
            boxNext1.Image = new Bitmap(boxNext1.Width, boxNext1.Height);
            boxNext2.Image = new Bitmap(boxNext2.Width, boxNext2.Height);
	    }


		/// <summary>
		/// Replaces the default background painting with the top-left 240×320 of img_fon. On a
		/// screen exactly 480 wide, that region is stretched to 480×640.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
            // Рисуем фон
            if ((Screen.PrimaryScreen.Bounds.Width == 480))
            {
                e.Graphics.DrawImage(img_fon,
                                     // Destination
                                     new Rectangle(0, 0, 480, 640),
                                     // Source
                                     0, 0, 240, 320, GraphicsUnit.Pixel);
            }
            else
            {
                e.Graphics.DrawImage(img_fon,
                                     // Destination
                                     new Rectangle(0, 0, 240, 320),
                                     // Source
                                     0, 0, 240, 320, GraphicsUnit.Pixel);
            }
		}

		/// <summary>
		/// Reads every stored setting, then starts a game and opens the menu.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Получаем сохраненные настройки
            // Registry.GetValue gives null, not the default, while the key itself is missing, so
            // the key is made before the first read.
            Registry.CurrentUser.CreateSubKey(@"Software\fenrelor\fenrelor Lines").Close();
            // Each setting has its own try block. Registry.GetValue returns the given default when
            // the value is missing. A stored value that Convert cannot read throws; the catch then
            // writes a value back (25 for Speed, the field's current value for the others), while
            // the field keeps what it had.
            try
            {
                speed = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Speed", 25));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Speed", 25);
            }
            try
            {
                diff = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "difficult", diff));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "difficult", diff);
            }
            try
            {
                anim_show = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "anim", true));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "anim", anim_show);
            }
            try
            {
                // Sound is read only on PPC screens; on other screens Sound.Enabled is left as it
                // is.
                if (PPC) Sound.Enabled = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "sound", Sound.Enabled));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "sound", Sound.Enabled);
            }
            try
            {
                nextbals_show = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Help", true));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Help", nextbals_show);
            }
            try
            {
                GameType = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", 1));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", GameType);
            }
		    try
            {
                GameLanguage = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Lang", GameLanguage));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Lang", GameLanguage);
            }

            // proverka_del and whenLose act only for GameType 1, 2 and 3, so any other stored
            // value is replaced by 1 and written back.
            if (!(GameType >= 1 && GameType <= 3))
            {
                GameType = 1;
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", GameType);
            }

            // A new game is set up before the menu opens, so the board is ready under it;
            // cancelling the menu closes the form, and settings changed in it are read back as
            // after any other menu.
            newGame();

            boxMenu_Click(sender, e);
		}

        /// <summary>
        /// Shows form_menu modally, and only a Cancel result closes the main form. The callers then
        /// read the settings back from the registry.
        /// </summary>
        private void showmenu()
        {
            form_menu fm = new form_menu();
            if (DialogResult.Cancel == fm.ShowDialog())
            {
                Close();
            }
        }

        /// <summary>
        /// Draws in layers: board, preview markers, still balls, selected ball, cursor, so later
        /// layers cover earlier ones. The selected cell is skipped in the ball loop, so its
        /// animated frame is not drawn over a still one.
        /// </summary>
        private void panel_Pole_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		    using (Graphics g = Graphics.FromImage(BackBuff))
		    {
                var imgAttr = new System.Drawing.Imaging.ImageAttributes();
                // Pixels that are exactly black are left undrawn, so the layers beneath show
                // through them.
                imgAttr.SetColorKey(Color.Black, Color.Black);

                // рисуем пол
                if ((Screen.PrimaryScreen.Bounds.Width == 480))
                {
		            // On 480-wide screens, the 216-pixel board image is stretched to 432 pixels,
		            // matching 48-pixel cells.
		            g.DrawImage(img_pole,
		                        // Destination
		                        new Rectangle(0, 0, 432, 432),
		                        // Source
		                        0, 0, 216, 216, GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(img_pole,
                                // Destination
                                new Rectangle(0, 0, 216, 216),
                                // Source
                                0, 0, 216, 216, GraphicsUnit.Pixel);
                }

                // Preview markers use frame 4 and sit in their target cells. A (-1, -1) entry
                // lands at -24 or -48, entirely outside the bitmap, and is not seen.
                if (nextbals_show)
                {
                    if ((Screen.PrimaryScreen.Bounds.Width == 480))
                    {
                        g.DrawImage(animations[ball_next[0], 4],
                                    // Destination
                                    new Rectangle(next_balls_points[0].X*48, next_balls_points[0].Y*48, 48, 48),
                                    // Source
                                    0, 0, animations[ball_next[0], 4].Width, animations[ball_next[0], 4].Height,
                                    GraphicsUnit.Pixel, imgAttr);
                    }
                    else
                    {
                        g.DrawImage(animations[ball_next[0], 4],
                                    // Destination
                                    new Rectangle(next_balls_points[0].X*24, next_balls_points[0].Y*24, 24, 24),
                                    // Source
                                    0, 0, animations[ball_next[0], 4].Width, animations[ball_next[0], 4].Height,
                                    GraphicsUnit.Pixel, imgAttr); 
                    }

                    if ((Screen.PrimaryScreen.Bounds.Width == 480))
                    {
                        g.DrawImage(animations[ball_next[1], 4],
                                    // Destination
                                    new Rectangle(next_balls_points[1].X*48, next_balls_points[1].Y*48, 48, 48),
                                    // Source
                                    0, 0, animations[ball_next[1], 4].Width, animations[ball_next[1], 4].Height,
                                    GraphicsUnit.Pixel, imgAttr);
                    }
                    else
                    {
                        g.DrawImage(animations[ball_next[1], 4],
                                    // Destination
                                    new Rectangle(next_balls_points[1].X*24, next_balls_points[1].Y*24, 24, 24),
                                    // Source
                                    0, 0, animations[ball_next[1], 4].Width, animations[ball_next[1], 4].Height,
                                    GraphicsUnit.Pixel, imgAttr);
                    }

                    if ((Screen.PrimaryScreen.Bounds.Width == 480))
                    {
                        g.DrawImage(animations[ball_next[2], 4],
                                    // Destination
                                    new Rectangle(next_balls_points[2].X*48, next_balls_points[2].Y*48, 48, 48),
                                    // Source
                                    0, 0, animations[ball_next[2], 4].Width, animations[ball_next[2], 4].Height,
                                    GraphicsUnit.Pixel, imgAttr);
                    }
                    else
                    {
                        g.DrawImage(animations[ball_next[2], 4],
                                    // Destination
                                    new Rectangle(next_balls_points[2].X*24, next_balls_points[2].Y*24, 24, 24),
                                    // Source
                                    0, 0, animations[ball_next[2], 4].Width, animations[ball_next[2], 4].Height,
                                    GraphicsUnit.Pixel, imgAttr);
                    }
                }


				// i is the column and j the row, matching Map[x, y] and the pixel position i*24,
				// j*24.
				for(Int32 i = 0; i < 9; i++)
				{
					for(Int32 j = 0; j < 9; j++)
					{
                        if (Map[i, j] != -1)
                        {
                            if (!(i == selected_Ball.X && j == selected_Ball.Y))
                            {
                                if ((Screen.PrimaryScreen.Bounds.Width == 480))
                                {
                                    g.DrawImage(animations[Map[i, j], 0],
                                    // Destination
                                                new Rectangle(i*48, j*48, 48, 48),
                                    // Source
                                                0, 0, animations[Map[i, j], 0].Width, animations[Map[i, j], 0].Height,
                                                GraphicsUnit.Pixel, imgAttr);
                                }
                                else
                                {
                                    g.DrawImage(animations[Map[i, j], 0],
                                    // Destination
                                                new Rectangle(i*24, j*24, 24, 24),
                                    // Source
                                                0, 0, animations[Map[i, j], 0].Width, animations[Map[i, j], 0].Height,
                                                GraphicsUnit.Pixel, imgAttr);
                                }
                            }
                        }
					}
				}

                // показываем выделенный шар
                if ((Screen.PrimaryScreen.Bounds.Width == 480))
                {
                    var myPen = new Pen(Color.Red, 3);

                    if (!(selected_Ball.X == 100 || selected_Ball.Y == 100))
                    {
                        // With animation on, the selected ball shows frame anim_pos with no
                        // outline. With it off, the ball shows frame 0 inside a red rectangle 3
                        // pixels wide.
                        if (anim_show)
                        {
                            g.DrawImage(animations[Map[selected_Ball.X, selected_Ball.Y], anim_pos],
                                        new Rectangle(selected_Ball.X * 48, selected_Ball.Y * 48, 48, 48), 0, 0,
                                        animations[Map[selected_Ball.X, selected_Ball.Y], 0].Width,
                                        animations[Map[selected_Ball.X, selected_Ball.Y], 0].Height,
                                        GraphicsUnit.Pixel, imgAttr);
                        }
                        else
                        {
                            g.DrawRectangle(myPen, selected_Ball.X * 48, selected_Ball.Y * 48, 48, 48);

                            g.DrawImage(animations[Map[selected_Ball.X, selected_Ball.Y], 0],
                                        new Rectangle(selected_Ball.X * 48, selected_Ball.Y * 48, 48, 48), 0, 0,
                                        animations[Map[selected_Ball.X, selected_Ball.Y], 0].Width,
                                        animations[Map[selected_Ball.X, selected_Ball.Y], 0].Height,
                                        GraphicsUnit.Pixel, imgAttr);
                        }
                    }

                    myPen.Dispose();
                }
                else
                {
                    var myPen = new Pen(Color.Red, 3);

                    if (!(selected_Ball.X == 100 || selected_Ball.Y == 100))
                    {
                        if (anim_show)
                        {
                            g.DrawImage(animations[Map[selected_Ball.X, selected_Ball.Y], anim_pos],
                                        new Rectangle(selected_Ball.X * 24, selected_Ball.Y * 24, 24, 24), 0, 0,
                                        animations[Map[selected_Ball.X, selected_Ball.Y], 0].Width,
                                        animations[Map[selected_Ball.X, selected_Ball.Y], 0].Height,
                                        GraphicsUnit.Pixel, imgAttr);
                        }
                        else
                        {
                            g.DrawRectangle(myPen, selected_Ball.X * 24, selected_Ball.Y * 24, 24, 24);

                            g.DrawImage(animations[Map[selected_Ball.X, selected_Ball.Y], 0],
                                        new Rectangle(selected_Ball.X * 24, selected_Ball.Y * 24, 24, 24), 0, 0,
                                        animations[Map[selected_Ball.X, selected_Ball.Y], 0].Width,
                                        animations[Map[selected_Ball.X, selected_Ball.Y], 0].Height,
                                        GraphicsUnit.Pixel, imgAttr);
                        }
                    }

                    myPen.Dispose();
                }

                // Показываем курсор
                if ((Screen.PrimaryScreen.Bounds.Width == 480))
                {
                    var myPen = new Pen(Color.Blue, 4);

                    // 100 in either coordinate hides the cursor. Its pen is 4 pixels wide on the
                    // large layout and 2 on the small one.
                    if (!((Cursor_pos.X == 100) || (Cursor_pos.Y == 100)))
                    {
                        g.DrawRectangle(myPen, Cursor_pos.X * 48, Cursor_pos.Y * 48, 48, 48);
                    }

                    myPen.Dispose();
                }
                else
                {
                    var myPen = new Pen(Color.Blue, 2);

                    if (!((Cursor_pos.X == 100) || (Cursor_pos.Y == 100)))
                    {
                        g.DrawRectangle(myPen, Cursor_pos.X * 24, Cursor_pos.Y * 24, 24, 24);
                    }

                    myPen.Dispose();
                }

                imgAttr.Dispose();
		    } // using g

		    // The finished frame is copied in one call, so a partly composed board is not shown.
		    e.Graphics.DrawImage(BackBuff, 0, 0);
		}

	    /// <summary>
	    /// Turns the click into a cell by integer division by the cell size; for example, x = 100
	    /// on the 24-pixel layout gives column 4. A ball cell selects that ball, or clears the
	    /// selection if it was already selected. An empty cell moves the selected ball there
	    /// through hod.
	    /// </summary>
	    private void panel_Pole_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            // Если версия КПК, проигрываем звук щелчка
            if (PPC)
            {
                SoundClick.Play();
            }

            // Сбрасываем курсор
            Cursor_pos.X = 100;
            Cursor_pos.Y = 100;

            // The selection animation restarts from frame 0 on every click.
            anim_pos = 0;
		    if ((Screen.PrimaryScreen.Bounds.Width == 480))
		    {
		        // Проверяем или выделен шар
		        if (Map[e.X/48, e.Y/48] != -1)
		        {
		            if (!(selected_Ball.X == e.X/48 && selected_Ball.Y == e.Y/48))
		            {
		                selected_Ball.X = e.X/48;
		                selected_Ball.Y = e.Y/48;
		            }
		            else
		            {
		                selected_Ball.X = 100;
		                selected_Ball.Y = 100;
		            }
		        }
		        else
		        {
		            // Если шар выделен и мы кликнули на ячейку
		            if ((Map[e.X/48, e.Y/48] == -1 && selected_Ball.X != 100) && selected_Ball.Y != 100)
		            {
		                hod(selected_Ball.X, selected_Ball.Y, e.X/48, e.Y/48);

		                selected_Ball.X = 100;
		                selected_Ball.Y = 100;
		            }
		        }
		    }
		    else
		    {
                // Проверяем или выделен шар
                if (Map[e.X / 24, e.Y / 24] != -1)
                {
                    if (!(selected_Ball.X == e.X / 24 && selected_Ball.Y == e.Y / 24))
                    {
                        selected_Ball.X = e.X / 24;
                        selected_Ball.Y = e.Y / 24;
                    }
                    else
                    {
                        selected_Ball.X = 100;
                        selected_Ball.Y = 100;
                    }
                }
                else
                {
                    // Если шар выделен и мы кликнули на ячейку
                    if ((Map[e.X / 24, e.Y / 24] == -1 && selected_Ball.X != 100) && selected_Ball.Y != 100)
                    {
                        hod(selected_Ball.X, selected_Ball.Y, e.X / 24, e.Y / 24);

                        selected_Ball.X = 100;
                        selected_Ball.Y = 100;
                    }
                }
		    }

            // Shows the new selection, or the board after the move.
            panel_Pole.Refresh();
		}

        /// <summary>
        /// Empties the board and drops three random balls on distinct empty cells. It then chooses
        /// three preview colours and three distinct free preview cells, resets the score, and
        /// stores the result as the undo snapshot with undo disabled.
        /// </summary>
        private void newGame()
        {
            Int32 j = 0;

            // Обнуляем выделение
            selected_Ball.X = 100;
            selected_Ball.Y = 100;

            // Обнуляем поле
            for (Int32 i = 0; i < 9; i++)
            {
                for (Int32 k = 0; k < 9; k++)
                {
                    Map[i, k] = -1;
                }
            }

            // Создаем три новых шара
            j = 0;
            // One Random instance serves all picks in this call.
            Random r = new Random();
            while (j < 3)
            {
				Int32 f1 = r.Next(0, 9);
				Int32 f2 = r.Next(0, 9);

				// Picks that hit an occupied cell are simply drawn again, so the three starting
				// balls land on three different cells.
				if (Map[f1, f2] == -1)
                {
					Map[f1, f2] = r.Next(0, diff);
					j++;
				}
			}

			ball_next[0] = r.Next(0, diff);
			ball_next[1] = r.Next(0, diff);
			ball_next[2] = r.Next(0, diff);

            // Обновлем "будущие шары"
            j = 0;
		    Int32 zaplnennostj;
            do
			{
				Int32 f1 = r.Next(0, 9);
				Int32 f2 = r.Next(0, 9);
			    // A preview cell must be empty and, by Array.IndexOf over the first j entries, not
			    // chosen already; Point equality compares X and Y.
			    if (Map[f1, f2] == -1 && Array.IndexOf(next_balls_points, new Point(f1, f2), 0, j) < 0)
                {
                    next_balls_points[j].X = f1;
                    next_balls_points[j].Y = f2;

                    j++;
                }

                // zaplnennostj stops counting at the first empty cell, so it is only 0 or 1. It
                // works as a test for whether any empty cell exists, which ends the loop if the
                // board is full.
                zaplnennostj = 0;
                for (Int32 i = 0; i < 9; i++)
                {
                    for (Int32 k = 0; k < 9; k++)
                    {
                        if (Map[i, k] == -1) zaplnennostj++;

                        if (zaplnennostj > 0) break;
                    }

                    if (zaplnennostj > 0) break;
                }

                if (zaplnennostj == 0)
                {
                    break;
                }
			} while(j<3);

            panel_Pole.Refresh();

            // The score starts again at the encrypted zero; synchronizeImages below draws it
            // together with the new preview colours.
            schet = LinesProtect.encrypt("0".ToCharArray());

			// Обнуляем выделение
			selected_Ball.X = 100;
			selected_Ball.Y = 100;

            synchronizeImages();

            // Сохраним поле
            for (Int32 i = 0; i < 9; i++)
            {
                for (Int32 k = 0; k < 9; k++)
                {
                    Map_pred[i, k] = Map[i, k];
                }
            }
            schet_saved = schet;
            ball_saved[0] = ball_next[0];
            ball_saved[1] = ball_next[1];
            ball_saved[2] = ball_next[2];

            pred_balls_points[0] = next_balls_points[0];
            pred_balls_points[1] = next_balls_points[1];
            pred_balls_points[2] = next_balls_points[2];

		    // Undo becomes available again only after hod.
		    boxStepBack.Enabled = false;
		}

        /// <summary>
        /// Синхронизирует элементы формы
        /// </summary>
        private void synchronizeImages()
        {
            // Изображение следующих шаров
            using (Graphics g = Graphics.FromImage(boxNext0.Image))
            {
                // Each preview box gets the 24×24 frame 0 of its colour, stretched to the box
                // size; the designer sets the boxes to 24×24.
                g.DrawImage(animations[ball_next[0], 0],
                            // Destination
                            new Rectangle(0, 0, boxNext0.Width, boxNext0.Height),
                            // Source
                            0, 0, 24, 24, GraphicsUnit.Pixel);
            }

            using (Graphics g = Graphics.FromImage(boxNext1.Image))
            {
                g.DrawImage(animations[ball_next[1], 0],
                            // Destination
                            new Rectangle(0, 0, boxNext1.Width, boxNext1.Height),
                            // Source
                            0, 0, 24, 24, GraphicsUnit.Pixel);
            }

            using (Graphics g = Graphics.FromImage(boxNext2.Image))
            {
                g.DrawImage(animations[ball_next[2], 0],
                            // Destination
                            new Rectangle(0, 0, boxNext2.Width, boxNext2.Height),
                            // Source
                            0, 0, 24, 24, GraphicsUnit.Pixel);
            }

            // Рисуем счет
            drawSchet(boxSchet, schet);

		    // Drawing into a PictureBox's Image does not repaint the box, so each one is refreshed
		    // here.
		    boxNext0.Refresh();
			boxNext1.Refresh();
			
			boxNext2.Refresh();
        }

        /// <summary>
        /// Places the three previewed balls, each followed by a removal check, then chooses new
        /// preview cells and colours. If no empty cell remains afterwards, it records the score and
        /// starts a new game.
        /// </summary>
        private void posleHoda()
        {
			// Ставим шары из ячеек next_balls
            Int32 counter;
            Int32 rand_x;
            Int32 rand_y;
		    if (PPC)
		    {
		        SoundNew.Play();
		    }

            counter = 0;
            Int32 proverka = 0;

			Random random = new Random();

            // (-1, -1) marks a ball that had no preview cell because the previous call found fewer
            // than three free cells; that ball is skipped.
            if (!((next_balls_points[0].X == -1) || (next_balls_points[0].Y == -1)))
            {
                // The preview cell is occupied only when the player's move ended on it.
                if (Map[next_balls_points[0].X, next_balls_points[0].Y] == -1)
                {
                    Map[next_balls_points[0].X, next_balls_points[0].Y] = ball_next[0];
                    // proverka_del acts only while zapusk_posle_hoda is true. Once one new ball
                    // completes a shape and clears it, the balls placed after it are not checked.
                    proverka_del(next_balls_points[0].X, next_balls_points[0].Y);
                }
                else
                {
                    // Otherwise the ball goes to a random empty cell that is none of the three
                    // preview cells. counter is 0 here, so ball_next[counter] is the first colour,
                    // and the loop ends after one placement or when no empty cell is left.
                    counter = 0;
                    do
                    {
                        rand_x = random.Next(0, 9);
                        rand_y = random.Next(0, 9);
                        if (Map[rand_x, rand_y] == -1)
                        {
                            if (!((rand_x == next_balls_points[0].X && rand_y == next_balls_points[0].Y) ||
                                 (rand_x == next_balls_points[1].X && rand_y == next_balls_points[1].Y) ||
                                 (rand_x == next_balls_points[2].X && rand_y == next_balls_points[2].Y)))
                            {
                                Map[rand_x, rand_y] = ball_next[counter];
                                proverka_del(rand_x, rand_y);
                                counter++;
                            }
                        }

                        // The search stops if no empty cell remains anywhere on the board.
                        proverka = 0;
						for(int i2 = 0; i2<9; i2++)
						{
							for(int j2 = 0; j2<9; j2++)
							{
								if(Map[i2, j2] == -1) proverka++;
							}
						}
			        
						if(proverka == 0)
						{
							break;
						}
                    } while (counter < 1);

                }
            }

            // второй
            if (!((next_balls_points[1].X == -1) || (next_balls_points[1].Y == -1)))
            {
                // Same handling for the second preview ball, with ball_next[1] used directly.
                if (Map[next_balls_points[1].X, next_balls_points[1].Y] == -1)
                {
                    Map[next_balls_points[1].X, next_balls_points[1].Y] = ball_next[1];

                    proverka_del(next_balls_points[1].X, next_balls_points[1].Y);
                }
                else
                {
                    counter = 0;
                    do
                    {
                        rand_x = random.Next(0, 9);
                        rand_y = random.Next(0, 9);
                        if (Map[rand_x, rand_y] == -1)
                        {
                            if (!((rand_x == next_balls_points[0].X && rand_y == next_balls_points[0].Y) ||
                                 (rand_x == next_balls_points[1].X && rand_y == next_balls_points[1].Y) ||
                                 (rand_x == next_balls_points[2].X && rand_y == next_balls_points[2].Y)))
                            {
                                Map[rand_x, rand_y] = ball_next[1];
                                proverka_del(rand_x, rand_y);
                                counter++;
                            }
                        } 

                        proverka = 0;
                        for(int i2 = 0; i2<9; i2++)
                        {
                            for(int j2 = 0; j2<9; j2++)
                            {
                                if(Map[i2, j2] == -1) proverka++;
                            }
                        }
			        
                        if(proverka == 0)
                        {
                            break;
                        }
                    } while (counter < 1);
                }
            }

            // третий
            if (!((next_balls_points[2].X == -1) || (next_balls_points[2].Y == -1)))
            {
                // Same handling for the third preview ball.
                if (Map[next_balls_points[2].X, next_balls_points[2].Y] == -1)
                {
                    Map[next_balls_points[2].X, next_balls_points[2].Y] = ball_next[2];

                    proverka_del(next_balls_points[2].X, next_balls_points[2].Y);
                }
                else
                {
                    counter = 0;
                    do
                    {
                        rand_x = random.Next(0, 9);
                        rand_y = random.Next(0, 9);
                        if (Map[rand_x, rand_y] == -1)
                        {
                            if (!((rand_x == next_balls_points[0].X && rand_y == next_balls_points[0].Y) ||
                                 (rand_x == next_balls_points[1].X && rand_y == next_balls_points[1].Y) ||
                                 (rand_x == next_balls_points[2].X && rand_y == next_balls_points[2].Y)))
                            {
                                Map[rand_x, rand_y] = ball_next[2];
                                proverka_del(rand_x, rand_y);
                                counter++;
                            }
                        }

                        proverka = 0;
                        for (int i2 = 0; i2<9; i2++)
                        {
                            for(int j2 = 0; j2<9; j2++)
                            {
                                if(Map[i2, j2] == -1) proverka++;
                            }
                        }
			        
                        if(proverka == 0)
                        {
                            break;
                        }
                    } while (counter < 1);
                }
            }

			// Empty cells are counted after placement and any removals, because a removal can free
			// cells for the new preview.
			proverka = 0;
            for (Int32 i = 0; i < 9; i++)
            {
                for (Int32 j = 0; j < 9; j++)
                {
                    if (Map[i, j] == -1) proverka++;
                }
            }
									
            // Clearing the preview cells first means the distinctness test below compares only
            // against cells already chosen in this pass.
            next_balls_points[0].X = -1;  next_balls_points[0].Y = -1; 
            next_balls_points[1].X = -1;  next_balls_points[1].Y = -1; 
            next_balls_points[2].X = -1;  next_balls_points[2].Y = -1; 
			
			
			// card is the number of preview cells to choose, that is the smaller of the empty
			// count and 3. For example, 2 empty cells give card 2 and leave next_balls_points[2]
			// at (-1, -1). The do-while(false) runs its body once.
			Int32 card;
            do
            {
                card = proverka;
                if (card > 3) card = 3;

                proverka = 0;
                counter = 0;
                if (card > 0)
                {
                    do
                    {
                        rand_x = random.Next(0, 9);
                        rand_y = random.Next(0, 9);
                        if (Map[rand_x, rand_y] == -1)
                        {
                            if (!((rand_x == next_balls_points[0].X && rand_y == next_balls_points[0].Y) ||
                                  (rand_x == next_balls_points[1].X && rand_y == next_balls_points[1].Y) ||
                                  (rand_x == next_balls_points[2].X && rand_y == next_balls_points[2].Y)))
                            {
                                next_balls_points[counter].X = rand_x;
                                next_balls_points[counter].Y = rand_y;
                                counter++;
                            }
                        }
                    } while (counter < card);
                }
                else
                {
                    // No empty cell is left. whenLose stores the score in the table for the
                    // current GameType, and newGame resets the board, the preview and the undo
                    // snapshot.
                    whenLose();
                    newGame();
                }
            } while (false);

            // New colours are drawn after that, so when a game has just ended they replace the
            // colours newGame chose. hod's later synchronizeImages shows these.
            ball_next[0] = random.Next(0, diff);
			ball_next[1] = random.Next(0, diff);
			ball_next[2] = random.Next(0, diff);
        }

        /// <summary>
        /// Inserts the final score into a ten-entry high-score table in the registry. There is one
        /// table per GameType, with value names "Schet" plus the type digit plus the rank 0..9.
        /// </summary>
        private void whenLose()
        {
            // Сохранение
            if (GameType == 1)
            {
                Int32[] nSchets = new Int32[10];
                for (Int32 i = 0; i < 10; i++)
                {
                    nSchets[i] = 0;
                }

                for (Int32 i = 0; i < 10; i++)
                {
                    try
                    {
                        // The default given to GetValue is the encrypted zero in string form, so a
                        // missing value reads as 0. A value that fails to decode or convert
                        // becomes 0 and is rewritten as that zero.
                        nSchets[i] = LinesProtect.ConvToInt(LinesProtect.decrypt(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet1" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt("0".ToCharArray()))).ToString().ToCharArray()));
                    }
                    catch (Exception)
                    {
                        nSchets[i] = 0;
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet1" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt("0".ToCharArray())), RegistryValueKind.String);
                    }
                }

                // The table is kept in descending order. The score goes before the first smaller
                // entry, the entries below shift down, and the tenth is dropped; for example, [50,
                // 30, 0, …] with 40 becomes [50, 40, 30, 0, …]. A score equal to an entry goes
                // after it, and a score no larger than all ten entries is not stored.
                for (Int32 i = 0; i < 10; i++)
                {
                    if (nSchets[i] < LinesProtect.ConvToInt(LinesProtect.decrypt(schet)))
                    {
                        // Сдвиг
                        for (Int32 j = 9; j > i; j--)
                        {
                            nSchets[j] = nSchets[j - 1];
                        }
                        // Запись
                        nSchets[i] = LinesProtect.ConvToInt(LinesProtect.decrypt(schet));
                        break;
                    }
                }

                // Запись в реестр
                for (Int32 i = 0; i < 10; i++)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet1" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt(LinesProtect.ConvToArrChar(nSchets[i]))), RegistryValueKind.String);
                }
            }

            // Сохранение
            if (GameType == 2)
            {
                Int32[] nSchets = new Int32[10];
                for (Int32 i = 0; i < 10; i++)
                {
                    nSchets[i] = 0;
                }

                for (Int32 i = 0; i < 10; i++)
                {
                    try
                    {
                        nSchets[i] = LinesProtect.ConvToInt(LinesProtect.decrypt(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet2" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt("0".ToCharArray()))).ToString().ToCharArray()));
                    }
                    catch (Exception)
                    {
                        nSchets[i] = 0;
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet2" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt("0".ToCharArray())), RegistryValueKind.String);
                    }
                }

                for (Int32 i = 0; i < 10; i++)
                {
                    if (nSchets[i] < LinesProtect.ConvToInt(LinesProtect.decrypt(schet)))
                    {
                        // Сдвиг
                        for (Int32 j = 9; j > i; j--)
                        {
                            nSchets[j] = nSchets[j - 1];
                        }
                        // Запись
                        nSchets[i] = LinesProtect.ConvToInt(LinesProtect.decrypt(schet));
                        break;
                    }
                }

                // Запись в реестр
                for (Int32 i = 0; i < 10; i++)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet2" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt(LinesProtect.ConvToArrChar(nSchets[i]))), RegistryValueKind.String);
                }
            }

            // Сохранение
            if (GameType == 3)
            {
                Int32[] nSchets = new Int32[10];
                for (Int32 i = 0; i < 10; i++)
                {
                    nSchets[i] = 0;
                }

                for (Int32 i = 0; i < 10; i++)
                {
                    try
                    {
                        nSchets[i] = LinesProtect.ConvToInt(LinesProtect.decrypt(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet3" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt("0".ToCharArray()))).ToString().ToCharArray()));
                    }
                    catch (Exception)
                    {
                        nSchets[i] = 0;
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet3" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt("0".ToCharArray())), RegistryValueKind.String);
                    }
                }

                for (Int32 i = 0; i < 10; i++)
                {
                    if (nSchets[i] < LinesProtect.ConvToInt(LinesProtect.decrypt(schet)))
                    {
                        // Сдвиг
                        for (Int32 j = 9; j > i; j--)
                        {
                            nSchets[j] = nSchets[j - 1];
                        }
                        // Запись
                        nSchets[i] = LinesProtect.ConvToInt(LinesProtect.decrypt(schet));
                        break;
                    }
                }

                // Запись в реестр
                for (Int32 i = 0; i < 10; i++)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Schet3" + i.ToString(), LinesProtect.ConvToStr(LinesProtect.encrypt(LinesProtect.ConvToArrChar(nSchets[i]))), RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Renders the score as seven digit images at x = i*13; for example, 42 becomes "0000042".
        /// A score with more than seven digits shows only its first seven.
        /// </summary>
        private void drawSchet(PictureBox pb, Char[] schet)
        {
            // получаем строку из символов
            var schetx = Convert.ToString(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)));

            Int32 j = schetx.Length;
		    
			// The left side is padded with '0' until seven characters are reached.
			while(j<7)
			{		
				schetx = '0' + schetx;
                j++;
            }

            using (Graphics g = Graphics.FromImage(imgSchet))
            {
                for (Int32 i = 0; i < 7; i++)
                {
                    if (schetx[i] == '0') g.DrawImage(img_c_0, i*13, 0);
                    if (schetx[i] == '1') g.DrawImage(img_c_1, i*13, 0);
                    if (schetx[i] == '2') g.DrawImage(img_c_2, i*13, 0);
                    if (schetx[i] == '3') g.DrawImage(img_c_3, i*13, 0);
                    if (schetx[i] == '4') g.DrawImage(img_c_4, i*13, 0);
                    if (schetx[i] == '5') g.DrawImage(img_c_5, i*13, 0);
                    if (schetx[i] == '6') g.DrawImage(img_c_6, i*13, 0);
                    if (schetx[i] == '7') g.DrawImage(img_c_7, i*13, 0);
                    if (schetx[i] == '8') g.DrawImage(img_c_8, i*13, 0);
                    if (schetx[i] == '9') g.DrawImage(img_c_9, i*13, 0);
                }
            }

            // The box sits 103 pixels from the right edge, which is x = 137 on a 240-wide client,
            // the position the designer gives it.
            pb.Left = ClientSize.Width - 103;
            pb.Width = 91;
            pb.Height = 23;
            pb.Image = imgSchet;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.boxSchet = new System.Windows.Forms.PictureBox();
            this.boxNext0 = new System.Windows.Forms.PictureBox();
            this.boxNext1 = new System.Windows.Forms.PictureBox();
            this.boxNext2 = new System.Windows.Forms.PictureBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timer_anim = new System.Windows.Forms.Timer();
            this.boxNew = new System.Windows.Forms.PictureBox();
            this.boxSave = new System.Windows.Forms.PictureBox();
            this.boxLoad = new System.Windows.Forms.PictureBox();
            this.boxMenu = new System.Windows.Forms.PictureBox();
            this.boxExit = new System.Windows.Forms.PictureBox();
            this.panel_Pole = new Lines.MyPanel();
            this.boxStepBack = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // boxSchet
            // 
            this.boxSchet.Location = new System.Drawing.Point(137, 3);
            this.boxSchet.Name = "boxSchet";
            this.boxSchet.Size = new System.Drawing.Size(91, 23);
            // 
            // boxNext0
            // 
            this.boxNext0.Location = new System.Drawing.Point(12, 3);
            this.boxNext0.Name = "boxNext0";
            this.boxNext0.Size = new System.Drawing.Size(24, 24);
            // 
            // boxNext1
            // 
            this.boxNext1.Location = new System.Drawing.Point(42, 3);
            this.boxNext1.Name = "boxNext1";
            this.boxNext1.Size = new System.Drawing.Size(24, 24);
            // 
            // boxNext2
            // 
            this.boxNext2.Location = new System.Drawing.Point(72, 3);
            this.boxNext2.Name = "boxNext2";
            this.boxNext2.Size = new System.Drawing.Size(24, 24);
            // 
            // timer_anim
            // 
            this.timer_anim.Enabled = true;
            this.timer_anim.Interval = 50;
            this.timer_anim.Tick += new System.EventHandler(this.timer_anim_Tick);
            // 
            // boxNew
            // 
            this.boxNew.Image = ((System.Drawing.Image)(resources.GetObject("boxNew.Image")));
            this.boxNew.Location = new System.Drawing.Point(105, 287);
            this.boxNew.Name = "boxNew";
            this.boxNew.Size = new System.Drawing.Size(30, 30);
            this.boxNew.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.boxNew.Click += new System.EventHandler(this.boxNew_Click);
            // 
            // boxSave
            // 
            this.boxSave.Image = ((System.Drawing.Image)(resources.GetObject("boxSave.Image")));
            this.boxSave.Location = new System.Drawing.Point(12, 287);
            this.boxSave.Name = "boxSave";
            this.boxSave.Size = new System.Drawing.Size(30, 30);
            this.boxSave.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.boxSave.Click += new System.EventHandler(this.boxSave_Click);
            // 
            // boxLoad
            // 
            this.boxLoad.Image = ((System.Drawing.Image)(resources.GetObject("boxLoad.Image")));
            this.boxLoad.Location = new System.Drawing.Point(48, 287);
            this.boxLoad.Name = "boxLoad";
            this.boxLoad.Size = new System.Drawing.Size(30, 30);
            this.boxLoad.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.boxLoad.Click += new System.EventHandler(this.boxLoad_Click);
            // 
            // boxMenu
            // 
            this.boxMenu.Image = ((System.Drawing.Image)(resources.GetObject("boxMenu.Image")));
            this.boxMenu.Location = new System.Drawing.Point(162, 287);
            this.boxMenu.Name = "boxMenu";
            this.boxMenu.Size = new System.Drawing.Size(30, 30);
            this.boxMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.boxMenu.Click += new System.EventHandler(this.boxMenu_Click);
            // 
            // boxExit
            // 
            this.boxExit.Image = ((System.Drawing.Image)(resources.GetObject("boxExit.Image")));
            this.boxExit.Location = new System.Drawing.Point(198, 287);
            this.boxExit.Name = "boxExit";
            this.boxExit.Size = new System.Drawing.Size(30, 30);
            this.boxExit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.boxExit.Click += new System.EventHandler(this.boxExit_Click);
            // 
            // panel_Pole
            // 
            this.panel_Pole.Location = new System.Drawing.Point(12, 50);
            this.panel_Pole.Name = "panel_Pole";
            this.panel_Pole.Size = new System.Drawing.Size(216, 216);
            this.panel_Pole.GotFocus += new System.EventHandler(this.panel_Pole_GotFocus);
            this.panel_Pole.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_Pole_MouseDown);
            this.panel_Pole.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Pole_Paint);
            // 
            // boxStepBack
            // 
            this.boxStepBack.Image = ((System.Drawing.Image)(resources.GetObject("boxStepBack.Image")));
            this.boxStepBack.Location = new System.Drawing.Point(102, 3);
            this.boxStepBack.Name = "boxStepBack";
            this.boxStepBack.Size = new System.Drawing.Size(29, 24);
            this.boxStepBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.boxStepBack.Click += new System.EventHandler(this.boxStepBack_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.boxStepBack);
            this.Controls.Add(this.boxExit);
            this.Controls.Add(this.boxMenu);
            this.Controls.Add(this.boxLoad);
            this.Controls.Add(this.boxSave);
            this.Controls.Add(this.boxNew);
            this.Controls.Add(this.boxNext2);
            this.Controls.Add(this.boxNext1);
            this.Controls.Add(this.boxNext0);
            this.Controls.Add(this.boxSchet);
            this.Controls.Add(this.panel_Pole);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "MainForm";
            this.Text = "Lines 2.3";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.ResumeLayout(false);

        }
		#endregion
	
		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void panel_Pole_GotFocus(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Performs one player move from (x_sel, y_sel) to the empty cell (x_now, y_now). The order
		/// matters: proverka_del tests the ball at x_now only after peredvigenie has put it there,
		/// and posleHoda runs only if neither step cleared zapusk_posle_hoda.
		/// </summary>
		private void hod(Int32 x_sel, Int32 y_sel, Int32 x_now, Int32 y_now)
        {
            // The snapshot must be taken before peredvigenie changes Map; boxStepBack_Click
            // restores exactly this state.
            for (Int32 i = 0; i < 9; i++)
            {
                for (Int32 j = 0; j < 9; j++)
                {
                    Map_pred[i, j] = Map[i, j];
                }
            }

            // The preview points, colours and score are saved together with the board, so undo
            // restores all four at once.
            pred_balls_points[0] = next_balls_points[0];
		    pred_balls_points[1] = next_balls_points[1];
		    pred_balls_points[2] = next_balls_points[2];

            ball_saved[0] = ball_next[0];
            ball_saved[1] = ball_next[1];
            ball_saved[2] = ball_next[2];

            schet_saved = schet;

            // Stays false unless peredvigenie finds a path, so a blocked move neither removes
            // anything nor adds balls.
            zapusk_posle_hoda = false;

            // The selection is cleared before the ball moves. panel_Pole_Paint reads Map at
            // selected_Ball, which becomes -1 once the ball leaves, and -1 is not a row of
            // animations.
            selected_Ball.X = 100;
            selected_Ball.Y = 100;
            

			peredvigenie(x_sel, y_sel, x_now, y_now);
			proverka_del(x_now, y_now);
            if (zapusk_posle_hoda) posleHoda();

            synchronizeImages();

		    // Undo is enabled even when no path was found; the snapshot then equals the current
		    // state.
		    boxStepBack.Enabled = true;
        }

        /// <summary>
        /// Finds a shortest four-way path by a wave spread from the target, then slides the ball
        /// along it with redraws and pauses.
        /// </summary>
        private void peredvigenie(Int32 x_sel, Int32 y_sel, Int32 x_now, Int32 y_now)
        {
            Int32 raschet = 0;
            Int32 chislo = 0;
		
		    points.Clear();

			// Road starts as a copy of Map and is then turned into 0 for empty cells and -1 for
			// every ball, including the one being moved.
			for(Int32 i = 0; i < 9; i++)
			{
				for(Int32 j = 0; j < 9; j++)
				{
					Road[i, j] = Map[i, j];
				}
			}
			// замкнутые ячейки будут иметь значение -1, все остальные 0

			for(Int32 i = 0; i < 9; i++)
			{
				for(Int32 j = 0; j < 9; j++)
				{
					if(Road[i, j] == -1) Road[i, j] = 0;
                    else Road[i, j] = -1;
				}
			}

			// The target is labelled 1, and the wave spreads from it.
			Road[x_now, y_now] = 1; // одна из координат пути должна быть помечена 1

		    //посчитали количество ячеек
			for(Int32 i = 0; i < 9; i++)
			{
				for(Int32 j = 0; j < 9; j++)
				{
					if(Road[i, j] == 0) raschet++;
				}
			}

			raschet = raschet + 1;

            // The selected cell is opened only after the count. The wave may pass through it, and
            // its own label is recomputed below.
            Road[x_sel, y_sel] = 0; // ячейка шара, который мы выделили для хода

			// обозначение пройденого пути
			for(Int32 i = 1; i < raschet; i++)
			{
		    	chislo++;
		    	for(Int32 j = 0; j < 9; j++)
		    	{
		    		for(Int32 k = 0; k < 9; k++)
		    		{
		    			if(Road[j, k] == chislo)
		    			{
		    				if(j < 8)
		    				{
		    					if(Road[j+1, k] == 0) Road[j+1, k] = chislo + 1;
		    				}
                            if (j > 0)
                            {
		    				    if(Road[j-1, k] == 0) Road[j-1, k] = chislo + 1;
		    				}
                            if (k < 8)
                            {
		    				    if(Road[j, k+1] == 0) Road[j, k+1] = chislo + 1;
                            }
                            if (k > 0)
                            {
		    				    if(Road[j, k-1] == 0) Road[j, k-1] = chislo + 1;
		    				}
		    			}
		    		}
		    	}
		    }

		    Int32 x = x_sel;
		    Int32 y = y_sel;
			// chislo becomes one more than the smallest label among the selected cell's non-ball
			// neighbours. It stays 100 when all neighbours are balls or edges, and an empty
			// neighbour still at 0 forces it to 1. Both 1 and 100 mean that no move happens.
			chislo = 100;
			if(x_sel > 0)
			{
				if(Road[x_sel-1, y_sel] < chislo && Road[x_sel-1, y_sel] != -1)
				{
					chislo = Road[x_sel-1, y_sel] + 1;
                }
			}

            if (x_sel < 8)
            {
			    if(Road[x_sel+1, y_sel] < chislo && Road[x_sel+1, y_sel] != -1)
			    {
				    chislo = Road[x_sel+1, y_sel] + 1;
			    }
            }

            if (y_sel > 0)
            {
			    if(Road[x_sel, y_sel-1] < chislo && Road[x_sel, y_sel-1] != -1)
			    {
				    chislo = Road[x_sel, y_sel-1] + 1;
			    }
            }

            if (y_sel < 8)
            {
			    if(Road[x_sel, y_sel+1] < chislo && Road[x_sel, y_sel+1] != -1)
			    {
				    chislo = Road[x_sel, y_sel+1] + 1;
			    }
            }

            Road[x_sel, y_sel] = chislo;

		    // The path list starts with the selected cell itself.
		    points.Add(new Point( x_sel, y_sel));

		    // Each round steps to a neighbour labelled one less, checking below, above, right and
		    // left in that order, until label 1, the target, is added. For example, labels 3, 2, 1
		    // give the points selected cell, middle cell, target.
		    while ((chislo >= 2) && (chislo != 100))
		    {
		        if (Road[x, y] == chislo)
		        {
		            chislo--;
		            if (y < 8)
		            {
		                if (Road[x, y + 1] == chislo)
		                {
		                    y++;
		                }
		            }
		            if (y > 0)
		            {
		                if (Road[x, y - 1] == chislo)
		                {
		                    y = y - 1;
		                }
		            }
                    if (x < 8)
                    {
                        if (Road[x + 1, y] == chislo)
                        {
                            x++;
                        }
                    }
                    if (x > 0)
                    {
                        if (Road[x - 1, y] == chislo)
                        {
                            x--;
                        }
                    }

		            points.Add(new Point(x, y));
		        }
            }

		    // A path holding only the start means the target was unreachable, and the board is
		    // left unchanged.
		    if (points.Count > 1)
		    {
                zapusk_posle_hoda = true;

                for (Int32 i = 1; i < points.Count; i++)
                {
                    Point pnt1 = (Point) points[i];
                    Point pnt2 = (Point) points[i - 1];

                    // Each step copies the colour one cell forward and empties the cell behind it,
                    // so the ball appears to slide.
                    Map[pnt1.X, pnt1.Y] = Map[pnt2.X, pnt2.Y];

                    Map[pnt2.X, pnt2.Y] = -1;

                    // Speed 0 or 5 redraws every third step, 15 every second step, and anything
                    // above 15 every step; other values do not redraw during the slide. The pause
                    // of speed milliseconds runs after every step either way.
                    if (speed == 0)
                    {
                        if (i%3 == 0) panel_Pole.Refresh();
                    }
                    if (speed == 5)
                    {
                        if (i%3 == 0) panel_Pole.Refresh();
                    }
                    if (speed == 15)
                    {
                        if (i%2 == 0) panel_Pole.Refresh();
                    }
                    if (speed > 15)
                    {
                        panel_Pole.Refresh();
                    }
                    // Пауза
                    Thread.Sleep(speed);
                }
		    }
        }

        /// <summary>
        /// Runs the removal check for GameType on the ball at (x_n, y_n), but only while
        /// zapusk_posle_hoda is true.
        /// </summary>
        private void proverka_del(Int32 x_n, Int32 y_n)
        {
            if (zapusk_posle_hoda)
            {
                if (GameType == 1)
                {
                    proverka_del_lines(x_n, y_n);
                }

                if (GameType == 2)
                {
                    proverka_del_kvadrat(x_n, y_n);
                }

                if (GameType == 3)
                {
					// Block mode flood-fills a copy, so marking cells does not touch Map until the
					// group proves large enough.
					count = 0;
					Ball_Click.X = x_n;
                    Ball_Click.Y = y_n;
                    ball_tek = Map[x_n, y_n];

                    for (Int32 i = 0; i < 9; i++)
                    {
                        for (Int32 j = 0; j < 9; j++)
                        {
                            TempMap[i, j] = Map[i, j];
                        }
                    }
                    proverka_del_block(x_n, y_n);
					// A connected group of at least 7 scores 7*(count-6); for example, 7 balls
					// give 7 and 9 balls give 21.
					if(count >= 7) schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 7*(count - 7 + 1)));
				}
            }
        }

	/// <summary>
	/// Checks the four lines through (x_n, y_n): the column, the row and both diagonals. Any run of
	/// five or more balls of its colour is removed and scored.
	/// </summary>
	private void proverka_del_lines(Int32 x_n, Int32 y_n)
	{
        Int32 x = 0;
        Int32 y = 0;
        Boolean del = false;

        // проверяем столбцы

        count = 0;
        x = x_n;
        y = y_n;
        ball_tek = Map[x_n, y_n]; // тип шара, вокруг которого будет происходить проверка

        // First it walks to the far end of the run in the +y direction, then walks back to the
        // near end counting steps. count ends as the run length minus one, so 5 balls give count
        // 4.
        while (!(y >= 8 || Map[x_n, y + 1] != ball_tek) && Map[x_n, y] == ball_tek) // контрольный(выделенный) шар находится в первой позиции среди одинаковых по типу,
        {                                                                            // поэтому счет начинаем со второго шара, если первая проверка выполнилась
            y++;
        }

        while (Map[x_n, y] == ball_tek)
        {
            if (!(y <= 0 || Map[x_n, y - 1] != ball_tek))
            {
                y = y - 1;
                count++;
            }
            else break;
        }

        if (count >= 4)
        {
            del = true;
			// A run scores (count+1)*(count-3): 5 balls give 5, 6 balls give 12 and 7 balls give
			// 21.
			schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + (count+1)*(count - 4 + 1)));

            // y now sits at the near end. Cells are cleared one at a time toward the far end, with
            // a redraw and a pause each, stopping at the first cell of another colour or at the
            // board edge.
            while (Map[x_n, y] == ball_tek)
            {
                Map[x_n, y] = -1;

                panel_Pole.Refresh();
                Thread.Sleep(speed);

                zapusk_posle_hoda = false;

                if (!(y >= 8))
                {
                    y++;
                }
                else
                {
                    break;
                }
            }
        }

        // проверяем строки
        count = 0;
        x = x_n;
        y = y_n;
        // The centre ball may have been cleared by the previous direction, so it is put back
        // before each check. Crossing lines are then all counted, and the centre is cleared once
        // at the end.
        Map[x_n, y_n] = ball_tek;

        // Same two walks along the row, +x first.
        while (!(x >= 8 || Map[x + 1, y_n] != ball_tek) && Map[x, y_n] == ball_tek) // контрольный(выделенный) шар находится в первой позиции среди одинаковых по типу,
        {                                                                            // поэтому счет начинаем со второго шара, если первая проверка выполнилась
            x++;
        }

        while (Map[x, y_n] == ball_tek)
        {
            if (!(x <= 0 || Map[x - 1, y_n] != ball_tek))
            {
                x = x - 1;
                count++;
            }
            else break;
        }

        if (count >= 4)
        {
            del = true;
			schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + (count+1)*(count - 4 + 1)));

            while (Map[x, y_n] == ball_tek)
            {
                Map[x, y_n] = -1;

                panel_Pole.Refresh();
                Thread.Sleep(speed);

                zapusk_posle_hoda = false;

                if (!(x >= 8))
                {
                    x++;
                }
                else
                {
                    break;
                }
            }
        }

        // проверяем диаганаль 1
        count = 0;
        x = x_n;
        y = y_n;
        Map[x_n, y_n] = ball_tek;

        // Diagonal where x and y grow together.
        while (!(x >= 8 || y >= 8 || Map[x + 1, y + 1] != ball_tek) && Map[x, y] == ball_tek) // контрольный(выделенный) шар находится в первой позиции среди одинаковых по типу,
        {                                                                                      // поэтому счет начинаем со второго шара, если первая проверка выполнилась
            x++;
            y++;
        }

        while (Map[x, y] == ball_tek)
        {
            if (!(x <= 0 || y <= 0 || Map[x - 1, y - 1] != ball_tek))
            {
                x = x - 1;
                y = y - 1;
                count++;
            }
            else break;
        }

        if (count >= 4)
        {
            del = true;
			schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + (count+1)*(count - 4 + 1)));

            while (Map[x, y] == ball_tek)
            {
                Map[x, y] = -1;

                panel_Pole.Refresh();
                Thread.Sleep(speed);

                zapusk_posle_hoda = false;

                if (!(x >= 8 || y >= 8))
                {
                    x++;
                    y++;
                }
                else
                {
                    break;
                }
            }
        }

        // проверяем диаганаль 2
        count = 0;
        x = x_n;
        y = y_n;
        Map[x_n, y_n] = ball_tek;

        // Diagonal where x grows as y shrinks.
        while (!(x >= 8 || y <= 0 || Map[x + 1, y - 1] != ball_tek) && Map[x, y] == ball_tek) // контрольный(выделенный) шар находится в первой позиции среди одинаковых по типу,
        {                                                                                      // поэтому счет начинаем со второго шара, если первая проверка выполнилась
            x++;
            y--;
        }

        while (Map[x, y] == ball_tek)
        {
            if (!(x <= 0 || y >= 8 || Map[x - 1, y + 1] != ball_tek))
            {
                x = x - 1;
                y = y + 1;
                count++;
            }
            else break;
        }

        if (count >= 4)
        {
            del = true;
			schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + (count+1)*(count - 4 + 1)));

            while (Map[x, y] == ball_tek)
            {
                Map[x, y] = -1;

                panel_Pole.Refresh();
                Thread.Sleep(speed);

                zapusk_posle_hoda = false;

                if (!(x >= 8 || y <= 0))
                {
                    x++;
                    y--;
                }
                else
                {
                    break;
                }
            }
        }

        // Each direction restored the centre before its check, so it is emptied here whenever any
        // run was removed.
        if (del) Map[x_n, y_n] = -1;
	}

        /// <summary>
        /// Removes one rectangle of the ball's colour that contains (x_n, y_n). The four 3×2 or 2×3
        /// shapes with the ball in the middle of a long side are tried first and score 17; then the
        /// four 2×2 squares with the ball at a corner, which score 5. Every test includes Map[x_n,
        /// y_n], which the first removal empties, so at most one shape is removed per call.
        /// </summary>
        private void proverka_del_kvadrat(Int32 x_n, Int32 y_n)
        {
            Int32 ball_now = Map[x_n, y_n];

            // The four 6-cell tests all require x_n and y_n to be in 1..7, even those that reach
            // only one side of the cell.
            if (x_n - 1 >= 0 && y_n - 1 >= 0 && x_n + 1 <= 8 && y_n + 1 <= 8)
            {
                // Row y_n and the row below it, columns x_n-1 to x_n+1.
                if (Map[x_n - 1, y_n] == ball_now && Map[x_n, y_n] == ball_now && Map[x_n + 1, y_n] == ball_now && Map[x_n - 1, y_n + 1] == ball_now && Map[x_n, y_n + 1] == ball_now && Map[x_n + 1, y_n + 1] == ball_now)
                {
                    Map[x_n - 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n - 1, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    zapusk_posle_hoda = false;
					schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 17));
				}
            }

            if (x_n - 1 >= 0 && y_n - 1 >= 0 && x_n + 1 <= 8 && y_n + 1 <= 8)
            {
                // Row y_n and the row above it, columns x_n-1 to x_n+1.
                if (Map[x_n - 1, y_n] == ball_now && Map[x_n, y_n] == ball_now && Map[x_n + 1, y_n] == ball_now && Map[x_n - 1, y_n - 1] == ball_now && Map[x_n, y_n - 1] == ball_now && Map[x_n + 1, y_n - 1] == ball_now)
                {
                    Map[x_n - 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n - 1, y_n - 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n - 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n - 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    zapusk_posle_hoda = false;
					schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 17));
				}
            }

            if (x_n - 1 >= 0 && y_n - 1 >= 0 && x_n + 1 <= 8 && y_n + 1 <= 8)
            {
                // Column x_n and the column to its left, rows y_n-1 to y_n+1.
                if (Map[x_n - 1, y_n-1] == ball_now && Map[x_n - 1, y_n] == ball_now && Map[x_n - 1, y_n + 1] == ball_now && Map[x_n, y_n-1] == ball_now && Map[x_n, y_n] == ball_now && Map[x_n, y_n + 1] == ball_now)
                {
                    Map[x_n - 1, y_n-1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n - 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n - 1, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n-1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    zapusk_posle_hoda = false;
					schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 17));
				}
            }

            if (x_n - 1 >= 0 && y_n - 1 >= 0 && x_n + 1 <= 8 && y_n + 1 <= 8)
            {
                // Column x_n and the column to its right, rows y_n-1 to y_n+1.
                if (Map[x_n + 1, y_n-1] == ball_now && Map[x_n + 1, y_n] == ball_now && Map[x_n + 1, y_n + 1] == ball_now && Map[x_n, y_n-1] == ball_now && Map[x_n, y_n] == ball_now && Map[x_n, y_n + 1] == ball_now)
                {
                    Map[x_n + 1, y_n-1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n-1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    zapusk_posle_hoda = false;
					schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 17));
				}
            }

            // Square extending right and down from the cell.
            if (x_n + 1 <= 8 && y_n + 1 <= 8)
            {
                if (Map[x_n, y_n] == ball_now && Map[x_n + 1, y_n] == ball_now && Map[x_n, y_n + 1] == ball_now && Map[x_n + 1, y_n + 1] == ball_now)
                {
                    Map[x_n, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    // The last cell is emptied without its own redraw; the next Refresh shows it.
                    Map[x_n + 1, y_n + 1] = -1;
					schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 5));

                    zapusk_posle_hoda = false;
                }
            }

            // Square extending left and down from the cell.
            if (x_n - 1 >= 0 && y_n + 1 <= 8)
            {
                if (Map[x_n, y_n] == ball_now && Map[x_n - 1, y_n] == ball_now && Map[x_n, y_n + 1] == ball_now && Map[x_n - 1, y_n + 1] == ball_now)
                {
                    Map[x_n, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n - 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n + 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n - 1, y_n + 1] = -1;
					schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 5));

                    zapusk_posle_hoda = false;
                }
            }

            // Square extending right and up from the cell.
            if (x_n + 1 <= 8 && y_n - 1 >= 0)
            {
                if (Map[x_n, y_n] == ball_now && Map[x_n + 1, y_n] == ball_now && Map[x_n, y_n - 1] == ball_now && Map[x_n + 1, y_n - 1] == ball_now)
                {
                    Map[x_n, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n - 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n + 1, y_n - 1] = -1;
					schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 5));

                    zapusk_posle_hoda = false;
                }
            }

            // Square extending left and up from the cell.
            if (x_n - 1 >= 0 && y_n - 1 >= 0)
            {
                if (Map[x_n, y_n] == ball_now && Map[x_n - 1, y_n] == ball_now && Map[x_n, y_n - 1] == ball_now && Map[x_n - 1, y_n - 1] == ball_now)
                {
                    Map[x_n, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n - 1, y_n] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n, y_n - 1] = -1;
                    panel_Pole.Refresh();
                    System.Threading.Thread.Sleep(speed);

                    Map[x_n - 1, y_n - 1 ] = -1;
					schet = LinesProtect.encrypt(LinesProtect.ConvToArrChar(LinesProtect.ConvToInt(LinesProtect.decrypt(schet)) + 5));

                    zapusk_posle_hoda = false;
                }
            }
        }

        /// <summary>
        /// Recursive four-way flood fill over TempMap. Each cell of colour ball_tek is counted and
        /// then set to -1, so no cell is counted twice; the recursion can go as deep as the group
        /// size, at most 81.
        /// </summary>
        private void proverka_del_block(Int32 x_n, Int32 y_n)
        {
            if (TempMap[x_n, y_n] == ball_tek)
            {
                count++;
                TempMap[x_n, y_n] = -1;

				if(x_n + 1 <=8) proverka_del_block(x_n + 1, y_n);
                if (x_n - 1 >= 0) proverka_del_block(x_n - 1, y_n);
                if (y_n + 1 <= 8) proverka_del_block(x_n, y_n + 1);
                if (y_n - 1 >= 0) proverka_del_block(x_n, y_n - 1);
            }

			// Once count reaches 7, every returning frame copies TempMap, with the group's cells
			// at -1, into Map. The last copy, made by the outermost call after the fill ends,
			// removes the whole group.
			if(count >= 7)
			{	
				zapusk_posle_hoda = false;

				for(Int32 i = 0; i < 9; i++)
				{
					for(Int32 j = 0; j < 9; j++)
					{
						Map[i, j] = TempMap[i, j];
					}
				}
			}
        }

        /// <summary>
        /// Keyboard play: the arrows move a cursor, Enter acts like a click on the cursor cell, and
        /// NumPad1 to NumPad5 save, load, start a new game, open the menu and exit.
        /// </summary>
        private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up) // вверх
            {
				// A hidden cursor first appears at the centre (4, 4) and then moves, so the first
				// Up shows it at (4, 3); the moves stop at the board edges 0 and 8.
				if(Cursor_pos.X == 100) Cursor_pos.X = 4;
				if(Cursor_pos.Y == 100) Cursor_pos.Y = 4;
                if (Cursor_pos.Y > 0)
                {
                    Cursor_pos.Y -= 1;
                }

                panel_Pole.Refresh();
            }
            
            if (e.KeyCode == Keys.Down) // вниз
            {
				if(Cursor_pos.X == 100) Cursor_pos.X = 4;
				if(Cursor_pos.Y == 100) Cursor_pos.Y = 4;
                if (Cursor_pos.Y < 8)
                {
                    Cursor_pos.Y += 1;
                }

                panel_Pole.Refresh();
            }

            if(e.KeyCode == Keys.Left)
            {
				if(Cursor_pos.X == 100) Cursor_pos.X = 4;
				if(Cursor_pos.Y == 100) Cursor_pos.Y = 4;
                if(Cursor_pos.X > 0)
                {
                    Cursor_pos.X -= 1;
                }

                panel_Pole.Refresh();
            }

            if(e.KeyCode == Keys.Right) // вправо
            {
				if(Cursor_pos.X == 100) Cursor_pos.X = 4;
				if(Cursor_pos.Y == 100) Cursor_pos.Y = 4;
                if (Cursor_pos.X < 8)
                {
                    Cursor_pos.X += 1;
                }

                panel_Pole.Refresh();
            }

            if(e.KeyCode == Keys.Return) // выделяем (Enter)
            {
                // Enter with the cursor hidden only redraws the board.
                if (!(Cursor_pos.X == 100 || Cursor_pos.Y == 100))
                {
                    if (Map[Cursor_pos.X, Cursor_pos.Y] != -1)
                    {
                        if (!(selected_Ball.X == Cursor_pos.X && selected_Ball.Y == Cursor_pos.Y))
                        {
                            selected_Ball.X = Cursor_pos.X;
                            selected_Ball.Y = Cursor_pos.Y;
                        }
                        else
                        {
                            selected_Ball.X = 100;
                            selected_Ball.Y = 100;
                        }
                    }
                    else
                    {
                        // Если шар выделен и мы кликнули на ячейку
                        if ((Map[Cursor_pos.X, Cursor_pos.Y] == -1 && selected_Ball.X != 100) && selected_Ball.Y != 100)
                        {
                            hod(selected_Ball.X, selected_Ball.Y, Cursor_pos.X, Cursor_pos.Y);

                            selected_Ball.X = 100;
                            selected_Ball.Y = 100;
                        }
                    }
                }

                panel_Pole.Refresh();
            }

            // Сохранить
            if(e.KeyCode == Keys.NumPad1)
            {
                savegame();
            }

            // загрузить
            if(e.KeyCode == Keys.NumPad2)
            {
                loadgame();
            }

            // новая игра
            if(e.KeyCode == Keys.NumPad3)
            {
                // Unlike the new-game button, this key starts a new game without asking.
                newGame();
            }

            // Меню
            if(e.KeyCode == Keys.NumPad4)
            {
                // Reads the settings back exactly as boxMenu_Click does; a changed difficulty or
                // game type starts a new game.
                showmenu();
                // Получаем сохраненные настройки
                try
                {
                    speed = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Speed", 25));
                }
                catch (Exception)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Speed", 25);
                }
                try
                {
                    Int32 difftemp = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "difficult", diff));

                    if (diff != difftemp)
                    {
                        diff = difftemp;

                        newGame();
                    }
                }
                catch (Exception)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "difficult", diff);
                }
                try
                {
                    if (PPC) Sound.Enabled = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "sound", Sound.Enabled));
                }
                catch (Exception)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "sound", Sound.Enabled);
                }
                try
                {
                    anim_show = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "anim", true));
                }
                catch (Exception)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "anim", anim_show);
                }
                try
                {
                    nextbals_show = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Help", true));
                }
                catch (Exception)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Help", nextbals_show);
                }
                try
                {
                    GameLanguage = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Lang", GameLanguage));
                }
                catch (Exception)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Lang", GameLanguage);
                }
                try
                {
                    Int32 gametemp = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", 1));

                    if (GameType != gametemp)
                    {
                        GameType = gametemp;
                        newGame();
                    }
                }
                catch (Exception)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", GameType);
                }

                if (!(GameType >= 1 && GameType <= 3))
                {
                    GameType = 1;
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", GameType);
                }
            }

            // Выход
            if (e.KeyCode == Keys.NumPad5)
            {
                // Closing needs a Yes in the confirmation box.
                if (MessageBox.Show("Вы уверены?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Runs every 50 ms, as the designer sets it, but steps anim_pos and redraws only while a
        /// ball is selected. The frames run 0, 1, 2, 3, 4, 4, 3, 2, 1, 0, 0, 1, …, with each end
        /// frame held for two ticks.
        /// </summary>
        private void timer_anim_Tick(object sender, System.EventArgs e)
        {
            if (!((selected_Ball.X == 100) || (selected_Ball.Y == 100)))
            {
                // Анимация
                if (!anim_napravl)
                {
                    anim_pos++;
                    if (anim_pos > 4)
                    {
                        anim_napravl = true;
                        anim_pos = 4;
                    }
                }
                else
                {
                    anim_pos--;
                    if (anim_pos < 0)
                    {
                        anim_napravl = false;
                        anim_pos = 0;
                    }
                }

                panel_Pole.Refresh();
            }
        }

        /// <summary>
        /// A new game from the button needs a Yes in the confirmation box.
        /// </summary>
        private void boxNew_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы уверены?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                newGame();
            }
        }

        /// <summary>
        /// Writes a fixed layout: 81 Int32 cells in the order Map[0,0], Map[0,1], …, then the score
        /// characters as BinaryWriter writes a char array with no length prefix, then GameType and
        /// diff.
        /// </summary>
        private void savegame()
        {
            // Место для файлов
            saveFileDialog1.Filter = "Saves|*.lns";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                BinaryWriter f = null;
                try
                {
                // FileMode.Create replaces any existing file with that name.
                f = new BinaryWriter(new FileStream(saveFileDialog1.FileName, FileMode.Create));

                for (Int32 i = 0; i < 9; i++)
                {
                    for (Int32 j = 0; j < 9; j++)
                    {
                        f.Write(Map[i, j]);
                    }
                }
                f.Write(schet);
                f.Write(GameType);
                f.Write(diff);

                f.Close();
                }
                catch (Exception)
                {
                    if (f != null) f.Close();
                    MessageBox.Show("Ошибочка :)");
                }
            }
        }

        private void boxSave_Click(object sender, EventArgs e)
        {
            savegame();
        }

        /// <summary>
        /// Reads the layout savegame writes. ReadChars(16) takes exactly 16 characters for the
        /// score, since the file stores no length. The preview cells and colours are not in the
        /// file, so those of the current game stay. A failed read starts a new game instead.
        /// </summary>
        private void loadgame()
        {
            // Место для файлов
            selected_Ball.X = 100;
            selected_Ball.Y = 100;

            openFileDialog1.Filter = "Saves|*.lns";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                BinaryReader f = null;
                try
                {
                    f = new BinaryReader(new FileStream(openFileDialog1.FileName, FileMode.Open));

                    for (Int32 i = 0; i < 9; i++)
                    {
                        for (Int32 j = 0; j < 9; j++)
                        {
                            Map[i, j] = f.ReadInt32();
                        }
                    }

                    schet = f.ReadChars(16);
                    GameType = f.ReadInt32();
                    diff = f.ReadInt32();
                    f.Close();
                    // The loaded type and colours are stored as settings, so the read-back after
                    // the next menu does not take them for a change and start a new game.
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", GameType);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "difficult", diff);
                    // The undo snapshot belongs to the game before the load.
                    boxStepBack.Enabled = false;
                }
                catch (Exception)
                {
                    if (f != null) f.Close();
                    newGame();
                    MessageBox.Show("Ошибочка :)");
                }
            }
            // The board and the score boxes are redrawn even when the dialog was cancelled.
            panel_Pole.Refresh();
            synchronizeImages();
        }

        private void boxLoad_Click(object sender, EventArgs e)
        {
            loadgame();
        }

        private void boxExit_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы уверены?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                Close();
            }
        }

		/// <summary>
		/// Restores the single snapshot hod took before the last move. The button is disabled
		/// afterwards, so only one step can be undone.
		/// </summary>
		private void boxStepBack_Click(object sender, EventArgs e)
		{
					schet = schet_saved;
			
					// Загружаем поле
					for(Int32 i = 0; i < 9; i++)
					{
						for(Int32 j = 0; j < 9; j++)
						{
							Map[i, j] = Map_pred[i, j];
						}
					}

					ball_next[0] = ball_saved[0];
					ball_next[1] = ball_saved[1];
					ball_next[2] = ball_saved[2];

					// synchronizeImages needs only the colours and the score, so the preview
					// points can be restored after it.
					synchronizeImages();
			
					// Пересохраняем
                    next_balls_points[0] = pred_balls_points[0];
                    next_balls_points[1] = pred_balls_points[1];
                    next_balls_points[2] = pred_balls_points[2];

			        boxStepBack.Enabled = false;

					panel_Pole.Refresh();
		}

		/// <summary>
		/// Shows the menu, then reads every setting again. A changed difficulty or game type starts
		/// a new game, and the other settings take effect at once.
		/// </summary>
		private void boxMenu_Click(object sender, EventArgs e)
		{
            showmenu();
            // Получаем сохраненные настройки
            try
            {
                speed = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Speed", 25));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Speed", 25);
            }
            try
            {
                Int32 difftemp = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "difficult", diff));

                // A new game when diff changes leaves the board holding only colours drawn with
                // the new diff.
                if (diff != difftemp)
                {
                    diff = difftemp;

                    newGame();
                }
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "difficult", diff);
            }
            try
            {
                if (PPC) Sound.Enabled = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "sound", Sound.Enabled));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "sound", Sound.Enabled);
            }
            try
            {
                anim_show = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "anim", true));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "anim", anim_show);
            }
            try
            {
                nextbals_show = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Help", true));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Help", nextbals_show);
            }
            try
            {
                GameLanguage = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Lang", GameLanguage));
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "Lang", GameLanguage);
            }
            try
            {
                Int32 gametemp = Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", 1));

                if (GameType != gametemp)
                {
                    GameType = gametemp;
                    newGame();
                }
            }
            catch (Exception)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", GameType);
            }

            // A type outside 1..3 is replaced by 1 and stored, as in MainForm_Load.
            if (!(GameType >= 1 && GameType <= 3))
            {
                GameType = 1;
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\fenrelor\fenrelor Lines\", "GameType", GameType);
            }
		}
	}
}
