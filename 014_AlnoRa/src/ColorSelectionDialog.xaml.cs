using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlnoRa
{
    /// <summary>
    /// Interaction logic for ColorSelectionDialog.xaml
    /// </summary>
    public partial class ColorSelectionDialog : Window
    {
        public ColorSelectionDialog()
        {
            InitializeComponent();
        }
        public AlvavelRGB Color { get; internal set; }
        /// <summary>
        /// OK handler: builds a fresh AlvavelRGB from the picker, scaling each 0-255 byte channel
        /// to 0.0-1.0, e.g. 128 becomes about 0.502.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Color = new AlvavelRGB();
            Color.R = ColorPicker.R / 255d;
            Color.B = ColorPicker.B / 255d;
            Color.G = ColorPicker.G / 255d;
            
            this.Close();
        }

        /// <summary>
        /// Cancel leaves Color unassigned, so callers see null when no colour was confirmed.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Colour with channels as doubles in the 0.0-1.0 range, as filled by the dialog.
    /// </summary>
    public class AlvavelRGB
    {
        public double R { get; set; }
        public double G { get; set; }
        public double B { get; set; }
    }
}
