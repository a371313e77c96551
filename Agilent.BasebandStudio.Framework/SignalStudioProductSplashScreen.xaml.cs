/*
 * User control whose constructor loads its markup-defined content, with a handler that shows a
 * blocking message box whenever it runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace Agilent.BasebandStudio.Framework
{
    /// <summary>
    /// Interaction logic for SignalStudioProductSplashScreen.xaml
    /// </summary>
    public partial class SignalStudioProductSplashScreen : UserControl
    {
        public SignalStudioProductSplashScreen()
        {
            // Loads the paired XAML; named elements from it are unset until this runs.
            InitializeComponent();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("The user control was unloaded");
        }
    }
}
