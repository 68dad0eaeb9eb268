using System.Windows.Input;
using MetroIntelGenericUIFramework.ViewModels;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for SubTab.xaml
    /// </summary>
    public partial class SubTab
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SubTab()
        {
            // Builds the elements declared in the XAML, including the mouse-down hookup.
            InitializeComponent();
        }

        /// <summary>
        /// This is an event handler for the case when the mouse clicks on 
        /// the sub tab item
        /// </summary>
        /// <param name="sender">Event generator</param>
        /// <param name="e">Mouse event arguments</param>
        private void SubTabMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The DataContext may be unset or of another type; the click is then ignored instead
            // of throwing.
            SubTabControlVM vm = DataContext as SubTabControlVM;
            if(null != vm)
                vm.SubTabMouseDown();
        }
    }
}
