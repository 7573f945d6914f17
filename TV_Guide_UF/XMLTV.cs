/*
 * Reads an XML listing file into memory on a background thread, then pulls channels and programmes
 * out of the raw text by plain substring searches rather than an XML parser. LookForStuff starts a
 * BackgroundWorker whose ScanDoc reads the whole file into tvList and raises Done. The scan
 * methods read only tvList, so they return empty lists until that has happened. FindMainTag cuts
 * out each element of a given name, FindSubTags collects the text between a child tag pair, and
 * ScanForChannelsNumbers and ScanForTvShows build Channel and TvShow values from those pieces.
 * ConvertToTime turns a programme's start and stop stamps into a slot rounded to half hours.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

namespace TV_Guide_UF
{
    #region Structs

    /// <summary>
    /// Holds data to a channel
    /// </summary>
    public struct Channel
    {
        public string Number;
        public string NetWork;

        public Channel(string number, string network)
        {
            NetWork = network;
            Number = number;
        }

        public override string ToString()
        {
            return NetWork + " is on channel " + Number;
        }
    }

    /// <summary>
    /// Holds data to any given TvShow
    /// </summary>
    public struct TvShow
    {
        /// <summary>
        /// ScanForTvShows fills these with a computed slot, not the file's own times: each
        /// channel's shows are laid back to back from 20:00 today.
        /// </summary>
        public DateTime StartTime;
        public DateTime EndTime;
        public string ShowName;
        public string EposiodeName;
        public string Network;
        public int    Channel;
        public string Description;

        public override string ToString()
        {
            return ShowName + " is on channel " + Channel + " which is about " + Description + "This starts at " + StartTime.ToString() + " and ends at " + EndTime.ToString();
        }
    }
    #endregion
    public class XMLTV
    {
        /// <summary>
        /// ScanDoc raises this on the worker thread with the file text as sender, so a handler must
        /// be attached before LookForStuff runs, or the scan ends with an error that ScanDone
        /// rethrows.
        /// </summary>
        public EventHandler<EventArgs> Done;
        /// <summary>
        /// Raised once per element found by FindMainTag and once per show built by ScanForTvShows;
        /// the sender is a boxed bool that is true only on the first call of that loop.
        /// </summary>
        public EventHandler<EventArgs> LoadingProgrames;
        public EventHandler<EventArgs> ClearProgress;

        private List<Channel> channels = new List<Channel>();
        /// <summary>
        /// Whole text of the file, set by ScanDoc; every scan reads from it, and it stays empty
        /// until the worker has finished reading.
        /// </summary>
        public string  tvList = "";

        private string Xmlpath = "";
        private bool DocIsConverted = false;
        public int Counter = 0;
        /// <summary>
        /// FindMainTag overwrites this with the text length, then ScanForChannelsNumbers overwrites
        /// it with the number of channel elements.
        /// </summary>
        public int MaxThusFar = 0;

        /// <summary>
        /// True only while FindMainTag's loop runs.
        /// </summary>
        public bool MainWhile = false;

        private BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Running total across all FindMainTag calls, never reset here: each cut-out element adds
        /// its length minus one.
        /// </summary>
        public int CustomAdd = 0;

        /// <summary>
        /// Only wires the worker and stores the path; nothing is read until LookForStuff.
        /// </summary>
        public XMLTV(string xmlFilePath)
        {
            worker.DoWork += new DoWorkEventHandler(ScanDoc);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ScanDone);
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            Xmlpath = xmlFilePath;
        }

        /// <summary>
        /// Returns [LastTime, LastTime + 30*n minutes]. n is (minutes from start to end + 5) / 30
        /// using integer division, with a minimum of 1. The hours and minutes are read from
        /// characters 8 to 11, and an end before the start falls on the next day. Example: 200000
        /// and 213000 are 90 minutes apart, 95 / 30 = 3, so the end is 90 minutes later.
        /// Convert.ToInt32 throws if those characters are not digits.
        /// </summary>
        public static List<DateTime> ConvertToTime(string startTime, string endTime, DateTime LastTime)
        {
            List<DateTime> timeList = new List<DateTime>();
            timeList.Add(LastTime);
            int minutesStart = Convert.ToInt32(startTime.Substring(8, 2)) * 60 + Convert.ToInt32(startTime.Substring(10, 2));
            int minutesEnd = Convert.ToInt32(endTime.Substring(8, 2)) * 60 + Convert.ToInt32(endTime.Substring(10, 2));
            
            // Example: 23:30 to 00:15 gives (15 - 1410 + 1440) % 1440 = 45, plus 5 is 50, so one
            // half hour.
            int Minutes = (minutesEnd - minutesStart + 1440) % 1440 + 5;

            int HalfHourCount = Minutes / 30;

            // Example: a 14-minute show gives 19 / 30 = 0, raised here to one half hour.
            if (HalfHourCount == 0) { HalfHourCount = 1; }
            DateTime EndTime = LastTime.AddMinutes(HalfHourCount * 30);
            timeList.Add(EndTime);

            return timeList;
        }

        /// <summary>
        /// Builds one TvShow per programme element, in file order, assuming programmes are grouped
        /// by channel. When the channel differs from the previous programme's, the slot restarts at
        /// 20:00 today; otherwise it continues from the previous show's EndTime, so only each
        /// duration comes from the file. Example: two channel-3 programmes of 60 and 30 minutes get
        /// 20:00–21:00 and 21:00–21:30.
        /// </summary>
        public List<TvShow> ScanForTvShows()
        {
            List<TvShow> Shows = new List<TvShow>();

            List<string> programmes = FindMainTag("programme");

            DateTime StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 20,0,0);
            // Starting at 2 means a first programme on channel 2 takes the i == 0 branch, which
            // gives the same 20:00 start.
            int PrevChannel = 2;
            bool IsFirst = true;
                for (int i = 0; i < programmes.Count; i++)
            {

                TvShow show = new TvShow();

                List<string> pieces = FindSubTags(programmes[i], "channel");

                // The first piece is the opening tag's attribute text with the word channel
                // removed; start, stop and the channel number are all cut from it.
                string header = pieces[0];
                
                // Takes the text after t=" up to two characters before the first '+'. stop does
                // the same after p=", stopping before the second '+'.
                string start = header.Substring(header.IndexOf("t=\"") + 3, (header.IndexOf("+") - 2) - (header.IndexOf("t=\"") + 2));
                string  stop = header.Substring(header.IndexOf("p=\"") + 3, (header.IndexOf("+",header.IndexOf("+") + 2 ) - 2) - (header.IndexOf("p=\"") + 2));

                // Takes the two characters after the first 'D' and drops underscores, so "5_"
                // becomes "5"; any other non-digit makes Convert.ToInt32 throw.
                string number = header.Substring((header.IndexOf("D")+ 1), 2).Replace("_","");

                show.Channel = Convert.ToInt32(number);

                if (PrevChannel == show.Channel)
                {
                    if (i == 0)
                    {
                        show.StartTime = ConvertToTime(start, stop, StartTime)[0];
                        show.EndTime = ConvertToTime(start, stop, StartTime)[1];
                    }
                    else
                    {
                        // Shows[i - 1] is the previous programme because exactly one show is added
                        // per iteration.
                        show.StartTime = ConvertToTime(start, stop, Shows[i - 1].EndTime)[0];
                        show.EndTime = ConvertToTime(start, stop, Shows[i - 1].EndTime)[1];
                    }
                }
                else
                {
                    show.StartTime = ConvertToTime(start, stop, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 20, 0, 0))[0];
                    show.EndTime = ConvertToTime(start, stop, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 20, 0, 0))[1];
                    PrevChannel = show.Channel;
                }
                    // FindSubTags never returns an empty list, so a missing element becomes the
                    // text "No title", "No sub-title" or "No desc".
                    show.ShowName = FindSubTags(programmes[i], "title")[0];
                    show.EposiodeName = FindSubTags(programmes[i], "sub-title")[0];
                    show.Description = FindSubTags(programmes[i], "desc")[0];
             
                Shows.Add(show);

                if (LoadingProgrames != null)
                    LoadingProgrames.Invoke(IsFirst, null);

                IsFirst = false;
            }
            return Shows;
        }

        /// <summary>
        /// Initlizes the scann
        /// </summary>
        public void LookForStuff()
        {
            // Returns at once while the file is read on the worker thread; callers must wait for
            // Done before scanning. Calling it again while the worker is busy makes RunWorkerAsync
            // throw.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Scans the TV.XML file and converts it into a list of Channels numbers
        /// </summary>
        public List<Channel> ScanForChannelsNumbers()
        {
            List<Channel> Channels = new List<Channel>();


            List<string> mainT = FindMainTag("channel");
            MaxThusFar = mainT.Count;

            foreach (string mwt in mainT)
            {
                Channel channel = new Channel();
                // Each channel needs at least three pieces, or local[2] throws. The first piece is
                // the number, and the third with that number's text removed is the network: pieces
                // "5" and "5 ABC" give NetWork " ABC".
                List<string> local = FindSubTags(mwt, "display-name");         
                channel.Number = local[0]; 
                channel.NetWork = local[2].Replace(channel.Number.ToString(),"");
                Channels.Add(channel);
            }
                   
            return Channels;
        }

        /// <summary>
        /// This scans </tag> for seperators.
        /// These seperators can be counted and ordered
        /// becuase the tv.xml is incrimental
        /// </summary>
        public List<string> FindSubTags(string tag, string SubTagName)
        {
            List<string> Seperators = new List<string>();

            string cName = "";
            bool WhileMainIsFalse = false;
            // Splitting on both angle brackets separates tag names from text. The first piece
            // containing SubTagName opens capture, and each later piece is kept until one again
            // contains the name, which is kept and closes capture; the name and slashes are
            // stripped. Example: <title>News</title> yields "", "News", "" before the empty
            // entries are removed.
            foreach (string seperators in tag.Split(new char[2] { '<', '>' }))
            {
                if (WhileMainIsFalse == false)
                {
                    if (seperators.Contains(SubTagName))
                    {
                        cName = seperators.Replace(SubTagName, "").Replace("/", "");
                        Seperators.Add(cName);
                        WhileMainIsFalse = true;
                    }
                }
                else
                {
                    if (seperators.Contains(SubTagName))
                    {
                        WhileMainIsFalse = false;
                    }
                     Seperators.Add(seperators.Replace(SubTagName, "").Replace("/", ""));
                }
            }
            for (int i = 0; i < Seperators.Count; i++)
            {
                if (Seperators[i] == "")
                {
                    Seperators.RemoveAt(i);
                }
            }

            // The placeholder keeps the result non-empty, so callers can index [0] without
            // checking.
            if(Seperators.Count == 0)
                        Seperators.Add("No " + SubTagName);

            return Seperators;
        }

        /// <summary>
        /// Invokes the program to scan for main tags and outputs the results
        /// </summary>
        public List<string> FindMainTag(string tagName)
        {
            List<string> MainTags = new List<string>();

            string text = tvList;
            bool IsFirst = true;
            MaxThusFar = text.Length;
            MainWhile = true;
            // Each pass cuts from the first "<name" to the first "name>" (usually inside the
            // closing tag, so the piece ends with "</"), then drops the text through that closing
            // tag so the next pass finds the next element. Example with name a: "<a k>1</a><a
            // j>2</a>" gives "<a k>1</" and "<a j>2</".
            while (text.Contains("</" + tagName + ">"))
            {
                string x = text.Substring(text.IndexOf("<" + tagName), text.IndexOf(tagName + ">") - text.IndexOf("<" + tagName));
                text = text.Substring(text.IndexOf("</" + tagName + ">") + tagName.Length + 3);
                CustomAdd += x.Length - 1;

                if (LoadingProgrames != null)
                    LoadingProgrames.Invoke(IsFirst, null);
                MainTags.Add(x);
                
                IsFirst = false;
            }
            MainWhile = false;
            return MainTags;
        }

        /// <summary>
        /// Scans the Document (In a new thread)
        /// </summary>
        private void ScanDoc(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so Done handlers run there too; DocIsConverted becomes
            // true only after Done returns.
            tvList = File.ReadAllText(Xmlpath);
            Done.Invoke(tvList, null);
            DocIsConverted = true;
        }

        /// <summary>
        /// A scan that failed, such as on a missing file, throws its error again on the thread
        /// that called LookForStuff.
        /// </summary>
        private void ScanDone(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                throw e.Error;
        }
    }
}
