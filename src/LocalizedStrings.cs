/*
 * Wraps one shared static AppResources instance in an instance property, so every LocalizedStrings
 * object returns the same resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Sweetheart.lang;

namespace Sweetheart
{
    public class LocalizedStrings
    {
        public LocalizedStrings()
        {
        }

        private static AppResources localizedresources = new AppResources();

        public AppResources LocRes
        {
            get { return localizedresources; }
        }
    }
}
