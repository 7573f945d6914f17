using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace WallPaper
{
    /// <summary>
    /// Binary-serialized through ISerializable, so the key names below, not the field names, define
    /// the stored format.
    /// </summary>
    [Serializable]
    public class WallpaperState : ISerializable
    {
        public List<String> basePaths;// Base  of the 2 combo change starting folders
        public List<String> firstPaths; //List of paths that determines what images to use for the first screen
        public List<String> secPaths; //List of paths that determines what images to use for the second screen

        public int changeTime; // How long after each change
        public bool canChange; // Is this function enabled or not
        public bool shuffle; //Shuffle order that images are displayed
        public bool diffImagesMon; //Determine whether or not to use seperate image sets for each screen
        public bool startOnStartUp;

        /// <summary>
        /// Defaults for a fresh state: empty path lists, a change interval of 30, and every option
        /// off.
        /// </summary>
        public WallpaperState()
        {
            basePaths = new System.Collections.Generic.List<string>();
            firstPaths = new System.Collections.Generic.List<string>();
            secPaths = new System.Collections.Generic.List<string>();
            changeTime = 30;
            canChange = false;
            shuffle = false;
            diffImagesMon = false;
            startOnStartUp = false;
        }

        /// <summary>
        /// Every key except "StartOn" must be present; a missing one makes GetValue throw and the
        /// whole load fails.
        /// </summary>
        public WallpaperState(SerializationInfo info, StreamingContext ctxt)
        {
            basePaths = (List<String>)info.GetValue("BasePath", typeof(List<String>));
            firstPaths = (List<String>)info.GetValue("FImages", typeof(List<String>));
            secPaths = (List<String>)info.GetValue("SImages", typeof(List<String>));
            changeTime = (int)info.GetValue("Time", typeof(int));
            canChange = (bool)info.GetValue("Change", typeof(bool));
            shuffle = (bool)info.GetValue("Shuffle", typeof(bool));
            diffImagesMon = (bool)info.GetValue("DifImages", typeof(bool));

            // "StartOn" is read on its own so data saved without it still loads, with
            // start-on-startup off.
            try
            {
                startOnStartUp = (bool)info.GetValue("StartOn", typeof(bool));
            }
            catch
            {
                startOnStartUp = false;
            }
        }

        /// <summary>
        /// Keys must stay identical to those read in the deserializing constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("BasePath", basePaths);
                info.AddValue("FImages", firstPaths);
                info.AddValue("SImages", secPaths);
                info.AddValue("Time", changeTime);
                info.AddValue("Change", canChange);
                info.AddValue("Shuffle", shuffle);
                info.AddValue("DifImages", diffImagesMon);
                info.AddValue("StartOn", startOnStartUp);
            }
            catch
            {
                Console.WriteLine("need to update wallpaper state");
            }
        }
    }
}
