/*
 * Shared base that gives both converters the file-name prefix for exported images, "slide_" unless
 * it is reassigned.
 */
using System;

namespace BribeNor.Control.PresentationConversion.Converter
{
    abstract class ConverterBase
    {
        public string PrefixName = "slide_";
    }
}
