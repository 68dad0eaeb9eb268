/*
 * Fills its TilesContainer with four placeholder titles on construction, then records the index of
 * a clicked tile and shows that index in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for mainpagecontentgrid.xaml
    /// </summary>
    public partial class MainContentGrid : UserControl
    {
        ObservableCollection<string> tileTitles;

        public MainContentGrid()
        {
            InitializeComponent();
            tileTitles = new System.Collections.ObjectModel.ObservableCollection<string>();
            tileTitles.Add("Tile1");
            tileTitles.Add("Tile2");
            tileTitles.Add("Tile3");
            tileTitles.Add("Tile4");

            // With only four titles, the container wires no hover scrolling, because that needs
            // more than four.
            this.TilesContainer.initTiles(tileTitles);

        }   

        public void IntelTileClicked(int selectedIndex)
        {
            this.TilesContainer.SelectedIndex = selectedIndex;
        }

        private void IntelTile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tile's Tag holds its index as set by initTiles. If the source is not an
                // IntelTile or its Tag is not an int, the catch shows a generic message instead.
                IntelTile intTile = e.OriginalSource as IntelTile;
                this.IntelTileClicked((int)intTile.Tag);
                System.Windows.MessageBox.Show("Inside mainpage grid - Tag is :: " + intTile.Tag);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("Exception in MainPage Grid");
            }

        }
    }
}
