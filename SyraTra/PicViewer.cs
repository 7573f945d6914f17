using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BackgroundEditor
{
    /// <summary>
    /// ListView that shows each picture as a thumbnail of PictureSize pixels. images and
    /// ImagePaths follow the display order.
    /// </summary>
    public class PicViewer : ListView
    {
        public List<Image> images = new List<Image>();
        public List<string> ImagePaths = new List<string>();
        public int CurrentIndex;

        /// <summary>
        /// Raised when the user selects a thumbnail, only while one is selected.
        /// </summary>
        public EventHandler<EventArgs> IndexChanged;
        /// <summary>
        /// The sender is the index of the removed picture.
        /// </summary>
        public EventHandler<EventArgs> ImageDeleted;
        public EventHandler<EventArgs> ItemsChanged;

        private ImageList thumbnails = new ImageList();

        public PicViewer()
        {
            thumbnails.ColorDepth = ColorDepth.Depth32Bit;
            LargeImageList = thumbnails;
            SelectedIndexChanged += PicViewer_SelectedIndexChanged;
        }

        public int PictureSize
        {
            get { return thumbnails.ImageSize.Width; }
            set { thumbnails.ImageSize = new Size(value, value); }
        }

        public int Count
        {
            get { return images.Count; }
        }

        /// <summary>
        /// The picture is copied into memory, so the file can be deleted or replaced while it is
        /// shown.
        /// </summary>
        public static Image LoadImageFromFile(string path)
        {
            using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path))))
            {
                return new Bitmap(image);
            }
        }

        public void AddPic(string path)
        {
            Image image = LoadImageFromFile(path);
            images.Add(image);
            ImagePaths.Add(path);
            thumbnails.Images.Add(image);
            Items.Add(new ListViewItem("", thumbnails.Images.Count - 1));

            if (ItemsChanged != null)
            {
                ItemsChanged(this, EventArgs.Empty);
            }
        }

        public void RemoveAt(int index)
        {
            images.RemoveAt(index);
            ImagePaths.RemoveAt(index);
            thumbnails.Images.RemoveAt(index);
            Items.RemoveAt(index);

            // The thumbnails after the removed one moved down by one place in the image list.
            for (int i = index; i < Items.Count; i++)
            {
                Items[i].ImageIndex = i;
            }

            if (ImageDeleted != null)
            {
                ImageDeleted(index, EventArgs.Empty);
            }

            if (ItemsChanged != null)
            {
                ItemsChanged(this, EventArgs.Empty);
            }
        }

        public void ClearImages()
        {
            images.Clear();
            ImagePaths.Clear();
            thumbnails.Images.Clear();
            Items.Clear();

            if (ItemsChanged != null)
            {
                ItemsChanged(this, EventArgs.Empty);
            }
        }

        private void PicViewer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndices.Count == 0)
            {
                return;
            }

            CurrentIndex = SelectedIndices[0];

            if (IndexChanged != null)
            {
                IndexChanged(this, e);
            }
        }
    }
}
