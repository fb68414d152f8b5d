/*
 * Names the two supported conversions and the open, count, convert and close contract that both
 * converters implement for ConversionManager.
 */
using System;
using System.IO;

namespace BribeNor.Control.PresentationConversion
{
    public enum ConvertionMode
    {
        PPT2JPEG,PDF2JPEG
    }

    interface IConvert
    {
        bool Open(FileInfo inputfile, DirectoryInfo outputdirectory);
        int GetTotalPages();
        bool Close();
        bool Convert(int pagenum);
    }
}
