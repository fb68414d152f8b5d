/*
 * Hosts the ActiveX simulation control in a user control, created by InitializeComponent.
 */
namespace Alvavel.Libs.TalmeZoLib
{
    using System.Windows.Forms;

    public partial class TalmeZoControl : UserControl
    {
        public TalmeZoControl()
        {
            InitializeComponent();
            
        }
      }
}
