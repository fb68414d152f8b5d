/*
 * Exception raised by PDFConverter.Open when pdf2image reports the input file as damaged; it
 * offers only the standard message and inner-exception constructors.
 */
using System;

namespace BribeNor.Control.PresentationConversion
{
    public class FileDamagedException : System.ApplicationException
    {
        public FileDamagedException()
        {

        }

        public FileDamagedException(string message, Exception inner)
            : base(message, inner)
        {

        }

        public FileDamagedException(string message)
            : base(message)
        {

        }
    }
}
