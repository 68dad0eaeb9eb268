/*
 * Opens an empty 600 by 600 modal window, kept off the taskbar, when the preferences button is
 * clicked; ShowDialog blocks until that window closes.
 */
using System.Windows;
using System.Windows.Controls;


namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for optionsgrid.xaml
    /// </summary>
    public partial class OptionsGrid : UserControl
    {

        public OptionsGrid()
        {
            InitializeComponent();
        }

        private void Pref_Button_Click(object sender, RoutedEventArgs e)
        {
            Window intOptionsWindow = new Window();
            intOptionsWindow.ShowInTaskbar = false;
            intOptionsWindow.Height = 600;
            intOptionsWindow.Width = 600;
            intOptionsWindow.ShowDialog();
        }
    }
}
