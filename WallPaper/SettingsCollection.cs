/*
 * Keeps the program's settings in a plain text file under the user's Documents folder, with one
 * value per line. The constructor makes sure the file exists and sets defaults. LoadSettings then
 * overwrites the fields from the file's lines by position, and SaveSettings writes the fields back
 * in that same order, so the two must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WallPaper
{
    public class SettingsCollection
    {
        /// <summary>
        /// Holds the file's lines, and each line's position decides which field it feeds;
        /// LoadSettings appends to this list and SaveSettings rebuilds it.
        /// </summary>
        List<string> settings = new List<string>();
        private string BaseFilePath = "C:\\Users\\" + Environment.UserName + "\\Documents\\UseFull Backgrounder Data";

        private string FileName;

        public int changeTime;// How long after each change
        public int currentIndex; //Where to begin the search

        public bool canChange; // Is this function enabled or not
        public bool shuffle; //Shuffle order that images are displayed
        public bool diffImagesMon; //Determine whether or not to use seperate image sets for each screen
        public bool startOnStartUp;
        public bool displayStartUpMessage;

        //Hotkeys that have a modifier as the first number in the string, the other values are virtual key values
        public string updateHotKey; 
        public string backgroundEditorHotKey;
        public string nextPicHotKey;
        public string swapBackgroundHotKey;
        public string displayIconsHotKey;

        public SettingsCollection(string FileName)
        {
            this.FileName = FileName;
            // Creating an empty file here gives LoadSettings a file to open on first run, and an
            // empty file leaves every default below in place.
            if (!File.Exists(BaseFilePath +"\\" + FileName + ".txt"))
            {
                // Close releases the handle that File.Create returns, so the reader and writer can
                // open the file later.
                File.Create(BaseFilePath + "\\" + FileName + ".txt").Close();
            }

            this.updateHotKey = "2 U";
            this.backgroundEditorHotKey = "1 S";
            this.nextPicHotKey = "8 N";
            this.swapBackgroundHotKey = "1 B";
            this.displayIconsHotKey = "8 I";
            this.changeTime = 30;
            this.currentIndex = 0;
            this.canChange = this.shuffle = this.diffImagesMon = startOnStartUp = displayStartUpMessage = false;
        }

        public void LoadSettings()
        {

            StreamReader sr = new StreamReader(BaseFilePath + "\\" + FileName + ".txt");

            while (!sr.EndOfStream)
            {
                settings.Add(sr.ReadLine());
            }

            // Lines are read by fixed position. An empty file makes settings[0] throw at once, so
            // all fields keep their defaults; a three-line file updates changeTime, currentIndex
            // and canChange before the catch.
            try
            {
                this.changeTime = Convert.ToInt32(settings[0]);
                this.currentIndex = Convert.ToInt32(settings[1]);
                // Convert.ToBoolean accepts the "True"/"False" text that bool.ToString produces in
                // SaveSettings.
                this.canChange = Convert.ToBoolean(settings[2]);
                this.shuffle = Convert.ToBoolean(settings[3]);
                this.diffImagesMon = Convert.ToBoolean(settings[4]);
                this.startOnStartUp = Convert.ToBoolean(settings[5]);
                this.displayStartUpMessage = Convert.ToBoolean(settings[6]);
                this.nextPicHotKey = settings[7];
                this.swapBackgroundHotKey = settings[8];
                this.backgroundEditorHotKey = settings[9];
                this.updateHotKey = settings[10];
                this.displayIconsHotKey = settings[11];
            }
            catch
            {
                Console.WriteLine("Settings File Not Right");
            }
            finally
            {
                // Runs whether parsing succeeded or not, so the file is released either way.
                sr.Close();
            }
        }

        public void SaveSettings()
        {
            // Clearing first leaves exactly twelve entries, in the order LoadSettings reads them.
            settings.Clear();
            settings.Add(this.changeTime.ToString());
            settings.Add(this.currentIndex.ToString());
            settings.Add(this.canChange.ToString());
            settings.Add(this.shuffle.ToString());
            settings.Add(this.diffImagesMon.ToString());
            settings.Add(this.startOnStartUp.ToString());
            settings.Add(this.displayStartUpMessage.ToString());
            settings.Add(this.nextPicHotKey);
            settings.Add(this.swapBackgroundHotKey);
            settings.Add(this.backgroundEditorHotKey);
            settings.Add(this.updateHotKey);
            settings.Add(this.displayIconsHotKey);

            // A StreamWriter opened on a path replaces the file's contents, so no old lines remain
            // after the new ones.
            StreamWriter sw = new StreamWriter(BaseFilePath + "\\" + FileName + ".txt");
            sw.Write("");
            for (int i = 0; i < settings.Count; i++)
            {
                sw.WriteLine(settings[i]);
            }
            sw.Close();
        }
    }
}
