using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Galsator.Common.UI.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Galsator.Common.UI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap arrow_left_active_12
        {
            get { return (Bitmap)ResourceManager.GetObject("arrow_left_active_12", Culture); }
        }

        internal static Bitmap arrow_right_active_12
        {
            get { return (Bitmap)ResourceManager.GetObject("arrow_right_active_12", Culture); }
        }

        internal static Bitmap icon_search16
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_search16", Culture); }
        }
    }
}
