/*
 * Routes presentation-to-image work to one of two converters, chosen by a ConvertionMode, and
 * every public method forwards to that converter. Callers open a file with an output directory,
 * read the page count, convert pages one at a time, then close.
 */
using System;
using System.Text;
using System.IO;

namespace BribeNor.Control.PresentationConversion
{
    public class ConversionManager
    {
        IConvert _worker;
        ConvertionMode _mode;
        public ConvertionMode Mode
        {
            get { return _mode; }
            // Each assignment creates a new worker that has no opened document, so Open must be
            // called again after Mode changes.
            set
            {
                _mode = value;
                if (_mode == ConvertionMode.PDF2JPEG)
                {
                    _worker = new Converter.PDFConverter();
                }
                else if (_mode == ConvertionMode.PPT2JPEG)
                {
                    _worker = new Converter.PPTConverter();
                }
            }
        }


        public ConversionManager(ConvertionMode m)
        {
            this.Mode = m;
        }

        public bool Open(string inputfile, string outputdirectory)
        {
            return _worker.Open(new FileInfo(inputfile), new DirectoryInfo(outputdirectory));
        }

       public int GetTotalPages()
       {
           return _worker.GetTotalPages();
       } 

       public bool Close()
       {
           return _worker.Close();
       }

       public bool Convert(int pagenum)
       {
           return _worker.Convert(pagenum);
       }
    }
}
