/*
 * A WPF splash window whose constructor only builds its XAML layout.
 */
using System.Windows;

namespace ObroZa.WPF
{
    public partial class SplashScreen : Window
    {
        private bool loaded = false;
        public SplashScreen()
        {

            InitializeComponent();
        }

    }
    
}
