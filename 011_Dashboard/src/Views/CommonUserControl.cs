using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dashboard.Views
{
    /// <summary>
    /// Base for the dashboard pages: a default 800 by 600 size, a themed background and an optional
    /// background image behind each page's content.
    /// </summary>
    public class CommonUserControl : UserControl
    {
        /// <summary>
        /// Runs once initialization ends, after InitializeComponent has set the page's XAML
        /// content, which is then wrapped.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Set default values
            Height = 600;
            // Pages that set their size after InitializeComponent override these defaults.
            Width = 800;

            // Set the background from the resource dictionary
            Background = Application.Current.Resources["UserControlBackgroundBrush"] as SolidColorBrush;

            // Create a new border
            var newBorder = new Border();
            newBorder.VerticalAlignment = VerticalAlignment.Stretch;
            newBorder.HorizontalAlignment = HorizontalAlignment.Stretch;

            // Create a grid
            var grid = new Grid();

            // Create a content presenter and copy all the content into it.
            var content = new ContentPresenter();
            // Must be read before Content is replaced below, or the presenter would receive the
            // new border.
            content.Content = Content;

            // Add the content presenter to the grid
            grid.Children.Add(content);

            // Set the child of the border to be the grid
            newBorder.Child = grid;

            // Set the content of the control to be the new border
            Content = newBorder;

            // Background image should be in the resource dictionary
            if (Application.Current.Resources.Contains("BackgroundImage"))
            {
                // A new Image reusing only the Source is inserted, because an element can have
                // only one parent. Index 0 keeps it behind the page content.
                var image = (Image)Application.Current.Resources["BackgroundImage"];

                // Insert it at index 0 within our grid
                grid.Children.Insert(0,
                    new Image
                    {
                        Source = image.Source,
                        Stretch = Stretch.Fill
                    }
                );
            }
        }
    }
}
