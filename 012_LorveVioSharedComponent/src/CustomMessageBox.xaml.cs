/*
 * Code-behind whose constructor only loads the markup-defined content of CustomMessageBox.
 */
using System.Windows;

namespace LorveVio.SharedComponent
{
    public partial class CustomMessageBox
    {
        public CustomMessageBox()
        {
            InitializeComponent();
        }
    }
}
