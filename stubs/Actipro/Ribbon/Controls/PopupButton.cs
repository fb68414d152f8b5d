// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton: a ribbon
// button that opens PopupContent below itself; a click inside the popup closes it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    [ContentProperty("PopupContent")]
    public class PopupButton : ControlBase
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupButton));

        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly Popup popup;
        private long closedByPressTick = long.MinValue;

        public PopupButton()
        {
            var content = new ContentPresenter();
            content.SetBinding(ContentPresenter.ContentProperty, new Binding("PopupContent") { Source = this });
            this.popup = new Popup
            {
                PlacementTarget = this,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border { Child = content, Background = SystemColors.MenuBrush, BorderBrush = SystemColors.ActiveBorderBrush, BorderThickness = new Thickness(1) },
            };
            this.popup.SetBinding(Popup.IsOpenProperty, new Binding("IsPopupOpen") { Source = this, Mode = BindingMode.TwoWay });
            // As a logical child the popup passes on DataContext and routes clicks and commands up.
            this.AddLogicalChild(this.popup);
            this.popup.Closed += (sender, e) =>
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    this.closedByPressTick = Environment.TickCount64;
                }
            };
            this.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(this.OnItemClick));
            this.AddHandler(RibbonGallery.ItemClickEvent, new ObjectItemRoutedEventHandler(this.OnItemClick));
        }

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        protected override void OnClick()
        {
            // A press on this button that just closed the popup does not open it again.
            if (!this.IsPopupOpen && Environment.TickCount64 - this.closedByPressTick < 1000)
            {
                this.closedByPressTick = long.MinValue;
                return;
            }
            this.IsPopupOpen = !this.IsPopupOpen;
        }

        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != this)
            {
                this.IsPopupOpen = false;
            }
        }
    }
}
