using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Drawing;
using System.Windows.Forms;

namespace Player.ui
{
    static class screencapper
    {
        private static Environment.SpecialFolder appdata = Environment.SpecialFolder.ApplicationData;
        /// <summary>
        /// Built with the system's separator: images are saved and loaded outside Mono's path
        /// mapping.
        /// </summary>
        private static string capPath = Path.Combine(System.Environment.GetFolderPath(appdata), "PriveLor", "caps") + Path.DirectorySeparatorChar;

        public static void Capture(Rectangle screenRect, string filename)
        {
            if (!Directory.Exists(capPath))
            {
                Directory.CreateDirectory(capPath);
            }

            // A rectangle with zero width or height makes the Bitmap constructor throw.
            using Bitmap bmp = new Bitmap(screenRect.Width, screenRect.Height);
            using Graphics gfxScreenshot = Graphics.FromImage(bmp);

            gfxScreenshot.CopyFromScreen(screenRect.X, screenRect.Y, 0, 0, bmp.Size);
            gfxScreenshot.Dispose();

            bmp.Save(capPath + capNameEncode(filename));

        }


        public static Image Retrieve(string filename)
        {
            // Any load failure, including a missing capture, yields a blank 1x1 bitmap instead of
            // an exception.
            try
            {
                return Image.FromFile(capPath + capNameEncode(filename));
            }
            catch
            {
                return new Bitmap(1, 1);
            }
            
        }

        /// <summary>
        /// The same name always maps to the same file, e.g. "AB" becomes "QUI=.bmp". Base64's '/'
        /// would stand for a folder, so it becomes '_', which is not in its alphabet.
        /// </summary>
        private static string capNameEncode(string name){
            byte[] clearBytes = Encoding.ASCII.GetBytes(name);
            return Convert.ToBase64String(clearBytes).Replace('/', '_') + ".bmp";
        }
    }
}
