/*
 * Pairs a theme name with an icon brush and maps App.Theme to a packaged main image. GetMainImage
 * returns heart for 1, heart_f for 2, flower for 3 and own for 0.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sweetheart
{
    public class Theme
    {
        // Name of the theme
        public string Name { get; set; }

        // Color used for drawing the icon on the theme selection page
        public Brush Icon { get; set; }

        // Constructor
        public Theme(string name, Brush icon)
        {
            Name = name;
            Icon = icon;
        }

        public static ImageSource GetMainImage()
        {
            // Stays null for any App.Theme outside 0 to 3, so a caller's ImageBrush gets no image.
            ImageSource img = null;

            if (App.Theme == 1)
            {
                img = new BitmapImage(new Uri("/Sweetheart;component/gfx/themes/heart/main.jpg", UriKind.Relative));
            }
            else if (App.Theme == 2)
            {
                img = new BitmapImage(new Uri("/Sweetheart;component/gfx/themes/heart_f/main.jpg", UriKind.Relative));
            }
            else if (App.Theme == 3)
            {
                img = new BitmapImage(new Uri("/Sweetheart;component/gfx/themes/flower/main.jpg", UriKind.Relative));
            }
            else if (App.Theme == 0)
            {
                // Theme 0 also has a packaged image, which MainPage uses as the background behind
                // the user's picture.
                img = new BitmapImage(new Uri("/Sweetheart;component/gfx/themes/own/main.jpg", UriKind.Relative));
            }


            return img;
        } 
    }
}
