// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.ApplicationMenu: the
// ribbon's application button and its popup (items on the left, AdditionalContent on the right,
// FooterButtons below); a click on a button inside closes the popup.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    [TemplatePart(Name = "PART_FooterButtons", Type = typeof(ContentPresenter))]
    public class ApplicationMenu : ItemsControl
    {
        public static readonly DependencyProperty AdditionalContentProperty = DependencyProperty.Register("AdditionalContent", typeof(object), typeof(ApplicationMenu));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(ApplicationMenu),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly ItemsControl footerButtons = new ItemsControl();

        static ApplicationMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ApplicationMenu), new FrameworkPropertyMetadata(typeof(ApplicationMenu)));
        }

        public ApplicationMenu()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            this.footerButtons.ItemsPanel = new ItemsPanelTemplate(panel);
            this.footerButtons.HorizontalAlignment = HorizontalAlignment.Right;
            this.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(this.OnItemClick));
        }

        public object AdditionalContent
        {
            get { return GetValue(AdditionalContentProperty); }
            set { SetValue(AdditionalContentProperty, value); }
        }

        public ItemCollection FooterButtons
        {
            get { return this.footerButtons.Items; }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var footer = GetTemplateChild("PART_FooterButtons") as ContentPresenter;
            if (footer != null)
            {
                footer.Content = this.footerButtons;
            }
        }

        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            // The application button itself is a toggle button and keeps the popup open.
            if (!(e.OriginalSource is ToggleButton))
            {
                this.IsOpen = false;
            }
        }
    }
}
