/*
 * Exception with the four usual constructors, each forwarding to Exception; its two-argument form
 * takes the inner exception first, then the message.
 */
using System;
using System.Runtime.Serialization;

namespace Alvavel.Libs.Utilities
{
    public class MultimapException : Exception
    {
        public MultimapException() : base() { }

        public MultimapException(Exception ExceptionParam, String ExMessage) : base(ExMessage, ExceptionParam) { }

        public MultimapException(String Message) : base(Message) { }

        public MultimapException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }
}
