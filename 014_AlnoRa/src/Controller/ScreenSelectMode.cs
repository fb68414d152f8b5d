using System;
using System.Windows;
using System.Windows.Forms;

namespace AlnoRa.Controller
{
    /// <summary>
    /// Enum for the mode of object selecting and manipulating
    /// </summary>
    public enum ScreenSelectMode
    {
        /// <summary>
        /// HideAll is first and so the default value of an unset ScreenSelectMode.
        /// </summary>
        HideAll, AppScreen, PresentationScreen, VideoScreen, BoundingBox
    } 
}
