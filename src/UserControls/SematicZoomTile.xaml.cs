/*
 * Tile control that SemanticZoom creates for headers and sub-pages, setting the text of its
 * TextOnTile element.
 */
using System.Windows;
using System.Windows.Controls;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for SematicZoomTile.xaml
    /// </summary>
    public partial class SematicZoomTile : UserControl
    {
        public SematicZoomTile()
        {
            InitializeComponent();
        }
    }
}
