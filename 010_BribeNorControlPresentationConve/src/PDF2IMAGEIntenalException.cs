/*
 * Exception raised by PDFConverter.Open when pdf2image exceeds its thread limit or returns a
 * negative error code with no other mapping, carrying a message and any inner exception.
 */
using System;

namespace BribeNor.Control.PresentationConversion
{
    public class PDF2IMAGEIntenalException : System.ApplicationException
    {
        public PDF2IMAGEIntenalException()
        {

        }

        public PDF2IMAGEIntenalException(string message, Exception inner)
            : base(message, inner)
        {

        }

        public PDF2IMAGEIntenalException(string message)
            : base(message)
        {

        }
    }
}
