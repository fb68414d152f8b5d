/*
 * Converts PowerPoint slides to JPEG files through Office interop. Open starts a PowerPoint
 * application and opens the presentation, then each Convert call exports one slide into the
 * remembered output directory.
 */
using System;
using System.IO;
using System.Windows;

namespace BribeNor.Control.PresentationConversion.Converter
{
    class PPTConverter : ConverterBase,IConvert
    {
        #region 接口所需方法

        Microsoft.Office.Interop.PowerPoint.Presentation pptpresentation;
        DirectoryInfo outputdirectory;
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
            this.outputdirectory = outputdirectory;
            Microsoft.Office.Interop.PowerPoint.Application pptApplication=new Microsoft.Office.Interop.PowerPoint.Application();
            // The three MsoTriState arguments open the file read-only, not as an untitled copy,
            // and without a window.
            pptpresentation = pptApplication.Presentations.Open(inputfile.FullName, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);

            return true;
        }

        public int GetTotalPages()
        {
            // Returns 0 before Open has set the presentation, instead of throwing.
            if (pptpresentation == null)
            {
                return 0;
            }
            return pptpresentation.Slides.Count;
        }

        public bool Close()
        {
            pptpresentation.Close();
            return true;
        }

        public bool Convert(int pagenum)
        {
            // Slides is indexed from 1, so a caller's 0 selects the first slide and writes
            // slide_1.jpg with the default prefix; valid arguments run from 0 to GetTotalPages
            // minus one.
            pagenum += 1;
            pptpresentation.Slides[pagenum].Export(Path.Combine(outputdirectory.FullName , PrefixName + pagenum.ToString() + ".jpg") , "JPG", 0,0);
            return true;
        }
        #endregion
    }
}
