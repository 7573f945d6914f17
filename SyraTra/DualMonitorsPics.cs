/*
 * Keeps two ordered lists of wallpaper images, one for the primary monitor and one for a second
 * monitor. Added images are copied into numbered files under a per-user data folder, and the
 * desktop wallpaper is rotated on a timer. The constructor creates the folders and calls
 * LoadImages, which reads the settings and rebuilds both path lists and both PicViewers from the
 * folder contents. The checkboxes and the minute selector write their values back into the
 * settings, which SaveImages persists. The two lists are paired by position: changeTimer_Tick, the
 * previews and Delete Background all use one index for both, and label2 turns crimson while their
 * counts differ.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BackgroundEditor;
using UseFulGUI;
using WallPaper;

#endregion

namespace SyraTra
{
    public class DualMonitorsPics : TwistInterface
    {
        #region Designer

        /// <summary>
        /// Owns the timers and context menus created with it, so Dispose releases them together.
        /// </summary>
        private IContainer components;
        private PicViewer firstMonImgs;
        private Label label1;
        private Label label2;
        private Button button1;
        private CheckBox changeImg;
        private CheckBox shuffle;
        private Label time;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem removeToolStripMenuItem;
        private Timer monTimer;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem showToolStripMenuItem;
        /// <summary>
        /// Drives wallpaper rotation. It starts disabled and runs only while "Change Images" is
        /// checked; its interval comes from trackBar1 in minutes.
        /// </summary>
        public Timer changeTimer;
        private CheckBox difImagesMon;
        private Button button2;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private Button button3;
        /// <summary>
        /// Despite its name this is a NumericUpDown, limited to 1 to 60 minutes between wallpaper
        /// changes.
        /// </summary>
        private NumericUpDown trackBar1;
        private Button button4;
        private Button button5;
        /// <summary>
        /// Ends a background test: the first tick after five seconds restores the previous
        /// wallpaper.
        /// </summary>
        private Timer testTimer;
        private Button swapBtn;
        private PicViewer secMonImgs;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the handlers. trackBar1's ValueChanged goes to
        /// trackBar1_Scroll, both viewers share firstMonImgs_DragOver, button4 and button5 share
        /// one EnabledChanged handler, and label2's context menu offers "Remove All Pics".
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            label1 = new Label();
            label2 = new Label();
            contextMenuStrip2 = new ContextMenuStrip(components);
            removeToolStripMenuItem = new ToolStripMenuItem();
            button1 = new Button();
            changeImg = new CheckBox();
            shuffle = new CheckBox();
            time = new Label();
            monTimer = new Timer(components);
            contextMenuStrip1 = new ContextMenuStrip(components);
            showToolStripMenuItem = new ToolStripMenuItem();
            changeTimer = new Timer(components);
            difImagesMon = new CheckBox();
            button2 = new Button();
            pictureBox1 = new PictureBox();
            pictureBox2 = new PictureBox();
            button3 = new Button();
            trackBar1 = new NumericUpDown();
            button4 = new Button();
            button5 = new Button();
            testTimer = new Timer(components);
            swapBtn = new Button();
            firstMonImgs = new PicViewer();
            secMonImgs = new PicViewer();
            contextMenuStrip2.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize) pictureBox1).BeginInit();
            ((ISupportInitialize) pictureBox2).BeginInit();
            ((ISupportInitialize) trackBar1).BeginInit();
            SuspendLayout();

            // label1
            label1.AutoSize = true;
            label1.Font = new Font("Kristen ITC", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            label1.ForeColor = Color.Black;
            label1.Location = new Point(144, 11);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(197, 36);
            label1.TabIndex = 3;
            label1.Text = "Main Display";

            // label2
            label2.AutoSize = true;
            label2.ContextMenuStrip = contextMenuStrip2;
            label2.Font = new Font("Kristen ITC", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            label2.ForeColor = Color.Black;
            label2.Location = new Point(383, 11);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(229, 36);
            label2.TabIndex = 4;
            label2.Text = "Second Display";

            // contextMenuStrip2
            contextMenuStrip2.Items.AddRange(new ToolStripItem[] {removeToolStripMenuItem});
            contextMenuStrip2.Name = "contextMenuStrip2";
            contextMenuStrip2.Size = new Size(184, 28);

            // removeToolStripMenuItem
            removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            removeToolStripMenuItem.Size = new Size(183, 24);
            removeToolStripMenuItem.Text = "Remove All Pics";
            removeToolStripMenuItem.Click += removeToolStripMenuItem_Click;

            // button1
            button1.BackColor = Color.DimGray;
            button1.FlatStyle = FlatStyle.Flat;
            button1.Location = new Point(188, 521);
            button1.Margin = new Padding(4);
            button1.Name = "button1";
            button1.Size = new Size(100, 28);
            button1.TabIndex = 6;
            button1.Text = "Add Image";
            button1.UseVisualStyleBackColor = false;
            button1.Click += button1_Click;

            // changeImg
            changeImg.AutoSize = true;
            changeImg.BackColor = Color.Transparent;
            changeImg.FlatStyle = FlatStyle.Flat;
            changeImg.ForeColor = Color.DimGray;
            changeImg.Location = new Point(731, 320);
            changeImg.Margin = new Padding(4);
            changeImg.Name = "changeImg";
            changeImg.Size = new Size(124, 21);
            changeImg.TabIndex = 16;
            changeImg.Text = "Change Images";
            changeImg.UseVisualStyleBackColor = false;
            changeImg.CheckedChanged += checkBox1_CheckedChanged;

            // shuffle
            shuffle.AutoSize = true;
            shuffle.FlatStyle = FlatStyle.Flat;
            shuffle.ForeColor = Color.DimGray;
            shuffle.Location = new Point(847, 367);
            shuffle.Margin = new Padding(4);
            shuffle.Name = "shuffle";
            shuffle.RightToLeft = RightToLeft.Yes;
            shuffle.Size = new Size(70, 21);
            shuffle.TabIndex = 17;
            shuffle.Text = "Shuffle";
            shuffle.UseVisualStyleBackColor = true;
            shuffle.CheckedChanged += checkBox2_CheckedChanged;

            // time
            time.AutoSize = true;
            time.Font = new Font("Kristen ITC", 15.75F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((byte) (0)));
            time.ForeColor = Color.Black;
            time.Location = new Point(717, 434);
            time.Margin = new Padding(4, 0, 4, 0);
            time.Name = "time";
            time.Size = new Size(278, 36);
            time.TabIndex = 15;
            time.Text = "Change Time(mins)";

            // monTimer
            monTimer.Enabled = true;
            monTimer.Interval = 1000;
            monTimer.Tick += monTimer_Tick;

            // contextMenuStrip1
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] {showToolStripMenuItem});
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(115, 28);

            // showToolStripMenuItem
            showToolStripMenuItem.Name = "showToolStripMenuItem";
            showToolStripMenuItem.Size = new Size(114, 24);
            showToolStripMenuItem.Text = "Show";

            // changeTimer
            changeTimer.Interval = 1000;
            changeTimer.Tick += changeTimer_Tick;

            // difImagesMon
            difImagesMon.AutoSize = true;
            difImagesMon.BackColor = Color.Transparent;
            difImagesMon.FlatStyle = FlatStyle.Flat;
            difImagesMon.ForeColor = Color.DimGray;
            difImagesMon.Location = new Point(893, 320);
            difImagesMon.Margin = new Padding(4);
            difImagesMon.Name = "difImagesMon";
            difImagesMon.Size = new Size(236, 21);
            difImagesMon.TabIndex = 18;
            difImagesMon.Text = "Different Images for each monitor";
            difImagesMon.UseVisualStyleBackColor = false;
            difImagesMon.CheckedChanged += difImagesMon_CheckedChanged;

            // button2
            button2.BackColor = Color.DimGray;
            button2.FlatStyle = FlatStyle.Flat;
            button2.Location = new Point(1127, 521);
            button2.Margin = new Padding(4);
            button2.Name = "button2";
            button2.Size = new Size(100, 28);
            button2.TabIndex = 19;
            button2.Text = "Done!!";
            button2.UseVisualStyleBackColor = false;
            button2.Click += button2_Click;

            // pictureBox1
            pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBox1.Location = new Point(707, 85);
            pictureBox1.Margin = new Padding(4);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(200, 207);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 20;
            pictureBox1.TabStop = false;

            // pictureBox2
            pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBox2.Location = new Point(915, 85);
            pictureBox2.Margin = new Padding(4);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(217, 207);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 21;
            pictureBox2.TabStop = false;

            // button3
            button3.BackColor = Color.DimGray;
            button3.FlatStyle = FlatStyle.Flat;
            button3.Location = new Point(437, 521);
            button3.Margin = new Padding(4);
            button3.Name = "button3";
            button3.Size = new Size(100, 28);
            button3.TabIndex = 22;
            button3.Text = "Add Image";
            button3.UseVisualStyleBackColor = false;
            button3.Click += button3_Click;

            // trackBar1
            trackBar1.BackColor = Color.DimGray;
            trackBar1.Font = new Font("MS Reference Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            trackBar1.ForeColor = Color.White;
            trackBar1.Location = new Point(1022, 429);
            trackBar1.Margin = new Padding(4);
            trackBar1.Maximum = new decimal(new int[] {60, 0, 0, 0});
            trackBar1.Minimum = new decimal(new int[] {1, 0, 0, 0});
            trackBar1.Name = "trackBar1";
            trackBar1.Size = new Size(65, 44);
            trackBar1.TabIndex = 23;
            trackBar1.ValueChanged += trackBar1_Scroll;
            trackBar1.Scroll += firstMonImgs_Scroll;

            // button4
            button4.BackColor = Color.DimGray;
            button4.FlatStyle = FlatStyle.Flat;
            button4.Location = new Point(707, 50);
            button4.Margin = new Padding(4);
            button4.Name = "button4";
            button4.Size = new Size(200, 28);
            button4.TabIndex = 24;
            button4.Text = "Test Background";
            button4.UseVisualStyleBackColor = false;
            button4.EnabledChanged += button4_EnabledChanged;
            button4.Click += button4_Click;

            // button5
            button5.BackColor = Color.DimGray;
            button5.FlatStyle = FlatStyle.Flat;
            button5.Location = new Point(915, 50);
            button5.Margin = new Padding(4);
            button5.Name = "button5";
            button5.Size = new Size(217, 28);
            button5.TabIndex = 25;
            button5.Text = "Delete Background";
            button5.UseVisualStyleBackColor = false;
            button5.EnabledChanged += button4_EnabledChanged;
            button5.Click += button5_Click;

            // testTimer
            testTimer.Interval = 5000;
            testTimer.Tick += testTimer_Tick;

            // swapBtn
            swapBtn.BackColor = Color.DimGray;
            swapBtn.FlatStyle = FlatStyle.Flat;
            swapBtn.Location = new Point(812, 4);
            swapBtn.Margin = new Padding(4);
            swapBtn.Name = "swapBtn";
            swapBtn.Size = new Size(187, 39);
            swapBtn.TabIndex = 27;
            swapBtn.Text = "Swap Backgrounds";
            swapBtn.UseVisualStyleBackColor = false;
            swapBtn.Visible = false;
            swapBtn.Click += swapBtn_Click;

            // firstMonImgs
            firstMonImgs.AllowDrop = true;
            firstMonImgs.BackColor = Color.DimGray;
            firstMonImgs.CurrentIndex = 0;
            firstMonImgs.Location = new Point(110, 50);
            firstMonImgs.Margin = new Padding(4);
            firstMonImgs.Name = "firstMonImgs";
            firstMonImgs.PictureSize = 120;
            firstMonImgs.Size = new Size(255, 462);
            firstMonImgs.TabIndex = 1;
            firstMonImgs.UseCompatibleStateImageBehavior = false;
            firstMonImgs.SelectedIndexChanged += firstMonImgs_SelectedIndexChanged;
            firstMonImgs.DragDrop += firstMonImgs_DragDrop;
            firstMonImgs.DragOver += firstMonImgs_DragOver;

            // secMonImgs
            secMonImgs.AllowDrop = true;
            secMonImgs.BackColor = Color.DimGray;
            secMonImgs.CurrentIndex = 0;
            secMonImgs.Location = new Point(373, 50);
            secMonImgs.Margin = new Padding(4);
            secMonImgs.Name = "secMonImgs";
            secMonImgs.PictureSize = 120;
            secMonImgs.Size = new Size(255, 462);
            secMonImgs.TabIndex = 2;
            secMonImgs.UseCompatibleStateImageBehavior = false;
            secMonImgs.SelectedIndexChanged += secMonImgs_SelectedIndexChanged;
            secMonImgs.DragDrop += secMonImgs_DragDrop;
            secMonImgs.DragOver += firstMonImgs_DragOver;

            // DualMonitorsPics
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(swapBtn);
            Controls.Add(button5);
            Controls.Add(button4);
            Controls.Add(trackBar1);
            Controls.Add(button3);
            Controls.Add(pictureBox1);
            Controls.Add(changeImg);
            Controls.Add(label2);
            Controls.Add(difImagesMon);
            Controls.Add(firstMonImgs);
            Controls.Add(pictureBox2);
            Controls.Add(shuffle);
            Controls.Add(button2);
            Controls.Add(time);
            Controls.Add(secMonImgs);
            Controls.Add(label1);
            Controls.Add(button1);
            Margin = new Padding(4);
            Name = "DualMonitorsPics";
            Size = new Size(1259, 559);
            Load += DualMonitorsPics_Load;
            contextMenuStrip2.ResumeLayout(false);
            contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize) pictureBox1).EndInit();
            ((ISupportInitialize) pictureBox2).EndInit();
            ((ISupportInitialize) trackBar1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Settings

        /// <summary>
        /// Holds changeTime, canChange, shuffle and diffImagesMon under the name "DualSettings";
        /// nothing is read from it before LoadSettings runs in LoadImages.
        /// </summary>
        private SettingsCollection DualBackGrounderSettings = new SettingsCollection("DualSettings");
        /// <summary>
        /// Full paths of the copied main-monitor images, kept in the same order as firstMonImgs and
        /// as the sorted file names in the main folder.
        /// </summary>
        private List<string> DualMainBackGroundPaths = new List<string>();
        /// <summary>
        /// Secondary-monitor paths. Entry i is shown alongside entry i of DualMainBackGroundPaths.
        /// </summary>
        private List<string> DualSecBackgroundPaths = new List<string>();
        /// <summary>
        /// Next index for sequential rotation. It wraps to 0 after the last image and is reset when
        /// the per-monitor mode is toggled.
        /// </summary>
        private int currentPic;
        /// <summary>
        /// Indexes already shown in the current shuffle round, shared by both rotation modes.
        /// </summary>
        private readonly List<int> backShowns = new List<int>();

        private readonly Random ra = new Random();
        /// <summary>
        /// Root of the data folder, built from the current user name under that user's Documents
        /// folder.
        /// </summary>
        private string BaseFilePath = @"C:\Users\" + Environment.UserName + "\\Documents\\BrireTix Backgrounder Data";
        private string BaseSinglePath;
        private string BaseDualMainPath;
        private string BaseDualSecPath;
        /// <summary>
        /// Highest number used as a file name in the main folder; the next copy there is named this
        /// value plus one.
        /// </summary>
        private int HighestDualMainPic = 0;
        private int HighestSecPic = 0;
        /// <summary>
        /// True while a test background is applied, so button4 acts as "Keep Background" instead of
        /// "Test Background".
        /// </summary>
        private bool TempBack;

        #endregion

        /// <summary>
        /// InitializeComponent must run before LoadImages, because LoadImages fills the viewers and
        /// sets the checkbox and numeric values.
        /// </summary>
        public DualMonitorsPics()
        {
            InitializeComponent();

            BaseSinglePath = BaseFilePath + @"\SingleBackgrounds";
            BaseDualMainPath = BaseFilePath + @"\DualMainBackgrounds";
            BaseDualSecPath = BaseFilePath + @"\DualSecBackgrounds";
            // The folders must exist before LoadImages lists them.
            MakeSureItIsReal(BaseFilePath);
            MakeSureItIsReal(BaseDualMainPath);
            MakeSureItIsReal(BaseDualSecPath);

            DualMainBackGroundPaths = new List<string>();
            DualSecBackgroundPaths = new List<string>();

            Text = "More Than One Display";

            LoadImages();
            // The handlers are attached after LoadImages, which sets label2's colour itself.
            firstMonImgs.IndexChanged += LineUp;
            firstMonImgs.ImageDeleted += UnLineUp;
            firstMonImgs.ItemsChanged += ItemsChanged;
            secMonImgs.ItemsChanged += ItemsChanged;

            // These stay disabled until LineUp reacts to a selection in the main list.
            button4.Enabled = false;
            button5.Enabled = false;
            swapBtn.Enabled = false;
        }

        /// <summary>
        /// Creates the directory only when it is missing; an existing folder and its files are left
        /// untouched.
        /// </summary>
        public void MakeSureItIsReal(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Crimson on label2 marks the two lists as unpaired, which also stops per-monitor rotation
        /// in changeTimer_Tick.
        /// </summary>
        private void ItemsChanged(object sender, EventArgs e)
        {
            if (firstMonImgs.Count != secMonImgs.Count)
            {
                label2.ForeColor = Color.Crimson;
            }
            else
            {
                label2.ForeColor = Color.White;
            }
        }

        #region Arguments

        /// <summary>
        /// Reads arguments[0] without checking the count, so callers must pass at least one
        /// element. Only "Save" is acted on.
        /// </summary>
        public override void SendArguments(List<string> arguments)
        {
            if (arguments[0] == "Save")
            {
                SaveImages();
            }
        }

        #endregion

        #region Background Image Changer

        /// <summary>
        /// Row last selected in the main list, recorded by LineUp and used by testTimer_Tick to
        /// pick the images to test.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Index in Screen.AllScreens of the primary screen. It is recomputed before each use
        /// because monitors can change while the control is open.
        /// </summary>
        private int mainDisplay;

        private void firstMonImgs_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Runs when the selection in firstMonImgs changes. It scrolls secMonImgs to the same row,
        /// fills the two previews, and enables the test, swap and delete buttons.
        /// </summary>
        private void LineUp(object sender, EventArgs e)
        {
            try
            {
                secMonImgs.EnsureVisible(firstMonImgs.SelectedIndices[0]);
                int sec = 1;

                // After the loop, sec is the last non-primary screen. With one screen it keeps its
                // start value 1, which the check below treats as "no second screen".
                for (int i = 0; i < Screen.AllScreens.Length; i++)
                {
                    if (Screen.AllScreens[i].Primary)
                    {
                        mainDisplay = i;
                    }
                    else
                    {
                        sec = i;
                    }
                }

                if (DualBackGrounderSettings.diffImagesMon)
                {
                    // The previews follow the physical layout: with the second screen to the right
                    // of the primary, or no second screen, the main image appears in the left box.
                    if (sec >= Screen.AllScreens.Length || Screen.AllScreens[sec].Bounds.X > 0)
                    {
                        pictureBox1.BackgroundImage =
                            PicViewer.LoadImageFromFile(firstMonImgs.ImagePaths[firstMonImgs.SelectedIndices[0]]);
                        pictureBox2.BackgroundImage =
                            PicViewer.LoadImageFromFile(secMonImgs.ImagePaths[firstMonImgs.SelectedIndices[0]]);
                    }
                    else
                    {
                        pictureBox2.BackgroundImage =
                            PicViewer.LoadImageFromFile(firstMonImgs.ImagePaths[firstMonImgs.SelectedIndices[0]]);
                        pictureBox1.BackgroundImage =
                            PicViewer.LoadImageFromFile(secMonImgs.ImagePaths[firstMonImgs.SelectedIndices[0]]);
                    }
                }
                else
                {
                    // In single-image mode both previews show the same main image.
                    pictureBox1.BackgroundImage =
                        PicViewer.LoadImageFromFile(firstMonImgs.ImagePaths[firstMonImgs.SelectedIndices[0]]);
                    pictureBox2.BackgroundImage =
                        PicViewer.LoadImageFromFile(firstMonImgs.ImagePaths[firstMonImgs.SelectedIndices[0]]);
                }

                // Reached only when the previews loaded; any exception above skips it and leaves
                // button4 as it was.
                button4.Enabled = true;
            }
            catch (Exception)
            {
            }

            // Read outside the try, so the index is recorded even when a preview failed to load.
            currentIndex = firstMonImgs.SelectedIndices[0];

            swapBtn.Enabled = true;
            button5.Enabled = true;
            button5.ForeColor = Color.Black;
        }

        /// <summary>
        /// Raised when an image is deleted from firstMonImgs; sender carries the deleted row as a
        /// boxed int. Removing the same row here keeps the pairs aligned, and a failure, such as a
        /// shorter second list, is ignored.
        /// </summary>
        private void UnLineUp(object sender, EventArgs e)
        {
            try
            {
                secMonImgs.RemoveAt((int) sender);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only the settings are saved. The image lists need no saving because LoadImages rebuilds
        /// them from the folder contents.
        /// </summary>
        public void SaveImages()
        {
            DualBackGrounderSettings.SaveSettings();
        }

        public void LoadImages()
        {
            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                if (Screen.AllScreens[i].Primary)
                {
                    mainDisplay = i;
                }
            }

            // The settings must be loaded before they are read below, and the folder scan sets the
            // highest file numbers that later copies build on.
            DualBackGrounderSettings.LoadSettings();
            GetBackgroundsFromFolders();

            if (DualMainBackGroundPaths.Count == 0)
            {
                DualMainBackGroundPaths = new List<string>();
                DualSecBackgroundPaths = new List<string>();
            }

            // A stored 0 would fall below trackBar1's Minimum of 1, and assigning it to a
            // NumericUpDown's Value would throw.
            if (DualBackGrounderSettings.changeTime == 0)
            {
                DualBackGrounderSettings.changeTime = 1;
            }

            for (int i = 0; i < DualMainBackGroundPaths.Count; i++)
            {
                firstMonImgs.AddPic(DualMainBackGroundPaths[i]);
            }

            for (int i = 0; i < DualSecBackgroundPaths.Count; i++)
            {
                secMonImgs.AddPic(DualSecBackgroundPaths[i]);
            }

            trackBar1.Value = DualBackGrounderSettings.changeTime;
            changeImg.Checked = DualBackGrounderSettings.canChange;
            shuffle.Checked = DualBackGrounderSettings.shuffle;
            difImagesMon.Checked = DualBackGrounderSettings.diffImagesMon;

            // Called directly because setting Checked or Value to its current value raises no
            // change event, and these calls sync the timers and enabled states with the loaded
            // settings.
            difImagesMon_CheckedChanged(null, null);
            checkBox1_CheckedChanged(null, null);
            trackBar1_Scroll(null, null);

            if (firstMonImgs.Count != secMonImgs.Count)
            {
                label2.ForeColor = Color.Crimson;
            }
            else
            {
                label2.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// For each chosen file, the target name is built before AddImagesToDualFolder raises the
        /// counter, so it matches the copy. With HighestDualMainPic at 7, picking a.jpg and b.png
        /// adds 8.jpg and 9.png.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            var list = new OpenFileDialog {Multiselect = true};

            list.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

            if (list.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < list.FileNames.Length; i++)
                {
                    string path = Path.Combine(BaseDualMainPath, (HighestDualMainPic + 1).ToString());
                    // The extension is everything from the last dot, case kept, so "Photo.JPG"
                    // gives ".JPG". A name with no dot makes Substring throw.
                    string tag = list.FileNames[i].Substring(list.FileNames[i].LastIndexOf("."));

                    path += tag;

                    AddImagesToDualFolder(list.FileNames[i], true);
                    firstMonImgs.AddPic(path);
                    DualMainBackGroundPaths.Add(path);
                }
            }

            if (firstMonImgs.Count != secMonImgs.Count)
            {
                label2.ForeColor = Color.Crimson;
            }
            else
            {
                label2.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Same as Add Image for the main list, but copies into the secondary folder numbered from
        /// HighestSecPic.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            var list = new OpenFileDialog {Multiselect = true};
            list.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

            if (list.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < list.FileNames.Length; i++)
                {
                    string path = Path.Combine(BaseDualSecPath, (HighestSecPic + 1).ToString());
                    string tag = list.FileNames[i].Substring(list.FileNames[i].LastIndexOf("."));
                    path += tag;

                    AddImagesToDualFolder(list.FileNames[i], false);
                    secMonImgs.AddPic(path);
                    DualSecBackgroundPaths.Add(path);
                }
            }

            if (firstMonImgs.Count != secMonImgs.Count)
            {
                label2.ForeColor = Color.Crimson;
            }
            else
            {
                label2.ForeColor = Color.White;
            }
        }

        #endregion

        #region GUI

        /// <summary>
        /// Rotation and its controls follow this checkbox, and the timer starts or stops
        /// immediately.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            shuffle.Enabled = changeImg.Checked;
            trackBar1.Enabled = changeImg.Checked;
            time.Enabled = changeImg.Checked;
            changeTimer.Enabled = changeImg.Checked;
            DualBackGrounderSettings.canChange = changeImg.Checked;
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            DualBackGrounderSettings.shuffle = shuffle.Checked;
        }

        /// <summary>
        /// Converts minutes to milliseconds: 5 gives 5 * 1000 * 60 = 300000. The maximum of 60
        /// gives 3600000, which fits in an int.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            changeTimer.Interval = ((int) (trackBar1.Value*1000))*60;
            DualBackGrounderSettings.changeTime = (int) trackBar1.Value;
        }

        /// <summary>
        /// Win32 action code for SystemParametersInfo to set the desktop wallpaper from a file
        /// path.
        /// </summary>
        public const int SPI_SETDESKWALLPAPER = 20;

        /// <summary>
        /// The flags write the change to the user profile and broadcast it to running windows;
        /// ChangeBackgroundImage combines both.
        /// </summary>
        public const int SPIF_UPDATEINIFILE = 0x01;

        public const int SPIF_SENDCHANGE = 0x02;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        /// <summary>
        /// Pausing stops both timers. Resuming enables both, the rotation timer only while
        /// "Change Images" is checked.
        /// </summary>
        public void Pause(bool pause)
        {
            changeTimer.Enabled = !pause && changeImg.Checked;
            monTimer.Enabled = !pause;
        }


        /// <summary>
        /// Does nothing while firstMonImgs is empty. Without per-monitor mode, one main image is
        /// set for the whole desktop; with it, a pair at the same index is composed through
        /// BoundsUtilities.
        /// </summary>
        public void changeTimer_Tick(object sender, EventArgs e)
        {
            if (firstMonImgs.Count != 0)
            {
                if (!difImagesMon.Checked)
                {
                    if (shuffle.Checked)
                    {
                        // backShowns holds the indexes already shown in this shuffle round. Once
                        // every image has been shown, or a deletion has left it as long as the list
                        // or longer, it is cleared, so no image repeats before all have appeared.
                        // With three images and [2, 0] already shown, the loop redraws until it gets 1.
                        if (backShowns.Count >= firstMonImgs.Count)
                        {
                            backShowns.Clear();
                        }

                        int r = ra.Next(0, firstMonImgs.Count);
                        bool @new = false;

                        while (!@new)
                        {
                            @new = true;
                            for (int i = 0; i < backShowns.Count; i++)
                            {
                                if (r == backShowns[i])
                                {
                                    @new = false;
                                    break;
                                }
                            }

                            if (!@new)
                            {
                                r = ra.Next(0, firstMonImgs.Count);
                            }
                        }

                        backShowns.Add(r);
                        ChangeBackgroundImage(DualMainBackGroundPaths[r]);
                    }
                    else
                    {
                        // Sequential mode shows currentPic and then advances it: with three images
                        // and currentPic at 2, index 2 is shown and currentPic wraps to 0.
                        ChangeBackgroundImage(DualMainBackGroundPaths[currentPic]);

                        if (currentPic + 1 < DualMainBackGroundPaths.Count)
                        {
                            currentPic++;
                        }
                        else
                        {
                            currentPic = 0;
                        }
                    }
                }
                else
                {
                    // Per-monitor rotation needs equal, non-zero counts; while the lists are
                    // unpaired, ticks change nothing.
                    if (DualMainBackGroundPaths.Count != 0 && DualMainBackGroundPaths.Count == DualSecBackgroundPaths.Count)
                    {
                        if (shuffle.Checked)
                        {
                            // A new Random is created on each tick here, unlike the shared ra used
                            // in single-image mode.
                            Random r = new Random();

                            if (backShowns.Count >= DualMainBackGroundPaths.Count)
                            {
                                backShowns.Clear();
                            }

                            int ran = r.Next(0, DualMainBackGroundPaths.Count);
                            bool @new = false;

                            while (!@new)
                            {
                                @new = true;
                                for (int i = 0; i < backShowns.Count; i++)
                                {
                                    if (ran == backShowns[i])
                                    {
                                        @new = false;
                                        break;
                                    }
                                }

                                if (!@new)
                                {
                                    ran = r.Next(0, DualMainBackGroundPaths.Count);
                                }
                            }

                            backShowns.Add(ran);
                            ChangeBackgroundImage(DualMainBackGroundPaths[ran], DualSecBackgroundPaths[ran]);
                        }
                        else
                        {
                            // Both paths use currentPic, which wraps on firstMonImgs.Count.
                            ChangeBackgroundImage(DualMainBackGroundPaths[currentPic], DualSecBackgroundPaths[currentPic]);

                            if (currentPic + 1 < firstMonImgs.Count)
                            {
                                currentPic++;
                            }
                            else
                            {
                                currentPic = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one image file to the whole desktop. The return value of SystemParametersInfo is
        /// not checked.
        /// </summary>
        private void ChangeBackgroundImage(string path)
        {
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDCHANGE);
        }

        /// <summary>
        /// Each image is resized to its screen's bounds and keyed by that screen's device name. The
        /// first path always goes to Screen.AllScreens[0] and the second to AllScreens[1]; with a
        /// single screen the second is left out.
        /// </summary>
        private void ChangeBackgroundImage(string path1, string path2)
        {
            // The resized bitmaps are new images, so the loaded files can be disposed before the
            // composite is built. The second file is loaded even when only one screen exists.
            Dictionary<string, Image> dic = new Dictionary<string, Image>();
            using (Image image1 = Image.FromFile(path1))
            using (Image image2 = Image.FromFile(path2))
            {
                dic.Add(Screen.AllScreens[0].DeviceName, ImageResize(image1, Screen.AllScreens[0].Bounds.Size.Width, Screen.AllScreens[0].Bounds.Size.Height));
                if (Screen.AllScreens.Length > 1)
                {
                    dic.Add(Screen.AllScreens[1].DeviceName, ImageResize(image2, Screen.AllScreens[1].Bounds.Size.Width, Screen.AllScreens[1].Bounds.Size.Height));
                }
            }
            BoundsUtilities.CreateBackgroundImage(dic);

            // The resized bitmaps are disposed only after CreateBackgroundImage has used them.
            foreach (Image image in dic.Values)
            {
                image.Dispose();
            }
        }

        /// <summary>
        /// Stretches the image to exactly the given size without keeping its aspect ratio: 1024x768
        /// drawn into 1920x1080 is widened more than it is heightened. The caller owns the returned
        /// Bitmap.
        /// </summary>
        private Image ImageResize(Image image, int newWidth, int newHeight)
        {
            Bitmap newImage = new Bitmap(newWidth, newHeight);
            Graphics grap = Graphics.FromImage(newImage);
            grap.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            grap.DrawImage(image, 0, 0, newWidth, newHeight);
            grap.Dispose();
            return newImage;
        }

        /// <summary>
        /// currentPic is reset because the sequential index now walks a different list pairing. The
        /// second viewer can be edited only in per-monitor mode.
        /// </summary>
        private void difImagesMon_CheckedChanged(object sender, EventArgs e)
        {
            currentPic =0;

            DualBackGrounderSettings.diffImagesMon = difImagesMon.Checked;
            secMonImgs.Enabled = difImagesMon.Checked;
        }

        /// <summary>
        /// Shared by both viewers. Dropped files are always accepted, and text only when it ends in
        /// ".jpg" or ".png"; the check is case-sensitive, so ".JPG" is refused.
        /// </summary>
        private void firstMonImgs_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(typeof (String)))
            {
                string url = e.Data.GetData(typeof (String)).ToString();

                if (url.EndsWith(".jpg") || url.EndsWith(".png"))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// Dropped files are copied like those picked through Add Image, with no extension check. A
        /// dropped URL is downloaded straight to the next numbered name.
        /// </summary>
        private void firstMonImgs_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = (string[]) e.Data.GetData(DataFormats.FileDrop);
                foreach (string file in files)
                {
                    string path = Path.Combine(BaseDualMainPath, (HighestDualMainPic + 1).ToString());
                    string tag = file.Substring(file.LastIndexOf("."));
                    path += tag;

                    AddImagesToDualFolder(file, true);
                    firstMonImgs.AddPic(path);
                    DualMainBackGroundPaths.Add(path);
                }

                if (firstMonImgs.Count != secMonImgs.Count)
                {
                    label2.ForeColor = Color.Crimson;
                }
                else
                {
                    label2.ForeColor = Color.White;
                }
            }
            else if (e.Data.GetDataPresent(typeof (String)))
            {
                string url = e.Data.GetData(typeof (String)).ToString();

                if (url.EndsWith(".jpg") || url.EndsWith(".png"))
                {
                    using (WebClient Client = new WebClient())
                    {
                        string path = Path.Combine(BaseDualMainPath, (HighestDualMainPic + 1).ToString());
                        string tag = url.Substring(url.LastIndexOf("."));
                        path += tag;

                        // DownloadFile is synchronous, so the control waits for the download. The
                        // counter is raised by hand here because this path skips
                        // AddImagesToDualFolder.
                        Client.DownloadFile(url, path);
                        HighestDualMainPic++;
                        firstMonImgs.AddPic(path);
                        DualMainBackGroundPaths.Add(path);
                    }
                }

                if (firstMonImgs.Count != secMonImgs.Count)
                {
                    label2.ForeColor = Color.Crimson;
                }
                else
                {
                    label2.ForeColor = Color.White;
                }
            }
        }

        #endregion

        #region Other Stuff

        public void ShowEverything()
        {
        }

        private void DualMonitorsPics_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void DualMonitorsPics_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Saves the settings, then asks the hosting controller to close this view.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            SaveImages();
            controller.SendArgsToMaster(new List<string> { "close" });
        }

        private void monTimer_Tick(object sender, EventArgs e)
        {
        }

        private void firstMonImgs_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void secMonImgs_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Deletes the selected pair from both lists, both folders and both viewers. It does
        /// nothing while the counts differ, and it needs a selection in firstMonImgs.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (DualSecBackgroundPaths.Count != DualMainBackGroundPaths.Count)
            {
                return;
            }
            // The selected index is read before both viewers are cleared.
            string tempMainPath = DualMainBackGroundPaths[firstMonImgs.SelectedIndices[0]];
            string tempSecPath = DualSecBackgroundPaths[firstMonImgs.SelectedIndices[0]];

            DualMainBackGroundPaths.RemoveAt(firstMonImgs.SelectedIndices[0]);
            DualSecBackgroundPaths.RemoveAt(firstMonImgs.SelectedIndices[0]);

            firstMonImgs.ClearImages();
            secMonImgs.ClearImages();

            // The remaining files keep their numbers, so gaps can appear. HighestDualMainPic and
            // HighestSecPic are not lowered, so new copies never reuse a deleted name.
            File.Delete(tempMainPath);
            File.Delete(tempSecPath);

            //Add the images to the list again and display them again.
            for (int i = 0; i < DualMainBackGroundPaths.Count; i++)
            {
                firstMonImgs.AddPic(DualMainBackGroundPaths[i]);
            }

            for (int i = 0; i < DualSecBackgroundPaths.Count; i++)
            {
                secMonImgs.AddPic(DualSecBackgroundPaths[i]);
            }
        }

        /// <summary>
        /// True means the next testTimer tick applies the selected images; false means the next
        /// tick restores the backed-up wallpaper.
        /// </summary>
        private bool testingBackground = true;

        /// <summary>
        /// The first click applies the selected pair at once and starts the five-second timer. A
        /// second click before the timer fires stops it and keeps the test wallpaper in place.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (TempBack)
            {
                testTimer.Enabled = false;
                testingBackground = false;
                TempBack = false;
                button4.Text = "Test Background";
            }
            else
            {
                testingBackground = true;
                testTimer.Enabled = true;
                testTimer_Tick(null, null);
                TempBack = true;
                button4.Text = "Keep Background";
            }
        }

        /// <summary>
        /// Called directly by button4_Click to apply the test, then once by the timer to undo it.
        /// Each call switches testingBackground to false.
        /// </summary>
        private void testTimer_Tick(object sender, EventArgs e)
        {
            if (testingBackground)
            {
                // A fresh folder has no wallpaper of its own yet, so there is nothing to back up.
                if (File.Exists(BaseFilePath + "\\DefaultBackground.bmp"))
                {
                    // Overwrites any earlier backup, so the temporary copy always holds the latest
                    // default background.
                    File.Copy(BaseFilePath + "\\DefaultBackground.bmp", BaseFilePath + "\\DefaultBackgroundTEMP.bmp", true);
                }

                for (int i = 0; i < Screen.AllScreens.Length; i++)
                {
                    if (Screen.AllScreens[i].Primary)
                    {
                        mainDisplay = i;
                    }
                }

                if (DualBackGrounderSettings.diffImagesMon)
                {
                    // The two-path overload binds its first path to Screen.AllScreens[0], so the
                    // main list goes first when that screen is the primary.
                    if (mainDisplay == 0)
                    {
                        ChangeBackgroundImage(firstMonImgs.ImagePaths[currentIndex], secMonImgs.ImagePaths[currentIndex]);
                    }
                    else
                    {
                        ChangeBackgroundImage(secMonImgs.ImagePaths[currentIndex], firstMonImgs.ImagePaths[currentIndex]);
                    }
                }
                else
                {
                    // Passing the same image twice lets each screen get its own resized copy.
                    ChangeBackgroundImage(firstMonImgs.ImagePaths[currentIndex], firstMonImgs.ImagePaths[currentIndex]);
                }

                testingBackground = false;
            }
            else
            {
                // The backup is applied and copied back as the default. The timer stops either
                // way, ending the test.
                if (File.Exists(BaseFilePath + "\\DefaultBackgroundTEMP.bmp"))
                {
                    ChangeBackgroundImage(BaseFilePath + "\\DefaultBackgroundTEMP.bmp");
                    File.Copy(BaseFilePath + "\\DefaultBackgroundTEMP.bmp", BaseFilePath + "\\DefaultBackground.bmp", true);
                }
                testTimer.Enabled = false;
                TempBack = false;
                button4.Text = "Test Background";
            }
        }

        /// <summary>
        /// Shared by button4 and button5. Both buttons' text colours follow button4's enabled
        /// state, whichever button raised the event.
        /// </summary>
        private void button4_EnabledChanged(object sender, EventArgs e)
        {
            if (!button4.Enabled)
            {
                button4.ForeColor = Color.Gray;
                button5.ForeColor = Color.Gray;
            }
            else
            {
                button4.ForeColor = Color.Black;
                button5.ForeColor = Color.Black;
            }
        }

        private void swapBtn_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Will be updated at a later time");
        }

        #endregion

        /// <summary>
        /// Empties the second viewer one row at a time from the front, then deletes the copied
        /// files and clears the path list.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            while (secMonImgs.images.Count > 0)
            {
                secMonImgs.RemoveAt(0);
            }

            // The copies in the secondary folder go as well, as Delete Background does, so the
            // pictures stay removed for rotation and the next start.
            foreach (string path in DualSecBackgroundPaths)
            {
                File.Delete(path);
            }
            DualSecBackgroundPaths.Clear();
        }

        #region UGLY METHODS

        /// <summary>
        /// Lists each folder sorted by file name as a string, so "10.jpg" sorts before "2.jpg".
        /// Pairing relies on both folders sorting the same way.
        /// </summary>
        private void GetBackgroundsFromFolders()
        {
            List<string> foundMainImgs = Directory.GetFiles(BaseDualMainPath).OrderBy(x => new FileInfo(x).Name).ToList();
            List<string> foundSecImgs = Directory.GetFiles(BaseDualSecPath).OrderBy(x => new FileInfo(x).Name).ToList();

            DualMainBackGroundPaths.Clear();
            DualSecBackgroundPaths.Clear();

            DualMainBackGroundPaths.AddRange(foundMainImgs);
            DualSecBackgroundPaths.AddRange(foundSecImgs);

            getHighestPic();
        }

        /// <summary>
        /// File names in the folders are a bare number plus an extension, such as "7.png".
        /// Convert.ToInt32 throws on any other stem. The secondary counter starts from the main
        /// counter, so both folders continue numbering from the main folder's highest value, unless
        /// the secondary folder holds a higher one. With main files 1.jpg to 7.png, the next copy
        /// into either folder is named 8.*; with 9.png in the secondary folder, the next one there
        /// is 10.*.
        /// </summary>
        private void getHighestPic()
        {
            foreach (string s in DualMainBackGroundPaths)
            {
                // Removes the folder prefix and then the extension, leaving the bare number, for
                // example "7" from "7.png".
                string value = s.Replace(BaseDualMainPath + Path.DirectorySeparatorChar, "");
                value = value.Remove(value.LastIndexOf("."));

                if (HighestDualMainPic < Convert.ToInt32(value))
                {
                    HighestDualMainPic = Convert.ToInt32(value);
                }
            }

            // The secondary count never starts below the main count.
            HighestSecPic = HighestDualMainPic;

            foreach (string s in DualSecBackgroundPaths)
            {
                HighestSecPic = Math.Max(HighestSecPic, Convert.ToInt32(Path.GetFileNameWithoutExtension(s)));
            }
        }

        /// <summary>
        /// Copies a main and a secondary image into their folders as the next numbers, then raises
        /// both counters by one.
        /// </summary>
        private void AddImagesToDualFolder(string mainPath, string secPath)
        {
            string mainTag = mainPath.Substring(mainPath.LastIndexOf("."));
            string secTag = secPath.Substring(mainPath.LastIndexOf("."));

            File.Copy(mainPath, Path.Combine(BaseDualMainPath, (HighestDualMainPic + 1) + mainTag));
            File.Copy(secPath, Path.Combine(BaseDualSecPath, (HighestSecPic + 1) + secTag));

            HighestDualMainPic++;
            HighestSecPic++;
        }

        /// <summary>
        /// Copies one file to the chosen folder as the counter plus one with the source extension,
        /// then raises that counter. Callers build the same name beforehand to add it to the lists.
        /// </summary>
        private void AddImagesToDualFolder(string mainPath, bool Main)
        {
            string tag = mainPath.Substring(mainPath.LastIndexOf("."));

            if (Main)
            {
                File.Copy(mainPath, Path.Combine(BaseDualMainPath, (HighestDualMainPic + 1) + tag));
                HighestDualMainPic++;
            }
            else
            {
                File.Copy(mainPath, Path.Combine(BaseDualSecPath, (HighestSecPic + 1) + tag));
                HighestSecPic++;
            }
        }

        /// <summary>
        /// Mirrors firstMonImgs_DragDrop for the secondary folder, numbering from HighestSecPic.
        /// </summary>
        private void secMonImgs_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = (string[]) e.Data.GetData(DataFormats.FileDrop);
                foreach (string file in files)
                {
                    string tag = file.Substring(file.LastIndexOf("."));
                    string path = Path.Combine(BaseDualSecPath, (HighestSecPic + 1) + tag);

                    AddImagesToDualFolder(file, false);
                    secMonImgs.AddPic(path);
                    DualSecBackgroundPaths.Add(path);
                }

                if (firstMonImgs.Count != secMonImgs.Count)
                {
                    label2.ForeColor = Color.Crimson;
                }
                else
                {
                    label2.ForeColor = Color.White;
                }
            }
            else if (e.Data.GetDataPresent(typeof (String)))
            {
                string url = e.Data.GetData(typeof (String)).ToString();

                if (url.EndsWith(".jpg") || url.EndsWith(".png"))
                {
                    string tag = url.Substring(url.LastIndexOf("."));

                    using (WebClient Client = new WebClient())
                    {
                        string path = Path.Combine(BaseDualSecPath, (HighestSecPic + 1) + tag);

                        // The file is downloaded straight into the secondary folder, so
                        // HighestSecPic is raised here as AddImagesToDualFolder would.
                        Client.DownloadFile(url, path);
                        HighestSecPic++;
                        secMonImgs.AddPic(path);
                        DualSecBackgroundPaths.Add(path);
                    }
                }
            }
        }

        #endregion
    }
}
