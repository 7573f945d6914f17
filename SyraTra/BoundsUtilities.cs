/*
 * Builds a desktop wallpaper from one picture per screen and applies it through the Win32
 * SystemParametersInfo call. CreateBackgroundImage takes a dictionary keyed by screen device name
 * and picks a path: on "Windows 8" with several screens it lays out the primary and secondary
 * pictures itself, placing the secondary to the left or right; otherwise it uses DualWallpaper or
 * the single picture. Each layout path saves a BMP under BaseFilePath and then points the
 * wallpaper setting at that file. DrawImageCentered scales each picture into its screen's tile,
 * and AddBounds merges rectangles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SyraTra
{
    /// <summary>
    /// Mixes instance helpers for the folder and a given file with static methods for the image
    /// pipeline.
    /// </summary>
    class BoundsUtilities
    {
        /// <summary>
        /// Win32 call used to set the desktop wallpaper from an image file path.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SystemParametersInfo(UInt32 uiAction, UInt32 uiParam, string pvParam, UInt32 fWinIni);

        static UInt32 SPI_SETDESKWALLPAPER = 20;
        /// <summary>
        /// Makes the wallpaper change persist in the user profile rather than only for the current
        /// session.
        /// </summary>
        static UInt32 SPIF_UPDATEINIFILE = 0x01;

        /// <summary>
        /// Folder under the current user's Documents where the generated wallpaper BMP is written;
        /// the save fails if this folder does not exist.
        /// </summary>
        static string BaseFilePath = "C:\\Users\\" + System.Environment.UserName + "\\Documents\\BrireTix Backgrounder Data";

        /// <summary>
        /// Creates the folder when it is missing; CreateDirectory also creates any missing parent
        /// folders.
        /// </summary>
        public void MakeSureItIsReal(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Applies an existing image file as the wallpaper without building a new one.
        /// </summary>
        public void SetImage(string filename)
        {
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, filename, SPIF_UPDATEINIFILE);
        }

        /// <summary>
        /// When newBounds reaches further right, the width grows to reach newBounds.Right, so width
        /// 1920 with a new right of 3840 gives 3840. Height grows to newBounds.Bottom the same way.
        /// Left and top move to newBounds' origin, and width and height grow by the distance moved,
        /// so the result covers both rectangles.
        /// </summary>
        public static Rectangle AddBounds(Rectangle sourceBounds, Rectangle newBounds)
        {
            if (newBounds.Right > sourceBounds.Right)
            {
                sourceBounds.Width += (newBounds.Right - sourceBounds.Right);
            }

            if(newBounds.Bottom > sourceBounds.Bottom)
            {
                sourceBounds.Height += (newBounds.Bottom - sourceBounds.Bottom);
            }

            // Right and bottom are handled first, so the left shift adds on top of any width
            // already grown, for example source (0,0,1920,1080) with new (-1280,0,1280,1024) ends
            // with X -1280 and width 3200. Rectangle is a struct, so the caller's value is not
            // changed.
            if(newBounds.Left < sourceBounds.Left)
            {
                sourceBounds.Width += sourceBounds.X - newBounds.X;
                sourceBounds.X = newBounds.X;
            }

            if(newBounds.Top < sourceBounds.Top)
            {
                sourceBounds.Height += sourceBounds.Y - newBounds.Y;
                sourceBounds.Y = newBounds.Y;
            }

            return sourceBounds;
        }

        /// <summary>
        /// Returns without changing anything when the first screen's picture is null. The
        /// dictionary indexer needs an entry for every screen name it looks up.
        /// </summary>
        public static void CreateBackgroundImage(Dictionary<string, Image> imageFiles)
        {
            if (imageFiles[Screen.AllScreens[0].DeviceName] == null) return;
            // With a single screen there is no secondary to place, so the picture is saved alone.
            if (OSVersionInfo.Name == "Windows 8" && Screen.AllScreens.Length > 1)
            {
                Screen secondary = null;
                // Keeps the last non-primary screen found, so with more than two screens only one
                // secondary is laid out.
                for (int i = 0; i < Screen.AllScreens.Count(); i++)
                {
                    if (!Screen.AllScreens[i].Primary)
                    {
                        secondary = Screen.AllScreens[i];
                    }
                }
                // The primary screen's origin is (0,0), so a positive X puts the secondary to its
                // right; X of zero or less takes the left layout.
                if (secondary.Bounds.X > 0)
                {
                    DrawBackgroundSecondaryRight(imageFiles);
                }
                else
                {
                    DrawBackgroundSecondaryLeft(imageFiles);
                }
            }
            else
            {
                string exportLocation = BaseFilePath + "\\" + "DefaultBackground.bmp";
                DualWallpaper dualWallpaper = new DualWallpaper();

                // With two or more screens, the first two screens' pictures go to DualWallpaper.
                // With one screen, a copy of the picture is saved.
                Bitmap stacked = Screen.AllScreens.Length > 1 ? dualWallpaper.GetDualBackgrounds(imageFiles[Screen.AllScreens[0].DeviceName], imageFiles[Screen.AllScreens[1].DeviceName]) : new Bitmap(imageFiles[Screen.AllScreens[0].DeviceName]);

                stacked.Save(exportLocation, ImageFormat.Bmp);
                stacked.Dispose();
                SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, exportLocation, SPIF_UPDATEINIFILE);
            }

            
        }

        private static void DrawBackgroundSecondaryLeft(Dictionary<string, Image> imageFiles)
        {
            Screen primary = null;
            Screen secondary = null;
            
            for (int i = 0; i < Screen.AllScreens.Count(); i++)
            {
                if (Screen.AllScreens[i].Primary)
                {
                    primary = Screen.AllScreens[i];
                }
                else
                {
                    secondary = Screen.AllScreens[i];
                }
            }

            string exportLocation = BaseFilePath + "\\" + "DefaultBackground.bmp";

            // The canvas takes the size of the virtual screen, the box around all screens.
            // Coordinates are shifted so that its top-left corner becomes (0,0).
            using (var finalImage = new Bitmap(SystemInformation.VirtualScreen.Width, SystemInformation.VirtualScreen.Height))
            {
                using (var g = Graphics.FromImage(finalImage))
                {
                    var img2 = imageFiles[secondary.DeviceName];

                    var secondaryRec = secondary.Bounds;
                    // The secondary sits at the left edge. When it is higher than the primary
                    // (negative Y) it starts at the top; otherwise it keeps its own Y offset below
                    // the top.
                    if(secondary.Bounds.Y < 0)
                    {
                        secondaryRec.X = 0;
                        secondaryRec.Y =  0;
                    }
                    else
                    {
                        secondaryRec.X = 0;
                        secondaryRec.Y = secondary.Bounds.Y;
                    }

                    Bitmap secondaryTile = new Bitmap(secondaryRec.Width, secondaryRec.Height);

                    var secondaryGraphics = Graphics.FromImage(secondaryTile);
                    // The fill in the system control colour shows wherever the scaled picture does
                    // not cover the tile.
                    secondaryGraphics.FillRectangle(SystemBrushes.Control, 0, 0, secondaryTile.Width, secondaryTile.Height);
                    if (img2 != null) DrawImageCentered(secondaryGraphics, img2, new Rectangle(0, 0, secondaryTile.Width, secondaryTile.Height));

                    g.DrawImage(secondaryTile, secondaryRec);

                    var img1 = imageFiles[primary.DeviceName];

                    var primaryRec = primary.Bounds;

                    // The primary shifts right by the secondary's width and down by how far the
                    // secondary rises above it. For example, secondary 1280x1024 at (-1280,-200)
                    // and primary 1920x1080 at (0,0) give the secondary at (0,0) and the primary
                    // at (1280,200).
                    if (secondary.Bounds.Y < 0)
                    {
                        primaryRec.X = -secondary.Bounds.X;
                        primaryRec.Y = -secondary.Bounds.Y;
                    }
                    else
                    {
                        primaryRec.X = -secondary.Bounds.X;
                        primaryRec.Y = 0;
                    }

                    Bitmap primaryTile = new Bitmap(primaryRec.Width, primaryRec.Height);

                    var primaryGraphics = Graphics.FromImage(primaryTile);
                    primaryGraphics.FillRectangle(SystemBrushes.Control, 0, 0, primaryTile.Width, primaryTile.Height);
                    if (img1 != null) DrawImageCentered(primaryGraphics, img1, new Rectangle(0, 0, primaryTile.Width, primaryTile.Height));

                    g.DrawImage(primaryTile, primaryRec);

                    // Only the primary's picture is disposed here, so that Image from the caller's
                    // dictionary can't be used after this call.
                    if (img1 != null) img1.Dispose();
                    primaryGraphics.Dispose();
                    secondaryGraphics.Dispose();
                    secondaryTile.Dispose();
                    primaryTile.Dispose();
                    imageFiles = null;
                    // The file must be written before SystemParametersInfo runs, because the
                    // wallpaper setting reads it from this path.
                    finalImage.Save(exportLocation, ImageFormat.Bmp);
                    finalImage.Dispose();

                    GC.Collect();
                }
            }

            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, exportLocation, SPIF_UPDATEINIFILE);
        }

        private static void DrawBackgroundSecondaryRight(Dictionary<string, Image> imageFiles)
        {
            Screen primary = null;
            Screen secondary = null;

            for (int i = 0; i < Screen.AllScreens.Count(); i++)
            {
                if (Screen.AllScreens[i].Primary)
                {
                    primary = Screen.AllScreens[i];
                }
                else
                {
                    secondary = Screen.AllScreens[i];
                }
            }

            string exportLocation = BaseFilePath + "\\" + "DefaultBackground.bmp";

            using (var finalImage = new Bitmap(SystemInformation.VirtualScreen.Width, SystemInformation.VirtualScreen.Height))
            {
                using (var g = Graphics.FromImage(finalImage))
                {
                    var img1 = imageFiles[primary.DeviceName];

                    var primaryRec = primary.Bounds;
                    // When the secondary rises above the primary, the primary moves down by that
                    // amount. For example, a secondary at (1920,-100) puts the primary at (0,100)
                    // and the secondary at (1920,0); the secondary keeps its X.
                    if (secondary.Bounds.Y < 0)
                    {
                        primaryRec.Y = -secondary.Bounds.Y;
                    }

                    Bitmap primaryTile = new Bitmap(primaryRec.Width, primaryRec.Height);

                    var primaryGraphics = Graphics.FromImage(primaryTile);
                    primaryGraphics.FillRectangle(SystemBrushes.Control, 0, 0, primaryTile.Width, primaryTile.Height);
                    if (img1 != null) DrawImageCentered(primaryGraphics, img1, new Rectangle(0, 0, primaryTile.Width, primaryTile.Height));

                    g.DrawImage(primaryTile, primaryRec);

                    var img2 = imageFiles[secondary.DeviceName];

                    var secondaryRec = secondary.Bounds;
                    if (secondary.Bounds.Y < 0)
                    {
                        secondaryRec.Y  = 0;
                    }
                    else
                    {
                        secondaryRec.Y = secondary.Bounds.Y;
                    }

                    Bitmap secondaryTile = new Bitmap(secondaryRec.Width, secondaryRec.Height);

                    var secondaryGraphics = Graphics.FromImage(secondaryTile);
                    secondaryGraphics.FillRectangle(SystemBrushes.Control, 0, 0, secondaryTile.Width, secondaryTile.Height);
                    if (img2 != null) DrawImageCentered(secondaryGraphics, img2, new Rectangle(0, 0, secondaryTile.Width, secondaryTile.Height));

                    g.DrawImage(secondaryTile, secondaryRec);

                    // This layout disposes the secondary's picture instead of the primary's.
                    if (img2 != null) img2.Dispose();
                    secondaryGraphics.Dispose();
                    primaryGraphics.Dispose();
                    secondaryTile.Dispose();
                    primaryTile.Dispose();
                    imageFiles = null;
                    finalImage.Save(exportLocation, ImageFormat.Bmp);
                    finalImage.Dispose();

                    GC.Collect();
                }
            }

            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, exportLocation, SPIF_UPDATEINIFILE);
        }

        /// <summary>
        /// Fits the picture inside the rectangle and keeps its aspect ratio; pictures smaller in
        /// both directions are centred at their own size.
        /// </summary>
        private static void DrawImageCentered(Graphics g, Image img, Rectangle monitorRect)
        {
            float ratioY = (float)monitorRect.Height / img.Height;
            float ratioX = (float)monitorRect.Width / img.Width;

            int newHeight = monitorRect.Height;
            int newWidth = monitorRect.Width;
            int newX = 0;
            int newY = 0;


            // Both ratios above 1 means the picture is smaller than the tile both ways, so it is
            // not enlarged and is centred on both axes.
            if (ratioY > 1 && ratioX > 1)
            {
                newHeight = img.Height;
                newWidth = img.Width;

                newX = (int)((monitorRect.Width - newWidth) / 2f);
                newY = (int)((monitorRect.Height - newHeight) / 2f);
            }
            else if (ratioY < ratioX)
            {
                newWidth = (int)(img.Width * ratioY);
                newHeight = (int)(img.Height * ratioY);

                newX = (int)((monitorRect.Width - newWidth) / 2f);

            }
            else
            {
                newWidth = (int)(img.Width * ratioX);
                newHeight = (int)(img.Height * ratioX);

                newY = (int)((monitorRect.Height - newHeight) / 2f);

            }
            // The int casts truncate, so a scaled size can fall a pixel short of the tile edge,
            // leaving the fill colour visible there.
            Rectangle destImage = new Rectangle(newX, newY, newWidth, newHeight);
            g.DrawImage(img, destImage);
        }
    }


}
