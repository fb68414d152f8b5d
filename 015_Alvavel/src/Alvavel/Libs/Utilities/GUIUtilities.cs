/*
 * Loads an image file into a WPF BitmapImage that keeps no hold on the file, and re-encodes an
 * image file as JPEG, optionally deleting the source.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Media.Animation;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using System.Security.Cryptography;
using System.Reflection.Emit;
using System.Windows;
namespace Alvavel.Libs.Utilities
{
    public class GuiUtilities
    {
        static public BitmapImage StreamToBitmap(string inputpath)
        {
            BitmapImage bi = new BitmapImage();

            bi = new BitmapImage();
            bi.BeginInit();
            bi.StreamSource = new FileStream(inputpath, FileMode.Open, FileAccess.Read);
            // OnLoad makes EndInit read the whole stream into memory, so the stream can be
            // disposed right after and the bitmap stays usable.
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.EndInit();
            bi.StreamSource.Dispose();
            return bi;
        }
        static public void ImageToJPG(string src, string des, Boolean isdeletesource)
        {
            System.Drawing.Image img = System.Drawing.Image.FromFile(src);

            img.Save(des, System.Drawing.Imaging.ImageFormat.Jpeg);
            // Image.FromFile keeps the source file locked until disposal, so this must come before
            // the delete.
            img.Dispose();
            if (isdeletesource == true)
            {
                System.IO.File.Delete(src);
            }
        }
    }
}
