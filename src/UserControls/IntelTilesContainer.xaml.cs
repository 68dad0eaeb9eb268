/*
 * Builds a horizontally scrolling strip of tiles from a list of titles and slides it left or
 * right. Either initTiles overload creates one IntelTile per title, pairs the tiles into vertical
 * WrapPanel columns inside mystackPanel, and records them in OptionTiles and WrapPanels.
 * ButtonRightClick and ButtonClick animate mystackPanel's Canvas.Left to a negative offset or back
 * to zero. They are triggered by hovering near the canvas edges, by a drag whose start and end X
 * positions are compared, or by callers. ResizeTiles recomputes tile sizes from TileCanvas
 * whenever the canvas changes size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using MetroIntelGenericUIFramework.Common.Utils;
using System.Windows.Automation;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for IntelTilesContainer.xaml
    /// </summary>
    public partial class IntelTilesContainer : UserControl
    {
        /// <summary>
        /// Set by initTiles to the number of titles, and used by ResizeTiles as the count of tiles
        /// to size.
        /// </summary>
        public int TileCount { get; set; }
        /// <summary>
        /// Not read here; MainContentGrid stores the clicked tile's index in it.
        /// </summary>
        public int SelectedIndex { get; set; }
        public ObservableCollection<Uri> TileImageSources { get; set; }
        /// <summary>
        /// Pointer X positions relative to TileCanvas: DragStart and DragComplete capture _start
        /// and _end, and the hover handler captures _current.
        /// </summary>
        double _start, _end, _current;

        public IntelTilesContainer()
        {
            InitializeComponent();
            // These collections start empty, and the initTiles overloads add to them without
            // clearing them first.
            this.OptionTiles = new System.Collections.ObjectModel.Collection<IntelTile>();
            this.WrapPanels = new System.Collections.ObjectModel.Collection<WrapPanel>();
            this.TileTitles = new ObservableCollection<string>();
            this.TileImageSources = new ObservableCollection<Uri>();
        }

        public System.Collections.ObjectModel.Collection<WrapPanel> WrapPanels { get; set; }
        public System.Collections.ObjectModel.Collection<IntelTile> OptionTiles { get; set; }
        public ObservableCollection<string> TileTitles { get; set; }

        public bool initTiles(ObservableCollection<string> TileTitles)
        {
            // Starts at -1 so that the first even index advances it to column 0.
            int rowCntr = -1;
            this.TileCount = 0;

            for (int intelTileCounter = 0; intelTileCounter < TileTitles.Count; intelTileCounter++)
            {
                this.TileCount = this.TileCount + 1;

                // Every even index opens a new column, so tiles 0 and 1 share column 0 and tiles 2
                // and 3 share column 1. Five titles give three columns, and the last holds one
                // tile.
                if (intelTileCounter % 2 == 0)
                {
                    WrapPanels.Add(new WrapPanel());
                    rowCntr++;
                    
                    mystackPanel.Children.Add(this.WrapPanels[rowCntr]);

                    WrapPanels[rowCntr].Orientation = Orientation.Vertical;
                    WrapPanels[rowCntr].Margin = new Thickness(2);
                }

                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // Every tile in this overload gets the same default image, given as a relative
                // path.
                image.UriSource = new Uri("..\\Images\\Apphub_Tile.png", UriKind.RelativeOrAbsolute);
                image.EndInit();

                IntelTile intelTile = new IntelTile(TileTitles[intelTileCounter], image);
                // The automation id and Tag both carry the zero-based index, and MainContentGrid
                // casts Tag back to int on click.
                AutomationProperties.SetAutomationId(intelTile, "Tile_" + intelTileCounter);
                intelTile.Tag = intelTileCounter;
                OptionTiles.Add(intelTile);
                WrapPanels[rowCntr].Children.Add(OptionTiles[intelTileCounter]);

                // Hover scrolling is wired only when there are more than four titles, and then
                // only on tiles 0 and 1 and on indices 4 and up. With six titles that means tiles
                // 0, 1, 4 and 5, and tiles 2 and 3 never trigger it.
                if ((TileTitles.Count > 4 && intelTileCounter < 2) || (TileTitles.Count > 4 && intelTileCounter > 3))
                {
                    intelTile.MouseEnter += new System.Windows.Input.MouseEventHandler(InteltileMouseEnter);
                }
            }

            return true;
        }

        public bool initTiles(ObservableCollection<string> TileTitles, ObservableCollection<BitmapImage> imagesForTiles)
        {
            // When there are fewer images than titles, the caller's image collection is padded in
            // place with the default image, so every title has an image at the same index.
            if (TileTitles.Count != imagesForTiles.Count)
            {
                if (TileTitles.Count > imagesForTiles.Count)
                {
                    int diff = TileTitles.Count - imagesForTiles.Count;
                    for (int tileNoImage = 0; tileNoImage < diff; tileNoImage++)
                    {
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.UriSource = new Uri("..\\Images\\Apphub_Tile.png", UriKind.RelativeOrAbsolute);
                        image.EndInit();

                        imagesForTiles.Add(image);
                    }
                }
            }

            int rowCntr = -1;
            this.TileCount = 0;

            for (int intelTileCounter = 0; intelTileCounter < TileTitles.Count; intelTileCounter++)
            {
                this.TileCount = this.TileCount + 1;

                if (intelTileCounter % 2 == 0)
                {
                    WrapPanels.Add(new WrapPanel());
                    rowCntr++;
                    
                    mystackPanel.Children.Add(this.WrapPanels[rowCntr]);

                    WrapPanels[rowCntr].Orientation = Orientation.Vertical;
                    WrapPanels[rowCntr].Margin = new Thickness(2);
                }

                // Title and image are paired by index; layout, ids and hover wiring otherwise
                // match the single-argument overload.
                IntelTile intelTile = new IntelTile(TileTitles[intelTileCounter], imagesForTiles[intelTileCounter]);
                AutomationProperties.SetAutomationId(intelTile, "Tile_" + intelTileCounter);
                intelTile.Tag = intelTileCounter;
                OptionTiles.Add(intelTile);
                WrapPanels[rowCntr].Children.Add(OptionTiles[intelTileCounter]);

                if ((TileTitles.Count > 4 && intelTileCounter < 2) || (TileTitles.Count > 4 && intelTileCounter > 3))
                {
                    intelTile.MouseEnter += new System.Windows.Input.MouseEventHandler(InteltileMouseEnter);
                }
            }

            return true;
        }

        private void InteltileMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Past 80% of the canvas width the strip slides left, and below 20% it slides back. On
            // a 500-wide canvas that means beyond 400 or under 100; positions in between do
            // nothing.
            this._current = e.GetPosition(this.TileCanvas).X;
            double width = this.TileCanvas.ActualWidth;
            if (this._current > (0.8 * width))
            {
                this.ButtonRightClick();
            }
            else if (this._current < (0.2 * width))
            {
                this.ButtonClick();
            }
        }

        public void ButtonRightClick()
        {
            // Slides the strip left to -(half the first tile's width + tile count / 2 + 10), using
            // integer division on the count. For 200-wide tiles and six tiles that is -(100 + 3 +
            // 10) = -113. OptionTiles[0] is read, so at least one tile must exist.
            DoubleAnimationUsingKeyFrames move = new DoubleAnimationUsingKeyFrames();
            move.KeyFrames.Add(
                new SplineDoubleKeyFrame(-((this.OptionTiles[0].ActualWidth / 2) + (this.OptionTiles.Count / 2) + 10), KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5)),
                        new KeySpline(0.161, 0.079, 0.008, 1)));

            // HoldEnd keeps Canvas.Left at the final offset after the half-second animation
            // instead of letting it snap back.
            move.FillBehavior = FillBehavior.HoldEnd;
            this.mystackPanel.BeginAnimation(Canvas.LeftProperty, move);
            move.KeyFrames.Clear();
        }

        public void ButtonClick()
        {
            // Animates Canvas.Left back to 0 with the same half-second spline, undoing
            // ButtonRightClick.
            DoubleAnimationUsingKeyFrames move = new DoubleAnimationUsingKeyFrames();
            move.KeyFrames.Add(
                new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5)),
                        new KeySpline(0.161, 0.079, 0.008, 1)));

            move.FillBehavior = FillBehavior.HoldEnd;
            this.mystackPanel.BeginAnimation(Canvas.LeftProperty, move);
            move.KeyFrames.Clear();
        }

        private void DragStart(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.MouseEventArgs m = e as System.Windows.Input.MouseEventArgs;
            // Treats the routed event as a mouse event and keeps its X position for DragComplete.
            _start = m.GetPosition(this.TileCanvas).X;
        }
        private void DragComplete(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.MouseEventArgs m = e as System.Windows.Input.MouseEventArgs;
            _end = m.GetPosition(this.TileCanvas).X;
            // A leftward drag (start right of end) slides the strip left, a rightward drag slides
            // it back, and equal positions do nothing. For example, a start of 300 and an end of
            // 120 give 180 > 0, which calls ButtonRightClick.
            if (_start - _end > 0)
            {
                this.ButtonRightClick();
                return;
            }

            if (_start - _end < 0)
            {
                this.ButtonClick();
                return;
            }
        }

        private void TileCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeTiles();
        }

        private void ResizeTiles()
        {
            // Skips sizing while the canvas has no height yet, such as before the first layout
            // pass.
            if (0 != this.TileCanvas.ActualHeight)
            {
                for (int intWrapPanelLoc = 0; intWrapPanelLoc < this.WrapPanels.Count; intWrapPanelLoc++)
                {
                    // Each column is made as tall as the canvas.
                    this.WrapPanels[intWrapPanelLoc].Height = this.TileCanvas.ActualHeight;
                    for (int intelTileCounter = 0; intelTileCounter < this.TileCount; intelTileCounter++)
                    {
                        // Each tile is read as child counter % 2 of the current column, and the
                        // column index advances after every odd counter. As a result, tiles 0 and
                        // 1 come from one column and tiles 2 and 3 from the next.
                        IntelTile intTile = this.WrapPanels[intWrapPanelLoc].Children[intelTileCounter % 2] as IntelTile;
                        // Two tiles stack in each column, so a tile's height is half of (canvas
                        // height minus 8). Its width fits 2.5 tiles across after subtracting 10,
                        // so a 410x300 canvas gives 160x146 tiles.
                        intTile.Height = ((TileCanvas.ActualHeight - 8) / 2);
                        intTile.Width = ((TileCanvas.ActualWidth - 10) / 2.5);
                        if ((intelTileCounter - 1) % 2 == 0 && intelTileCounter != 0)
                        {
                            intWrapPanelLoc++;
                        }

                    }
                }
            }
        }
    }
}
