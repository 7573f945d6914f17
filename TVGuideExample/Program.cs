/*
 * Shows a listings file as a TV guide, reading the file named by the first command-line argument.
 * When the window loads it starts XMLTV reading the file. Once reading is done, it fills a
 * TwistBar with one caption per channel. Clicking a caption fills a TwistBox with that channel's
 * shows, one 30-pixel row each with start and end time, title and episode name. The channel list
 * and the bar's captions must stay in the same order, because a click is matched to its channel by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TV_Guide_UF;
using UseFulGUI;

namespace TVGuideExample
{
    /// <summary>
    /// Loads a listings file with XMLTV, shows its channels as TwistBar captions and lists the
    /// shows of the channel clicked in a TwistBox.
    /// </summary>
    public class GuideWindow : Form
    {
        private TwistBar channelBar = new TwistBar();
        private TwistBox showBox = new TwistBox();
        private XMLTV listings;
        private List<Channel> channels = new List<Channel>();
        private List<TvShow> shows = new List<TvShow>();

        public GuideWindow(string listingsPath)
        {
            Text = "TV Guide";
            ClientSize = new Size(640, 480);
            // A new TwistBar already holds one caption, so it is cleared first; otherwise every
            // caption would sit one place after its channel in the list.
            channelBar.ClearItems();
            channelBar.ItemClicked += channelBar_ItemClicked;
            showBox.Location = new Point(0, 50);
            showBox.Size = new Size(640, 430);
            showBox.ShowScrollBar = true;
            Controls.Add(channelBar);
            Controls.Add(showBox);

            listings = new XMLTV(listingsPath);
            listings.Done += listings_Done;
            Load += GuideWindow_Load;
        }

        private void GuideWindow_Load(object sender, EventArgs e)
        {
            listings.LookForStuff();
        }

        /// <summary>
        /// Done is raised on XMLTV's worker thread, so the captions are added on the window's.
        /// </summary>
        private void listings_Done(object sender, EventArgs e)
        {
            BeginInvoke(new Action(ShowChannels));
        }

        private void ShowChannels()
        {
            channels = listings.ScanForChannelsNumbers();
            shows = listings.ScanForTvShows();

            foreach (Channel channel in channels)
            {
                // No separator is added because NetWork keeps its own leading space: Number "2"
                // and NetWork " WXYZ" give the caption "2 WXYZ".
                channelBar.AddItem(channel.Number + channel.NetWork);
            }
        }

        private void channelBar_ItemClicked(object sender, EventArgs e)
        {
            // Channel numbers are text on Channel but integers on TvShow, so the number is
            // converted before the shows are compared with it.
            int number = Convert.ToInt32(channels[channelBar.CurrentSelected].Number);

            showBox.ClearItems();
            foreach (TvShow show in shows)
            {
                if (show.Channel == number)
                {
                    Label label = new Label();
                    label.Text = show.StartTime.ToShortTimeString() + " - " + show.EndTime.ToShortTimeString() + "   " + show.ShowName + ": " + show.EposiodeName;
                    label.Dock = DockStyle.Fill;

                    TwistBoxItem item = new TwistBoxItem();
                    item.Height = 30;
                    item.Controls.Add(label);
                    showBox.AddItems(item);
                }
            }
        }
    }

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new GuideWindow(args[0]));
        }
    }
}
