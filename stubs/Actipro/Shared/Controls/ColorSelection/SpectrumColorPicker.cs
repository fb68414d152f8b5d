// Stand-in for Actipro's ActiproSoftware.Windows.Controls.ColorSelection.SpectrumColorPicker: a
// hue/saturation spectrum with a brightness slider; the chosen colour is in R, G and B.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.ColorSelection
{
    /// <summary>
    /// Pressing on the spectrum part and dragging while it holds the mouse capture picks hue from
    /// the x position and saturation from the y position. Together with the brightness slider's
    /// value, these are turned from HSV into the R, G and B properties. Any change to R, G or B
    /// builds a new frozen SelectedBrush. Hue and saturation are kept only in fields, so they stay
    /// zero until the spectrum is first pressed. When the template is applied, the slider is set to
    /// the largest of R, G and B divided by 255.
    /// </summary>
    [TemplatePart(Name = "PART_Spectrum", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_Brightness", Type = typeof(RangeBase))]
    public class SpectrumColorPicker : Control
    {
        public static readonly DependencyProperty RProperty = DependencyProperty.Register("R", typeof(byte), typeof(SpectrumColorPicker),
            new FrameworkPropertyMetadata((byte)255, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnComponentChanged));

        public static readonly DependencyProperty GProperty = DependencyProperty.Register("G", typeof(byte), typeof(SpectrumColorPicker),
            new FrameworkPropertyMetadata((byte)255, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnComponentChanged));

        public static readonly DependencyProperty BProperty = DependencyProperty.Register("B", typeof(byte), typeof(SpectrumColorPicker),
            new FrameworkPropertyMetadata((byte)255, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnComponentChanged));

        private static readonly DependencyPropertyKey SelectedBrushPropertyKey = DependencyProperty.RegisterReadOnly("SelectedBrush", typeof(Brush), typeof(SpectrumColorPicker),
            new PropertyMetadata(Brushes.White));

        public static readonly DependencyProperty SelectedBrushProperty = SelectedBrushPropertyKey.DependencyProperty;

        private FrameworkElement spectrum;
        private RangeBase brightness;
        private double hue;
        private double saturation;

        static SpectrumColorPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SpectrumColorPicker), new FrameworkPropertyMetadata(typeof(SpectrumColorPicker)));
        }

        public byte R
        {
            get { return (byte)GetValue(RProperty); }
            set { SetValue(RProperty, value); }
        }

        public byte G
        {
            get { return (byte)GetValue(GProperty); }
            set { SetValue(GProperty, value); }
        }

        public byte B
        {
            get { return (byte)GetValue(BProperty); }
            set { SetValue(BProperty, value); }
        }

        /// <summary>
        /// The chosen colour as a brush, for the preview swatch.
        /// </summary>
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
        }

        public override void OnApplyTemplate()
        {
            if (this.spectrum != null)
            {
                this.spectrum.MouseLeftButtonDown -= Spectrum_MouseLeftButtonDown;
                this.spectrum.MouseMove -= Spectrum_MouseMove;
                this.spectrum.MouseLeftButtonUp -= Spectrum_MouseLeftButtonUp;
            }
            if (this.brightness != null)
            {
                this.brightness.ValueChanged -= Brightness_ValueChanged;
            }

            base.OnApplyTemplate();
            this.spectrum = GetTemplateChild("PART_Spectrum") as FrameworkElement;
            this.brightness = GetTemplateChild("PART_Brightness") as RangeBase;

            if (this.spectrum != null)
            {
                this.spectrum.MouseLeftButtonDown += Spectrum_MouseLeftButtonDown;
                this.spectrum.MouseMove += Spectrum_MouseMove;
                this.spectrum.MouseLeftButtonUp += Spectrum_MouseLeftButtonUp;
            }
            if (this.brightness != null)
            {
                this.brightness.Value = Math.Max(this.R, Math.Max(this.G, this.B)) / 255d;
                this.brightness.ValueChanged += Brightness_ValueChanged;
            }
        }

        private static void OnComponentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (SpectrumColorPicker)d;
            var brush = new SolidColorBrush(Color.FromRgb(picker.R, picker.G, picker.B));
            brush.Freeze();
            picker.SetValue(SelectedBrushPropertyKey, brush);
        }

        private void Spectrum_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.spectrum.CaptureMouse();
            this.PickAt(e.GetPosition(this.spectrum));
        }

        private void Spectrum_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.spectrum.IsMouseCaptured)
            {
                this.PickAt(e.GetPosition(this.spectrum));
            }
        }

        private void Spectrum_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.spectrum.ReleaseMouseCapture();
        }

        private void Brightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.ApplyHsv();
        }

        // Hue runs left to right, saturation from full at the top to none at the bottom.
        private void PickAt(Point point)
        {
            double width = Math.Max(1, this.spectrum.ActualWidth);
            double height = Math.Max(1, this.spectrum.ActualHeight);
            this.hue = Clamp(point.X / width) * 360d;
            this.saturation = 1d - Clamp(point.Y / height);
            this.ApplyHsv();
        }

        private void ApplyHsv()
        {
            double value = this.brightness != null ? Clamp(this.brightness.Value) : 1d;
            double chroma = value * this.saturation;
            double h = (this.hue % 360d) / 60d;
            double x = chroma * (1 - Math.Abs(h % 2 - 1));
            double r = 0, g = 0, b = 0;
            if (h < 1) { r = chroma; g = x; }
            else if (h < 2) { r = x; g = chroma; }
            else if (h < 3) { g = chroma; b = x; }
            else if (h < 4) { g = x; b = chroma; }
            else if (h < 5) { r = x; b = chroma; }
            else { r = chroma; b = x; }
            double m = value - chroma;
            this.R = ToByte(r + m);
            this.G = ToByte(g + m);
            this.B = ToByte(b + m);
        }

        private static double Clamp(double value)
        {
            return Math.Max(0d, Math.Min(1d, value));
        }

        private static byte ToByte(double value)
        {
            return (byte)Math.Round(Clamp(value) * 255d);
        }
    }
}
