/*
 * Builds a fixed navigation overview. Each main page becomes a vertical WrapPanel that holds a
 * large header tile followed by smaller tiles for its sub-pages, and the panels are added to
 * semanticZoomPanel. The constructor runs initNavigation once; the SubPages and MainPages setters
 * only replace the lists and do not rebuild the panels.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MetroIntelGenericUIFramework.UserControls
{
    public partial class SemanticZoom : UserControl
    {
        private List<List<string>> subPages = null;
        private List<string> mainPages;
        private List<WrapPanel> optionsPanelList;

        public SemanticZoom()
        {
            this.InitializeComponent();
            initNavigation();
        }

        public List<List<string>> SubPages
        {
            get
            {
                return subPages;
            }
            set
            {
                subPages = value;
            }
        }

        public List<string> MainPages
        {
            get
            {
                return mainPages;
            }
            set
            {
                mainPages = value;
            }
        }

        /// <summary>
        /// Sub-page list i belongs to main page i. Only the first main page has one here, so
        /// Display gets four sub tiles and the other three pages show only their header.
        /// </summary>
        public void initNavigation()
        {
            optionsPanelList = new List<WrapPanel>();
            mainPages = new List<string>();
            subPages = new List<List<string>>();

            mainPages.Add("Display");
            mainPages.Add("3D");
            mainPages.Add("Media");
            mainPages.Add("Power");

            List<string> mainPage1 = new List<string>();
            mainPage1.Add("Display");
            mainPage1.Add("Multiple Display");
            mainPage1.Add("Custom Settings");
            mainPage1.Add("MCCS");

            subPages.Add(mainPage1);

            for (int i = 0; i < mainPages.Count;i++)
            {
                WrapPanel categoryPanel = new WrapPanel();
                categoryPanel.Orientation = Orientation.Vertical;
                categoryPanel.Margin = new Thickness(2);
                SematicZoomTile header = new SematicZoomTile();
                // Headers are 100 high and sub tiles 80, so each main page stands out at the top
                // of its column.
                header.Height = 100;
                header.Margin = new Thickness(5);
                header.TextOnTile.Text = mainPages[i];
                categoryPanel.Children.Add(header);

                // The bound check lets main pages without a sub-page list still get a header.
                if (i < subPages.Count)
                {
                    for (int k = 0; k < subPages[i].Count; k++)
                    {
                        SematicZoomTile subHeader = new SematicZoomTile();
                        subHeader.Height = 80;
                        subHeader.Margin = new Thickness(5);
                        subHeader.TextOnTile.Text = subPages[i][k];
                        categoryPanel.Children.Add(subHeader);
                    }
                }
                optionsPanelList.Add(categoryPanel);
                semanticZoomPanel.Children.Add(categoryPanel);
            }
        }
    }
}
