/*
 * Defines an attached boolean property for ListViewItem that scrolls an item into view when it
 * becomes selected. Setting the property to true subscribes the item's Selected event to a shared
 * handler, and setting it to false unsubscribes it. The handler reacts only to the item's own
 * selection and then calls BringIntoView.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AlnoRa.Utilities
{
    public static class BringIntoViewBehavior
    {
        #region IsBroughtIntoViewWhenSelected

        public static bool GetIsBroughtIntoViewWhenSelected(ListViewItem _ListViewItem)
        {
            return (bool)_ListViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(ListViewItem _ListViewItem, bool value)
        {
            _ListViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty = 
            DependencyProperty.RegisterAttached("IsBroughtIntoViewWhenSelected", typeof(bool), typeof(BringIntoViewBehavior), 
            new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

        /// <summary>
        /// Runs only when the value actually changes, so setting true twice does not attach the
        /// handler twice.
        /// </summary>
        static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            ListViewItem _ListViewItem = depObj as ListViewItem;
            // Ignores the property when it is set on anything other than a ListViewItem.
            if (_ListViewItem == null)
                return;

            if (e.NewValue is bool == false)
                return;

            if ((bool)e.NewValue)
                _ListViewItem.Selected += OnListViewItemSelected;
            else
                _ListViewItem.Selected -= OnListViewItemSelected;
        }

        static void OnListViewItemSelected(object sender, RoutedEventArgs e)
        {
            // Selected is a routed event; this check skips events raised by other elements that
            // reach this item, so only the item's own selection scrolls it.
            if (Object.ReferenceEquals(sender, e.OriginalSource) == false)
                return;

            ListViewItem _ListViewItem = e.OriginalSource as ListViewItem;
            if (_ListViewItem != null)
                _ListViewItem.BringIntoView();
        }

        #endregion // IsBroughtIntoViewWhenSelected
    }
}
