/*
 * Converts PDF pages to JPEG images through the native pdf2image library. Open checks both paths
 * and gets a document handle from apOpen. It turns negative results into exceptions and sets the
 * output directory, prefix, JPEG type and 120 dpi on that handle. GetTotalPages, Convert and Close
 * all pass the stored handle back to the library, so Open must succeed first. The library writes
 * the image files itself; Convert only names a page.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace BribeNor.Control.PresentationConversion.Converter
{
    class PDFConverter:ConverterBase, IConvert
    {

        #region Special Definitions

        // Error codes
        private const int RTN_OK = 1;
        /// <summary>
        /// apOpen returns one of these negative codes instead of a handle when opening fails; Open
        /// maps the first four to specific exceptions.
        /// </summary>
        private const int ERR_UNKNOWN = -99;
        private const int ERR_OVER_MAXTHREADS = -1;
        private const int ERR_FILE_UNEXIST = -2;
        private const int ERR_FILE_DAMAGED = -3;
        private const int ERR_FILE_RESTRICTED = -4;
        private const int ERR_INVALID_PAGE = -5;
        private const int ERR_CONVERT_FAILURE = -8;
        private const int ERR_INVALID_STREAM = -9;
        private const int ERR_INVALID_HANDLE = -10;

        // Truth
        private const int TRUE = 1;
        private const int FALSE = 0;

        // Property constants
        private const int AP_PROP_OUTDIR = 1;
        private const int AP_PROP_PREFIX = 2;
        private const int AP_PROP_PAGEZOOM = 3;
        private const int AP_PROP_BGCOLOR = 4;
        private const int AP_PROP_IMAGETYPE = 5;
        private const int AP_PROP_BITCOUNT = 6;
        private const int AP_PROP_XDPI = 7;
        private const int AP_PROP_YDPI = 8;
        private const int AP_PROP_QUALITY = 9;
        private const int AP_PROP_COMPRESSION = 10;
        private const int AP_PROP_MULTIPAGES = 11;
        private const int AP_PROP_GRAYSCALE = 12;
        private const int AP_PROP_XDIMENSIONS = 13;
        private const int AP_PROP_YDIMENSIONS = 14;
        /// <summary>
        /// Queried by GetTotalPages; apGetProperty returns the count through its last argument.
        /// </summary>
        private const int AP_PROP_PAGECOUNT = 20;
        private const int AP_PROP_PAGEHEIGHT = 21;
        private const int AP_PROP_PAGEWIDTH = 22;

        // TIFF Compression Types
        private const int AP_TIFF_COMPRESSION_NONE = 0x00000000;
        private const int AP_TIFF_COMPRESSION_LZW = 0x00000001;
        private const int AP_TIFF_COMPRESSION_JPEG = 0x00000002;
        private const int AP_TIFF_COMPRESSION_PACKBITS = 0x00000003;
        private const int AP_TIFF_COMPRESSION_CCITTG4 = 0x00000004;
        private const int AP_TIFF_COMPRESSION_CCITTG3 = 0x00000005;
        private const int AP_TIFF_COMPRESSION_RLE = 0x00000006;

        // Image constants
        private const int AP_IMAGE_BMP = 1;
        private const int AP_IMAGE_EMF = 2;
        private const int AP_IMAGE_WMF = 3;
        private const int AP_IMAGE_JPG = 4;
        private const int AP_IMAGE_PNG = 5;
        private const int AP_IMAGE_GIF = 6;
        private const int AP_IMAGE_TIF = 7;
        private const int AP_IMAGE_PCX = 8;
        private const int AP_IMAGE_JPEG = 4;
        private const int AP_IMAGE_TIFF = 7;
        #endregion

        #region Functions
        /// <summary>
        /// Each import binds a stdcall export of pdf2image by its entry point name, and document
        /// handles pass between calls as plain ints.
        /// </summary>
        [DllImport("pdf2image", CallingConvention = CallingConvention.StdCall, EntryPoint = "apOpen")]
        public static extern int apOpen(string lpFileName, string lpOwnerPw, string lpUserPw);

        [DllImport("pdf2image", CallingConvention = CallingConvention.StdCall, EntryPoint = "apClose")]
        public static extern int apClose(int nHandle);

        [DllImport("pdf2image", CallingConvention = CallingConvention.StdCall, EntryPoint = "apConvert")]
        public static extern int apConvert(int nHandle);

        //  Convert a page of an opened pdf file

        [DllImport("pdf2image", CallingConvention = CallingConvention.StdCall, EntryPoint = "apConvertPage")]
        public static extern int apConvertPage(int nHandle, int nPageNo);

        [DllImport("pdf2image", CallingConvention = CallingConvention.StdCall, EntryPoint = "apConvertPageToStream")]
        public static extern int apConvertPageToStream(int nHandle, int nPageNo, ref int pMemStream, ref int nSize);

        [DllImport("pdf2image", CallingConvention = CallingConvention.StdCall, EntryPoint = "apSetProperty")]
        public static extern int apSetProperty(int nHandle, int nIndex, string lpValue, int nValue, int nOther);

        [DllImport("pdf2image", CallingConvention = CallingConvention.StdCall, EntryPoint = "apGetProperty")]
        public static extern int apGetProperty(int nHandle, int nIndex, ref int pValue, ref int nValue);
        #endregion
        // Handle of the opened document, assigned by apOpen
        private int nHandle;

        /// <summary>
        /// Both paths are checked before the native call, so a missing file or folder surfaces as a
        /// .NET exception rather than a library code.
        /// </summary>
        public bool Open(FileInfo inputfile, DirectoryInfo outputdirectory)
        {
            if (!inputfile.Exists)
            {
                throw new FileNotFoundException("Unable to find " + inputfile.FullName);
            }
            if (!outputdirectory.Exists)
            {
                throw new DirectoryNotFoundException("Unable to find " + outputdirectory.FullName);
            }
            // A non-negative result is the handle kept in nHandle for every later call; a negative
            // one is an error code handled by the switch.
            nHandle = apOpen(inputfile.FullName, "", "");

            switch (nHandle)
            {
                case ERR_OVER_MAXTHREADS:
                    throw new PDF2IMAGEIntenalException("Over the limit amount of threads!");
                case ERR_FILE_UNEXIST:
                    throw new FileNotFoundException("Unable to find " + inputfile.FullName);
                case ERR_FILE_DAMAGED:
                    throw new FileDamagedException("Unable to open: " + inputfile.FullName);
                case ERR_FILE_RESTRICTED:
                    // A restricted file is reported as FieldAccessException, so callers handling
                    // access problems must catch that type.
                    throw new FieldAccessException("Access denied to " + inputfile.FullName);
                // An error code not matched above is rejected here before any property is set.
                default:
                    if (nHandle < 0)
                    {
                        throw new PDF2IMAGEIntenalException("Unable to open " + inputfile.FullName + ", error code " + nHandle);
                    }
                    // These properties are set once per opened handle, so every later Convert
                    // writes a JPEG file named with PrefixName into the output directory at 120 by
                    // 120 dpi.
                    apSetProperty(nHandle, AP_PROP_OUTDIR, outputdirectory.FullName, 0, 0);//Output full path
                    apSetProperty(nHandle, AP_PROP_PREFIX, PrefixName, 0, 0);//Output prefix
                    apSetProperty(nHandle, AP_PROP_IMAGETYPE, "", AP_IMAGE_JPG, 0);//Output image type
                    apSetProperty(nHandle, AP_PROP_XDPI, "", 120, 0);//120dpi in the x-direction
                    apSetProperty(nHandle,AP_PROP_YDPI,"",120, 0);//120dpi in the y-direction
                    return true;
            }
        }

        /// <summary>
        /// Releases the native handle from Open and should be called once for each successful Open.
        /// </summary>
        public bool Close()
        {
            apClose(nHandle);
            return true;
        }
        /// <summary>
        /// Passes pagenum unchanged to apConvertPage, unlike PPTConverter, which adds one, so the
        /// page numbering here is the library's own.
        /// </summary>
        public bool Convert(int pagenum)
        {
            apConvertPage(nHandle, pagenum);
            return true;
        }

        public int GetTotalPages()
        {
            // apGetProperty fills two ref ints and puts the page count in the second, so the first
            // is only a required slot.
            int unusedValue = 0;
            int total = 0;
            apGetProperty(nHandle, AP_PROP_PAGECOUNT, ref unusedValue, ref total);
            return total;
        }
    }
}
