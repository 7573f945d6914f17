/*
 * Drives TwistBar, TwistBox, the XMLTV reader and WallpaperState directly, with no form shown.
 * Clicks and key presses reach the controls by invoking their protected handlers through
 * reflection. The listings tests write a small document to a temporary file and wait for the
 * reader's Done event before scanning, because reading finishes on another thread. Show times are
 * checked against today's date at the listed clock time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using TV_Guide_UF;
using UseFulGUI;
using WallPaper;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TwistBar, TwistBox, the listings parser and the saved wallpaper state, as a caller uses them.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Two channels, each with three display names (number, number with call sign, call sign),
        /// and three programmes: two back to back on the first channel and one on the second. The
        /// single-programme test cuts this text just before the second programme.
        /// </summary>
        const string Listings =
            "<?xml version=\"1.0\"?>\n<tv>\n" +
            "  <channel id=\"D2_WXYZ\">\n    <display-name>2</display-name>\n    <display-name>2 WXYZ</display-name>\n    <display-name>WXYZ</display-name>\n  </channel>\n" +
            "  <channel id=\"D11_WTEN\">\n    <display-name>11</display-name>\n    <display-name>11 WTEN</display-name>\n    <display-name>WTEN</display-name>\n  </channel>\n" +
            "  <programme start=\"20261214200000 +0000\" stop=\"20261214203000 +0000\" channel=\"D2_WXYZ\">\n    <title>News</title>\n    <sub-title>Monday</sub-title>\n    <desc>Stories.</desc>\n  </programme>\n" +
            "  <programme start=\"20261214203000 +0000\" stop=\"20261214210000 +0000\" channel=\"D2_WXYZ\">\n    <title>Quiz</title>\n    <sub-title>Round Two</sub-title>\n    <desc>Prizes.</desc>\n  </programme>\n" +
            "  <programme start=\"20261214200000 +0000\" stop=\"20261214203000 +0000\" channel=\"D11_WTEN\">\n    <title>Weather</title>\n    <sub-title>Cold Front</sub-title>\n    <desc>Snow.</desc>\n  </programme>\n" +
            "</tv>\n";

        /// <summary>
        /// Shows read from a listing land on the current date at the file's clock time, so expected
        /// times are built from today at 20:00.
        /// </summary>
        static readonly DateTime Eight = DateTime.Today.AddHours(20);

        /// <summary>
        /// OnClick is protected, so reflection raises the Click event as a user click would,
        /// without a visible form.
        /// </summary>
        static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Returns only after Done fires, and fails if it does not come within ten seconds. Done's
        /// sender is the whole file text, which is compared with what was written before the
        /// temporary file is deleted.
        /// </summary>
        static XMLTV Load(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            XMLTV listings = new XMLTV(path);
            ManualResetEvent done = new ManualResetEvent(false);
            string sent = null;
            // Done comes from the reader's worker, so the handler only records the sender and
            // releases the wait below.
            listings.Done += (sender, e) => { sent = (string) sender; done.Set(); };

            listings.LookForStuff();

            Assert.True(done.WaitOne(10000));
            Assert.Equal(text, sent);
            File.Delete(path);
            return listings;
        }

        [Fact]
        public void TwistBarLaysCaptionsOutLeftToRightAndSelectsTheOneClicked()
        {
            TwistBar bar = new TwistBar();
            bar.ClearItems();
            bar.AddItem("One");
            bar.AddItem("Two");
            bar.AddItem("Three");
            object clicked = null;
            bar.ItemClicked += (sender, e) => clicked = sender;

            // Clicking the second caption must select index 1 and raise ItemClicked with that
            // caption's control as sender.
            Click(bar.Items[1]);

            // Captions start 10 pixels from the left edge, with 7 pixels between one caption's
            // right edge and the next one's left edge.
            Assert.Equal(10, bar.Items[0].Left);
            Assert.Equal(bar.Items[0].Right + 7, bar.Items[1].Left);
            Assert.Equal(bar.Items[1].Right + 7, bar.Items[2].Left);
            Assert.Equal(1, bar.CurrentSelected);
            Assert.Same(bar.Items[1], clicked);

            // Normal colours only the selected caption; the unselected ones stay DimGray.
            bar.Normal = Color.Red;
            Assert.Equal(Color.Red, bar.Items[1].ForeColor);
            Assert.Equal(Color.DimGray, bar.Items[0].ForeColor);

            // Renaming and changing the font both lay the captions out again, so the 7-pixel gap
            // still holds after the first caption grows.
            bar.ChangeName(0, "A much longer first caption");
            Assert.Equal(0, bar.IndexOf("A much longer first caption"));
            Assert.Equal(bar.Items[0].Right + 7, bar.Items[1].Left);
            bar.ChangeFont(new Font(FontFamily.GenericSansSerif, 8F));
            Assert.Equal(bar.Items[0].Right + 7, bar.Items[1].Left);
        }

        [Fact]
        public void TwistBarSelectsTheFirstCaptionWithTheClickedTextAndIgnoresAnIndexOutOfRange()
        {
            // No ClearItems here: a new bar already holds one caption, so the two added captions
            // sit at indices 1 and 2.
            TwistBar bar = new TwistBar();
            bar.AddItem("Same");
            bar.AddItem("Same");

            // Both captions read "Same", and clicking the one at index 2 selects index 1, the
            // first caption with that text.
            Click(bar.Items[2]);
            Assert.Equal(1, bar.CurrentSelected);

            // With three captions, indices 3 and -1 are out of range and leave the selection at 2.
            bar.ChangeHighlightedItem(2);
            bar.ChangeHighlightedItem(3);
            bar.ChangeHighlightedItem(-1);
            Assert.Equal(2, bar.CurrentSelected);
            Assert.Equal(-1, bar.IndexOf("Other"));
        }

        static List<TwistBoxItem> Items(int count)
        {
            // Each item is 40 pixels high, so stacked items sit 40 pixels apart.
            return Enumerable.Range(0, count).Select(i => new TwistBoxItem { Height = 40 }).ToList();
        }

        [Fact]
        public void TwistBoxStacksItemsTopToBottom()
        {
            TwistBox box = new TwistBox();
            List<TwistBoxItem> items = Items(3);

            box.AddRange(items);

            Assert.Equal(new[] { 0, 40, 80 }, items.Select(x => x.Top));
            // Every item is made 20 pixels narrower than the box.
            Assert.All(items, x => Assert.Equal(box.Width - 20, x.Width));
            Assert.Equal(items, box.Controls.Cast<Control>());

            // After ClearItems, stacking starts again from the top, at 0.
            box.ClearItems();
            box.AddItems(items[2]);
            Assert.Equal(0, items[2].Top);
            Assert.Single(box.Controls);
        }

        static void PressKey(Control control, Keys key)
        {
            // OnPreviewKeyDown is protected; invoking it hands the key to the box as if it had
            // been pressed.
            typeof(Control).GetMethod("OnPreviewKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new PreviewKeyDownEventArgs(key) });
        }

        [Fact]
        public void TwistBoxPagesSixtyItemsAtATimeWithinItsPages()
        {
            // A page holds 60 items. With 300 items and three pages, page 0 is items 0-59, page 1
            // is 60-119 and page 2 is 120-179. NextPage stops at page 2 and PrePage stops at page
            // 0.
            TwistBox box = new TwistBox();
            List<TwistBoxItem> items = Items(300);
            box.AddRange(items);
            box.NumberOfPages = 3;
            Assert.Equal(255, box.Controls.Count);

            box.NextPage();
            Assert.Equal(items.Skip(60).Take(60), box.Controls.Cast<Control>());
            box.NextPage();
            box.NextPage();
            Assert.Equal(items.Skip(120).Take(60), box.Controls.Cast<Control>());
            box.PrePage();
            box.PrePage();
            box.PrePage();
            Assert.Equal(items.Take(60), box.Controls.Cast<Control>());

            box.NextPage();
            // Left goes back one page, as PrePage does.
            PressKey(box, Keys.Left);
            Assert.Equal(items.Take(60), box.Controls.Cast<Control>());

            // The Right key pages on without stopping the user at a message box.
            bool interrupted = false;
            // If Right opened a modal message box, PressKey would not return until that box
            // closed. A Forms timer still ticks inside a modal loop, so this one closes every open
            // form after 500 ms and records that it had to.
            System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer { Interval = 500 };
            watch.Tick += (sender, e) => { interrupted = true; watch.Stop(); Application.OpenForms.Cast<Form>().ToList().ForEach(x => x.Close()); };
            watch.Start();
            PressKey(box, Keys.Right);
            watch.Stop();
            Assert.False(interrupted);
            Assert.Equal(items.Skip(60).Take(60), box.Controls.Cast<Control>());

            box.NextPage();
            box.ClearItems();
            // 70 items over two pages leave a short last page, so NextPage shows only the last 10
            // items.
            List<TwistBoxItem> refill = Items(70);
            box.AddRange(refill);
            box.NumberOfPages = 2;
            box.NextPage();
            Assert.Equal(refill.Skip(60), box.Controls.Cast<Control>());
        }

        [Fact]
        public void ListingsGiveTheChannelsAndEachChannelsShowsInTurn()
        {
            XMLTV listings = Load(Listings);

            List<Channel> channels = listings.ScanForChannelsNumbers();
            List<TvShow> shows = listings.ScanForTvShows();

            // Number is the first display name, and NetWork keeps the leading space that follows
            // the number in the second display name.
            Assert.Equal(new[] { "2", "11" }, channels.Select(x => x.Number));
            Assert.Equal(new[] { " WXYZ", " WTEN" }, channels.Select(x => x.NetWork));
            Assert.Equal(new[] { "News", "Quiz", "Weather" }, shows.Select(x => x.ShowName));
            Assert.Equal(new[] { "Monday", "Round Two", "Cold Front" }, shows.Select(x => x.EposiodeName));
            Assert.Equal(new[] { "Stories.", "Prizes.", "Snow." }, shows.Select(x => x.Description));
            // A show's Channel is the integer channel number, not the channel id from the
            // programme tag.
            Assert.Equal(new[] { 2, 2, 11 }, shows.Select(x => x.Channel));
            Assert.Equal(new[] { Eight, Eight.AddMinutes(30), Eight }, shows.Select(x => x.StartTime));
            Assert.Equal(new[] { Eight.AddMinutes(30), Eight.AddMinutes(60), Eight.AddMinutes(30) }, shows.Select(x => x.EndTime));
        }

        /// <summary>
        /// Stands for the caller's thread: runs what a background worker hands back at once and
        /// keeps the error that it throws.
        /// </summary>
        class CallerContext : SynchronizationContext
        {
            /// <summary>
            /// Set from whatever the posted callback throws; the test polls this field.
            /// </summary>
            public Exception Error;

            /// <summary>
            /// A worker started under this context reports back through Post. Running the callback
            /// inline lets the test see the result without a message loop.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                try
                {
                    d(state);
                }
                catch (Exception e)
                {
                    // Post is called on the worker's thread, so a rethrow would not reach the
                    // test; the error is kept for the polling loop below.
                    Error = e;
                }
            }
        }

        [Fact]
        public void AMissingListingsFileIsReportedOnTheCallersThread()
        {
            // Only LookForStuff runs under caller. The assert expects the error to come back
            // through caller even after the previous context has been restored.
            SynchronizationContext before = SynchronizationContext.Current;
            CallerContext caller = new CallerContext();
            SynchronizationContext.SetSynchronizationContext(caller);
            new XMLTV(Path.Combine(Path.GetTempPath(), "missing-listings.xml")).LookForStuff();
            SynchronizationContext.SetSynchronizationContext(before);

            // The file is read on another thread, so this polls every 20 ms for up to ten seconds.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (caller.Error == null && DateTime.Now < end)
            {
                Thread.Sleep(20);
            }
            Assert.IsType<FileNotFoundException>(caller.Error);
        }

        [Fact]
        public void ASingleProgrammeIsReadWithoutTheTagsAfterIt()
        {
            // Cutting the text before the second programme's start tag and closing the document
            // again leaves exactly one programme.
            XMLTV listings = Load(Listings.Substring(0, Listings.IndexOf("  <programme start=\"20261214203000")) + "</tv>\n");

            TvShow show = Assert.Single(listings.ScanForTvShows());
            // FindMainTag returns one string per channel element, each ending at its own closing
            // tag. So the first string holds nothing of the second channel, and the second holds
            // nothing of the programme after it.
            List<string> mainTags = listings.FindMainTag("channel");

            Assert.Equal("News", show.ShowName);
            Assert.DoesNotContain("WTEN", mainTags[0]);
            Assert.DoesNotContain("programme", mainTags[1]);
        }

        [Fact]
        public void ShowTimesLastAtLeastHalfAnHourAndMissingTagsAreNamed()
        {
            // The end time is the third argument plus the listed span, and spans under thirty
            // minutes are raised to thirty. From 20:00 to 20:10 ends at 20:30, from 20:00 to 21:30
            // ends at 21:30, and 23:30 to 00:30 the next day ends one hour after the start. The
            // first assert also shows that the start is the third argument.
            List<DateTime> times = XMLTV.ConvertToTime("20261214200000", "20261214201000", Eight);
            XMLTV listings = new XMLTV("unused.xml");

            Assert.Equal(new[] { Eight, Eight.AddMinutes(30) }, times);
            Assert.Equal(Eight.AddMinutes(90), XMLTV.ConvertToTime("20261214200000", "20261214213000", Eight)[1]);
            Assert.Equal(Eight.AddMinutes(60), XMLTV.ConvertToTime("20261214233000", "20261215003000", Eight)[1]);
            // A missing sub-tag gives the single placeholder "No desc" rather than an empty list.
            Assert.Equal(new[] { "No desc" }, listings.FindSubTags("<programme><title>News</title></programme>", "desc"));
        }

        [Fact]
        public void WallpaperStateIsSavedAndLoadedUnderItsKeys()
        {
            // canChange is never set here, so it must come back false.
            WallpaperState state = new WallpaperState();
            state.firstPaths.Add("1.png");
            state.secPaths.Add("2.png");
            state.changeTime = 12;
            state.shuffle = true;
            state.startOnStartUp = true;
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();

            // The state goes through BinaryFormatter, so each field must come back under the key
            // it was saved with.
            formatter.Serialize(stream, state);
            stream.Position = 0;
            WallpaperState loaded = (WallpaperState) formatter.Deserialize(stream);

            Assert.Equal(new[] { "1.png" }, loaded.firstPaths);
            Assert.Equal(new[] { "2.png" }, loaded.secPaths);
            Assert.Equal(12, loaded.changeTime);
            Assert.True(loaded.shuffle);
            Assert.False(loaded.canChange);
            Assert.True(loaded.startOnStartUp);
        }

        [Fact]
        public void WallpaperStateSavedWithoutStartOnLoadsWithItOff()
        {
            // Holds these seven keys and none for startOnStartUp. The deserializing constructor
            // must then load startOnStartUp as false rather than fail.
            SerializationInfo info = new SerializationInfo(typeof(WallpaperState), new FormatterConverter());
            info.AddValue("BasePath", new List<string>());
            info.AddValue("FImages", new List<string> { "1.png" });
            info.AddValue("SImages", new List<string>());
            // Time is read into changeTime, and DifImages into diffImagesMon.
            info.AddValue("Time", 5);
            info.AddValue("Change", true);
            info.AddValue("Shuffle", false);
            info.AddValue("DifImages", true);

            WallpaperState loaded = new WallpaperState(info, new StreamingContext());

            Assert.Equal(5, loaded.changeTime);
            Assert.True(loaded.diffImagesMon);
            Assert.False(loaded.startOnStartUp);
        }
    }
}
