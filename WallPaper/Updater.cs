/*
 * Holds a version number, a file path and an about text for binary serialization. GetObjectData
 * stores the three fields under short keys, the special constructor reads them back under the same
 * keys, and the parameterless constructor gives zero and empty strings.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Wallpaper
{
    [Serializable]
    public class Updater : ISerializable
    {
        public int VersionNumber;
        public string FilePath;
        public string About;

        public Updater()
        {
            VersionNumber = 0;
            FilePath = "";
            About = "";
        }

        /// <summary>
        /// The formatter calls this when deserializing; a key absent from the stream makes GetValue
        /// throw, since no fallback is given.
        /// </summary>
        public Updater(SerializationInfo info, StreamingContext ctxt)
        {
            VersionNumber = (int)info.GetValue("VN", typeof(int));
            FilePath = (String)info.GetValue("FP", typeof(String));
            About = (String)info.GetValue("About", typeof(String));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("VN", VersionNumber);
                info.AddValue("FP", FilePath);
                info.AddValue("About", About);
            }
            catch
            {
                Console.WriteLine("need to update wallpaper state");
            }
        }
    }
}
