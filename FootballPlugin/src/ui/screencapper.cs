/*
 * Saves screen grabs to, and loads them from, a caps folder under the user's application data.
 * Capture and Retrieve build the file name from the caller's key in the same way, so the same key
 * finds the same file. Retrieve returns a 1×1 bitmap in place of any image that cannot be loaded.
 */
using System;
using System.Text;
using System.Drawing;

namespace Player.ui
{
    static class screencapper
    {
        static Environment.SpecialFolder appdata = Environment.SpecialFolder.ApplicationData;
        /// <summary>
        /// Built once when the class is first used. Capture creates the folder on demand.
        /// </summary>
        static string capPath = Environment.GetFolderPath(appdata) + @"\PriveLor\caps\";

        public static void Capture(Rectangle screenRect, string filename)
        {
            if (!System.IO.Directory.Exists(capPath)) System.IO.Directory.CreateDirectory(capPath);

            using Bitmap imageBitmap = new Bitmap(screenRect.Width,screenRect.Height);
            using Graphics imageGraphics = Graphics.FromImage(imageBitmap);
            // Copies a screen area starting at the rectangle's corner into the bitmap at (0,0), at
            // the bitmap's size.
            imageGraphics.CopyFromScreen(screenRect.X, screenRect.Y, 0, 0, imageBitmap.Size);
            imageGraphics.Dispose();
            string filepath = capPath + capNameEncode(filename);
            imageBitmap.Save(filepath);
        }

        public static Image Retrieve(string filename)
        {
            
            try
            {
                // Image.FromFile keeps the file open until the returned image is disposed, and the
                // caller owns that image.
                return Image.FromFile(capPath + capNameEncode(filename));
            }
            catch
            {
                return new Bitmap(1, 1);
            }
        }

        private static string capNameEncode(string name)
        {
            // ASCII turns any non-ASCII character into '?', so names that differ only in such
            // characters map to the same file. For example, "a1" encodes to "YTE=" and becomes
            // "YTE=.bmp".
            byte[] b = System.Text.Encoding.ASCII.GetBytes(name);
            // Base64's '/' would stand for a folder; '_' is not in its alphabet.
            return Convert.ToBase64String(b).Replace('/', '_') + ".bmp";
        }
    }
}
