using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AlnoRa
{
	/// <summary>
	/// view interaction logic of virtual tour planner
	/// </summary>
    public partial class VirtualTourPlannerWindow : Window
    {
        /// <summary>
        /// The window has no code-behind logic, and its layout comes entirely from the XAML.
        /// </summary>
        public VirtualTourPlannerWindow()
		{
			this.InitializeComponent();
        }
    }
}
