/*
 * Runs DualMonitorsPics inside MainWindow as the program does, with the current directory moved to
 * a fresh temporary folder for each test. USER32_WALLPAPER_LOG points at a log in that folder, and
 * every wallpaper the screen sets is read back as one line of it. Pictures are solid-colour files
 * copied into the screen's main and second folders before the window starts. The composed
 * wallpaper bitmap is sampled at one point in each half to show which picture landed where. Tests
 * that depend on timers or selection events pump the message loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BackgroundEditor;
using SyraTra;
using WallPaper;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The two-monitor screen as the program hosts it, in a working folder of each test's own,
    /// with the wallpaper that the user32 stand-in records read back from its log.
    /// </summary>
    public class ScreenTests : IDisposable
    {
        /// <summary>
        /// The screen loads its two picture lists from these folders and writes the composed
        /// wallpaper here; the tests stock and inspect them directly.
        /// </summary>
        static readonly string Data = @"C:\Users\" + Environment.UserName + @"\Documents\BrireTix Backgrounder Data";
        static readonly string MainFolder = Data + @"\DualMainBackgrounds";
        static readonly string SecFolder = Data + @"\DualSecBackgrounds";
        static readonly string Composed = Data + @"\DefaultBackground.bmp";
        /// <summary>
        /// The settings are five lines in this order: change time in minutes, current index,
        /// rotation on, shuffle, and different images per monitor.
        /// </summary>
        static readonly string SettingsFile = @"C:\Users\" + Environment.UserName + @"\Documents\UseFull Backgrounder Data\DualSettings.txt";

        /// <summary>
        /// Restored in Dispose so that later tests see the directory they started in.
        /// </summary>
        readonly string home = Environment.CurrentDirectory;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own GUID-named folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "screen-" + Guid.NewGuid().ToString("N"));
        readonly List<MainWindow> windows = new List<MainWindow>();

        public ScreenTests()
        {
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(Path.Combine(folder, "pictures"));
            Environment.CurrentDirectory = folder;
            // Wallpapers reads this log back.
            Environment.SetEnvironmentVariable("USER32_WALLPAPER_LOG", Path.Combine(folder, "wallpaper.log"));
        }

        public void Dispose()
        {
            // Every window a test started is disposed before its folder is deleted.
            foreach (MainWindow window in windows)
            {
                window.Dispose();
            }
            Environment.CurrentDirectory = home;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A 64x48 picture in one solid colour, saved as JPEG when the name ends in .jpg and as PNG
        /// otherwise. The solid colour lets a single pixel identify the picture.
        /// </summary>
        string Picture(string name, Color color)
        {
            string path = Path.Combine(folder, "pictures", name);
            using (Bitmap bitmap = new Bitmap(64, 48))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(color);
                }
                bitmap.Save(path, name.EndsWith(".jpg") ? ImageFormat.Jpeg : ImageFormat.Png);
            }
            return path;
        }

        void Store(string storeFolder, string name, Color color)
        {
            Directory.CreateDirectory(storeFolder);
            // The source picture stays in the pictures folder; the store folder gets a copy under
            // the same name.
            File.Copy(Picture(name, color), Path.Combine(storeFolder, name));
        }

        MainWindow Start()
        {
            MainWindow window = new MainWindow();
            windows.Add(window);
            // Show is followed by DoEvents so the screen handles its pending messages before the
            // test looks at it.
            window.Show();
            Application.DoEvents();
            return window;
        }

        static T Find<T>(MainWindow window, string name) where T : Control
        {
            // Searches the whole control tree under the screen by control Name and takes the first
            // match; a wrong name throws rather than returning null.
            return (T) window.screen.Controls.Find(name, true)[0];
        }

        static void Drop(PicViewer viewer, IDataObject data)
        {
            // OnDragDrop is protected; invoking it hands the data straight to the viewer's
            // DragDrop handlers with Copy as the effect.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(viewer, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
        }

        static void DropFiles(PicViewer viewer, params string[] files)
        {
            Drop(viewer, new DataObject(DataFormats.FileDrop, files));
        }

        static void Select(PicViewer viewer, int index)
        {
            // Setting Selected raises no event if the item is already selected. DoEvents lets
            // SelectedIndexChanged reach PicViewer, which sets CurrentIndex and raises
            // IndexChanged.
            viewer.Items[index].Selected = true;
            Application.DoEvents();
        }

        static void Wait(int milliseconds)
        {
            // Sleeps in 20 ms steps while pumping messages, so Forms timers keep ticking; a single
            // long Sleep would hold them back until it ended.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        string[] Wallpapers()
        {
            string log = Path.Combine(folder, "wallpaper.log");
            // No log file means no wallpaper has been set yet.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        static Color Pixel(string bitmapPath, int x, int y)
        {
            // The bitmap is disposed at once, releasing its file so the screen can overwrite that
            // file on a later change.
            using (Bitmap bitmap = new Bitmap(bitmapPath))
            {
                return bitmap.GetPixel(x, y);
            }
        }

        static void AssertColor(Color expected, Color actual)
        {
            // Colours are compared by ARGB value because Color equality also compares names, so
            // Color.Red would not equal the same colour read from a pixel.
            Assert.Equal(expected.ToArgb(), actual.ToArgb());
        }

        [Fact]
        public void StartLoadsStoredPicturesAndSettings()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(MainFolder, "2.png", Color.Blue);
            Store(SecFolder, "1.png", Color.Green);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(SettingsFile)));
            // Five minutes, index 0, rotation on, shuffle on, different images off.
            File.WriteAllLines(SettingsFile, new[] { "5", "0", "True", "True", "False" });

            MainWindow window = Start();

            Assert.Equal("More Than One Display", window.Text);
            Assert.Equal(window.screen.Size, window.ClientSize);
            PicViewer main = Find<PicViewer>(window, "firstMonImgs");
            Assert.Equal(new[] { Path.Combine(MainFolder, "1.png"), Path.Combine(MainFolder, "2.png") }, main.ImagePaths);
            Assert.Equal(1, Find<PicViewer>(window, "secMonImgs").Count);
            Assert.True(Find<CheckBox>(window, "changeImg").Checked);
            Assert.True(Find<CheckBox>(window, "shuffle").Checked);
            Assert.False(Find<CheckBox>(window, "difImagesMon").Checked);
            Assert.Equal(5, Find<NumericUpDown>(window, "trackBar1").Value);
            // The change time is in minutes: 5 * 60 * 1000 gives 300000 ms.
            Assert.Equal(5 * 60 * 1000, window.screen.changeTimer.Interval);
            Assert.True(window.screen.changeTimer.Enabled);
            // The caption is Crimson because the two lists differ in length, two main pictures
            // against one second picture.
            Assert.Equal(Color.Crimson, Find<Label>(window, "label2").ForeColor);
        }

        [Fact]
        public void DoneSavesTheChoicesAndClosesTheWindow()
        {
            MainWindow window = Start();
            Find<CheckBox>(window, "changeImg").Checked = true;
            Find<CheckBox>(window, "difImagesMon").Checked = true;
            Find<NumericUpDown>(window, "trackBar1").Value = 12;

            // button2 saves and closes the window. The file then reads 12 minutes, index 0,
            // rotation on, shuffle off and different images on, and a second window reads the same
            // choices back.
            Find<Button>(window, "button2").PerformClick();
            Application.DoEvents();

            Assert.False(window.Visible);
            Assert.Equal(new[] { "12", "0", "True", "False", "True" }, File.ReadAllLines(SettingsFile).Take(5));

            MainWindow next = Start();
            Assert.True(Find<CheckBox>(next, "changeImg").Checked);
            Assert.False(Find<CheckBox>(next, "shuffle").Checked);
            Assert.True(Find<CheckBox>(next, "difImagesMon").Checked);
            Assert.Equal(12, Find<NumericUpDown>(next, "trackBar1").Value);
        }

        [Fact]
        public void DroppedFilesAndLinksAreCopiedIntoTheMainDisplayAsTheNextNumbers()
        {
            MainWindow window = Start();
            PicViewer main = Find<PicViewer>(window, "firstMonImgs");

            // Dropped files are copied into the main folder, each renamed to the next number and
            // keeping its own extension. So a.png, b.jpg and the linked c.png become 1.png, 2.jpg
            // and 3.png.
            DropFiles(main, Picture("a.png", Color.Red), Picture("b.jpg", Color.Blue));
            // A file URI dropped as plain text is taken as a dropped file.
            Drop(main, new DataObject(new Uri(Picture("c.png", Color.Green)).AbsoluteUri));

            Assert.Equal(new[] { "1.png", "2.jpg", "3.png" }, Directory.GetFiles(MainFolder).Select(Path.GetFileName).OrderBy(x => x));
            Assert.Equal(3, main.Count);
            // The third image is green, so the linked picture was loaded in drop order.
            AssertColor(Color.Green, ((Bitmap) main.images[2]).GetPixel(5, 5));
            Assert.Equal(Color.Crimson, Find<Label>(window, "label2").ForeColor);
        }

        [Fact]
        public void DroppedFilesGoIntoTheSecondDisplayAndEqualListsTurnTheCaptionWhite()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(MainFolder, "2.png", Color.Red);
            MainWindow window = Start();
            PicViewer second = Find<PicViewer>(window, "secMonImgs");

            // The second folder numbers on past the main folder's highest number: with main
            // holding 1 and 2, the two drops become 3.png and 4.jpg.
            DropFiles(second, Picture("x.png", Color.Blue));
            // One second picture against two main ones keeps the caption Crimson; the next drop
            // evens the counts and turns it White.
            Assert.Equal(Color.Crimson, Find<Label>(window, "label2").ForeColor);
            Drop(second, new DataObject(new Uri(Picture("y.jpg", Color.Blue)).AbsoluteUri));

            Assert.Equal(new[] { "3.png", "4.jpg" }, Directory.GetFiles(SecFolder).Select(Path.GetFileName).OrderBy(x => x));
            Assert.Equal(2, second.Count);
            Assert.Equal(Color.White, Find<Label>(window, "label2").ForeColor);
        }

        [Fact]
        public void NumberingNeverReusesANumberTheSecondFolderHolds()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(SecFolder, "4.png", Color.Blue);
            MainWindow window = Start();

            // The second folder takes one past the highest number in either folder, 4 here, so it
            // gets 5.png. The main drop then gets 2.png, which neither folder holds.
            DropFiles(Find<PicViewer>(window, "secMonImgs"), Picture("y.png", Color.Green));
            DropFiles(Find<PicViewer>(window, "firstMonImgs"), Picture("z.png", Color.Green));

            Assert.True(File.Exists(Path.Combine(SecFolder, "5.png")));
            Assert.True(File.Exists(Path.Combine(MainFolder, "2.png")));
        }

        [Fact]
        public void SelectingAMainThumbnailShowsThePairAndEnablesTheButtons()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(SecFolder, "1.png", Color.Blue);
            MainWindow window = Start();
            PictureBox left = Find<PictureBox>(window, "pictureBox1");
            PictureBox right = Find<PictureBox>(window, "pictureBox2");
            Assert.False(Find<Button>(window, "button4").Enabled);

            // With different images off, both preview boxes show the main picture at the selected
            // index.
            Select(Find<PicViewer>(window, "firstMonImgs"), 0);

            AssertColor(Color.Red, ((Bitmap) left.BackgroundImage).GetPixel(5, 5));
            AssertColor(Color.Red, ((Bitmap) right.BackgroundImage).GetPixel(5, 5));
            Assert.True(Find<Button>(window, "button4").Enabled);
            Assert.True(Find<Button>(window, "button5").Enabled);

            Find<CheckBox>(window, "difImagesMon").Checked = true;
            // The item is deselected first because selecting it again would raise no event. With
            // different images on, the right box shows the second list's picture at the same
            // index.
            Find<PicViewer>(window, "firstMonImgs").Items[0].Selected = false;
            Select(Find<PicViewer>(window, "firstMonImgs"), 0);

            AssertColor(Color.Red, ((Bitmap) left.BackgroundImage).GetPixel(5, 5));
            AssertColor(Color.Blue, ((Bitmap) right.BackgroundImage).GetPixel(5, 5));
        }

        [Fact]
        public void TestBackgroundPutsTheMainPictureOnThePrimaryScreenForFiveSeconds()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(SecFolder, "1.png", Color.Blue);
            MainWindow window = Start();
            Find<CheckBox>(window, "difImagesMon").Checked = true;
            Select(Find<PicViewer>(window, "firstMonImgs"), 0);
            Button test = Find<Button>(window, "button4");

            // button4 puts the selected pair up as a trial: the composed bitmap is set as the
            // wallpaper and the button offers to keep it.
            test.PerformClick();

            Assert.Equal("Keep Background", test.Text);
            Assert.Equal(new[] { "20 " + Composed }, Wallpapers());
            Assert.Equal(new Size(1824, 768), Image.FromFile(Composed).Size);
            // x = 10 samples the left half, which holds the red main picture; x = 1030 samples the
            // right half, which holds the blue second picture.
            AssertColor(Color.Red, Pixel(Composed, 10, 10));
            AssertColor(Color.Blue, Pixel(Composed, 1030, 10));

            // A fresh folder had no wallpaper before, so none comes back.
            Wait(6500);
            // The trial lasts five seconds; waiting 6500 ms gives the timer time to end it.
            Assert.Equal("Test Background", test.Text);
            Assert.Single(Wallpapers());
        }

        [Fact]
        public void TheEarlierWallpaperComesBackUnlessItIsKept()
        {
            Store(MainFolder, "1.png", Color.Red);
            // A yellow earlier composition already sits where the trial writes its own.
            File.Copy(Picture("earlier.png", Color.Yellow), Composed);
            MainWindow window = Start();
            Select(Find<PicViewer>(window, "firstMonImgs"), 0);
            Button test = Find<Button>(window, "button4");

            test.PerformClick();
            // With different images off, the trial puts the main picture in both halves, so x =
            // 1030 is red as well.
            AssertColor(Color.Red, Pixel(Composed, 1030, 10));
            Wait(6500);

            // When the trial ends, the earlier yellow bitmap is back, and the last wallpaper set
            // is DefaultBackgroundTEMP.bmp in the same folder.
            AssertColor(Color.Yellow, Pixel(Composed, 10, 10));
            Assert.Equal("20 " + Data + @"\DefaultBackgroundTEMP.bmp", Wallpapers().Last());

            // The second click, on Keep Background, keeps the trial, so after the wait the red
            // composition stays and the button text resets.
            test.PerformClick();
            test.PerformClick();
            Wait(6500);

            Assert.Equal("Test Background", test.Text);
            AssertColor(Color.Red, Pixel(Composed, 10, 10));
        }

        [Fact]
        public void DeleteBackgroundRemovesTheSelectedPairAndItsFiles()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(MainFolder, "2.png", Color.Blue);
            Store(SecFolder, "1.png", Color.Green);
            MainWindow window = Start();
            PicViewer main = Find<PicViewer>(window, "firstMonImgs");
            // Main holds two pictures and second holds one, so the delete below is refused.
            Select(main, 0);

            // Lists of different length are left alone.
            Find<Button>(window, "button5").PerformClick();
            Assert.Equal(2, main.Count);

            // This drop brings the second list to two, as 3.png.
            DropFiles(Find<PicViewer>(window, "secMonImgs"), Picture("s.png", Color.Yellow));
            Select(main, 0);
            // Deleting index 0 removes that pair from both lists and both folders: main 1.png and
            // second 1.png go, leaving main 2.png and second 3.png.
            Find<Button>(window, "button5").PerformClick();

            Assert.Equal(new[] { Path.Combine(MainFolder, "2.png") }, main.ImagePaths);
            Assert.Equal(new[] { Path.Combine(SecFolder, "3.png") }, Find<PicViewer>(window, "secMonImgs").ImagePaths);
            Assert.Equal(new[] { Path.Combine(MainFolder, "2.png") }, Directory.GetFiles(MainFolder));
            Assert.Equal(new[] { Path.Combine(SecFolder, "3.png") }, Directory.GetFiles(SecFolder));
        }

        [Fact]
        public void RemoveAllPicsEmptiesTheSecondListAndTurnsTheCaptionCrimson()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(MainFolder, "2.png", Color.Red);
            Store(SecFolder, "1.png", Color.Red);
            Store(SecFolder, "2.png", Color.Blue);
            MainWindow window = Start();
            Assert.Equal(2, Find<PicViewer>(window, "secMonImgs").Count);
            Assert.Equal(Color.White, Find<Label>(window, "label2").ForeColor);

            // The first item of the caption's context menu removes every second picture along with
            // its file.
            Find<Label>(window, "label2").ContextMenuStrip.Items[0].PerformClick();

            Assert.Equal(0, Find<PicViewer>(window, "secMonImgs").Count);
            Assert.Equal(Color.Crimson, Find<Label>(window, "label2").ForeColor);
            Assert.Empty(Directory.GetFiles(SecFolder));

            // Rotation with different images no longer finds the removed pictures.
            Find<CheckBox>(window, "difImagesMon").Checked = true;
            // changeTimer_Tick is public, so it is called directly instead of waiting minutes for
            // the timer.
            window.screen.changeTimer_Tick(null, null);
            Assert.Empty(Wallpapers());
        }

        [Fact]
        public void RotationShowsThePicturesInOrderAndWraps()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(MainFolder, "2.png", Color.Blue);
            MainWindow window = Start();
            Find<CheckBox>(window, "changeImg").Checked = true;

            for (int i = 0; i < 3; i++)
            {
                // With different images off, each tick sets the next main picture itself as the
                // wallpaper and wraps after the last one: 1, 2, then 1 again.
                window.screen.changeTimer_Tick(null, null);
            }

            Assert.Equal(new[] { "1.png", "2.png", "1.png" }.Select(x => "20 " + Path.Combine(MainFolder, x)), Wallpapers());
        }

        [Fact]
        public void ShuffleShowsEveryPictureOnceBeforeAnyRepeats()
        {
            foreach (string storeFolder in new[] { MainFolder, SecFolder })
            {
                Store(storeFolder, "1.png", Color.Red);
                Store(storeFolder, "2.png", Color.Blue);
                Store(storeFolder, "3.png", Color.Green);
            }
            MainWindow window = Start();
            Find<CheckBox>(window, "changeImg").Checked = true;
            Find<CheckBox>(window, "shuffle").Checked = true;

            // Six ticks over three pictures: each run of three must show all three.
            for (int i = 0; i < 6; i++)
            {
                window.screen.changeTimer_Tick(null, null);
            }

            string[] shown = Wallpapers();
            Assert.Equal(3, shown.Take(3).Distinct().Count());
            Assert.Equal(3, shown.Skip(3).Distinct().Count());

            // After a full round a deleted picture leaves a shorter list, and the next tick still
            // finds one to show.
            Select(Find<PicViewer>(window, "firstMonImgs"), 0);
            Find<Button>(window, "button5").PerformClick();
            // The tick runs on a background thread so that, if it never returns, the five-second
            // Join fails the test without keeping the process alive.
            Thread tick = new Thread(() => window.screen.changeTimer_Tick(null, null)) { IsBackground = true };
            tick.Start();
            Assert.True(tick.Join(5000));
            // Six earlier lines plus one from this tick.
            Assert.Equal(7, Wallpapers().Length);
        }

        [Fact]
        public void RotationWithDifferentImagesComposesEachPairInTurn()
        {
            Store(MainFolder, "1.png", Color.Red);
            Store(MainFolder, "2.png", Color.Blue);
            Store(SecFolder, "1.png", Color.Green);
            Store(SecFolder, "2.png", Color.Yellow);
            MainWindow window = Start();
            Find<CheckBox>(window, "difImagesMon").Checked = true;

            // With different images on, each tick composes main picture i beside second picture i,
            // sets the composed file and moves on to the next pair.
            window.screen.changeTimer_Tick(null, null);
            AssertColor(Color.Red, Pixel(Composed, 10, 10));
            AssertColor(Color.Green, Pixel(Composed, 1030, 10));

            window.screen.changeTimer_Tick(null, null);
            AssertColor(Color.Blue, Pixel(Composed, 10, 10));
            AssertColor(Color.Yellow, Pixel(Composed, 1030, 10));
            Assert.Equal(new[] { "20 " + Composed, "20 " + Composed }, Wallpapers());
        }

        [Fact]
        public void HostArgumentsSaveAndPauseStopsAndRestartsTheTimers()
        {
            MainWindow window = Start();
            Find<CheckBox>(window, "shuffle").Checked = true;

            window.screen.SendArguments(new List<string> { "Save" });
            Assert.Equal("True", File.ReadAllLines(SettingsFile)[3]);

            window.screen.Pause(true);
            Assert.False(window.screen.changeTimer.Enabled);
            // Pause(false) restarts the timer only when rotation is on; with changeImg unchecked,
            // the timer stays stopped.
            window.screen.Pause(false);
            Assert.False(window.screen.changeTimer.Enabled);

            Find<CheckBox>(window, "changeImg").Checked = true;
            window.screen.Pause(true);
            Assert.False(window.screen.changeTimer.Enabled);
            window.screen.Pause(false);
            Assert.True(window.screen.changeTimer.Enabled);
        }

        [Fact]
        public void ChangeTimeCannotGoBelowOneMinute()
        {
            MainWindow window = Start();
            NumericUpDown changeTime = Find<NumericUpDown>(window, "trackBar1");

            // The change time stops at 1 minute: from 3, three Down presses give 2, 1 and 1, and
            // the interval follows as 60000 ms.
            changeTime.Value = 3;
            changeTime.DownButton();
            changeTime.DownButton();
            changeTime.DownButton();

            Assert.Equal(1, changeTime.Value);
            Assert.Equal(60000, window.screen.changeTimer.Interval);
        }

        [Fact]
        public void BoundsUtilitiesSetsTheWallpaperGrowsBoundsAndMakesFolders()
        {
            BoundsUtilities utilities = new BoundsUtilities();

            utilities.SetImage("picture.bmp");
            utilities.MakeSureItIsReal("made");

            Assert.Equal(new[] { "20 picture.bmp" }, Wallpapers());
            Assert.True(Directory.Exists("made"));
            // AddBounds returns the smallest rectangle covering both screens. Two 1920-wide
            // screens side by side give 3840. A 1280-wide screen at x = -1280 gives left -1280 and
            // width 1920 + 1280 = 3200, with height the larger 1080.
            Assert.Equal(new Rectangle(0, 0, 3840, 1080), BoundsUtilities.AddBounds(new Rectangle(0, 0, 1920, 1080), new Rectangle(1920, 0, 1920, 1080)));
            Assert.Equal(new Rectangle(-1280, 0, 3200, 1080), BoundsUtilities.AddBounds(new Rectangle(0, 0, 1920, 1080), new Rectangle(-1280, 0, 1280, 1024)));
        }

        [Fact]
        public void SettingsKeepTheirDefaultsFromAShortOrBrokenLineOn()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(SettingsFile)));
            // Only the change time is present, so every other setting keeps its default: index 0
            // and hot key "8 N".
            File.WriteAllLines(SettingsFile, new[] { "7" });
            SettingsCollection shortFile = new SettingsCollection("DualSettings");
            shortFile.LoadSettings();

            // Reading stops at the first line that does not parse. The lines before it still
            // apply, but "maybe" leaves canChange false, and the "True" after it is never read, so
            // shuffle stays false.
            File.WriteAllLines(SettingsFile, new[] { "7", "2", "maybe", "True" });
            SettingsCollection brokenFile = new SettingsCollection("DualSettings");
            brokenFile.LoadSettings();

            Assert.Equal(7, shortFile.changeTime);
            Assert.Equal(0, shortFile.currentIndex);
            Assert.Equal("8 N", shortFile.nextPicHotKey);
            Assert.Equal(2, brokenFile.currentIndex);
            Assert.False(brokenFile.canChange);
            Assert.False(brokenFile.shuffle);
        }
    }
}
