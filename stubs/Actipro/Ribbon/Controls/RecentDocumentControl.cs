// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.RecentDocumentControl
// and RecentDocumentMenu: the list of a RecentDocumentManager's documents; clicking one runs
// ApplicationCommands.Open with its IDocumentReference as the parameter.
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.DocumentManagement;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class RecentDocumentControl : Control
    {
        public static readonly DependencyProperty RecentDocumentManagerProperty = DependencyProperty.Register("RecentDocumentManager", typeof(RecentDocumentManager), typeof(RecentDocumentControl));

        static RecentDocumentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RecentDocumentControl), new FrameworkPropertyMetadata(typeof(RecentDocumentControl)));
        }

        public RecentDocumentManager RecentDocumentManager
        {
            get { return (RecentDocumentManager)GetValue(RecentDocumentManagerProperty); }
            set { SetValue(RecentDocumentManagerProperty, value); }
        }
    }

    public class RecentDocumentMenu : RecentDocumentControl
    {
    }
}
