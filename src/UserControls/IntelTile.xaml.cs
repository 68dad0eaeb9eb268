using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for IntelTile.xaml: a tile of IntelTilesContainer that shows an image and a title.
    /// </summary>
    public partial class IntelTile : Button
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntelTile"/> class.
        /// </summary>
        /// <param name="title">The tile's title.</param>
        /// <param name="image">The tile's image.</param>
        public IntelTile(string title, BitmapImage image)
        {
            // TileImage and TileTitle are null until InitializeComponent has run, so this call
            // must come first.
            InitializeComponent();
            TileImage.Source = image;
            TileTitle.Text = title;
        }
    }
}
