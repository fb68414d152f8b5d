using System;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LorveVio.SharedComponent.View
{
    /// <summary>
    /// Progress window shown while a scene is opened; the loader reports its steps through
    /// UpdateStatus, and Cancel is handed to the owner through CancelButtonClicked.
    /// </summary>
    public partial class PlanLoadingWindow : Window
    {
        public delegate void CancelButtonClickedHandler(object sender, ExecuteRoutedEventArgs e);
        public event CancelButtonClickedHandler CancelButtonClicked;

        public PlanLoadingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// May be called from any thread.
        /// </summary>
        public void UpdateStatus(string status)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<string>(UpdateStatus), status);
                return;
            }
            TextBlockStatus.Text = status;
        }

        private void ButtonCancel_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (CancelButtonClicked != null)
                CancelButtonClicked(sender, e);
        }
    }
}
