/*
 * Supplies the dialog images as blank 20×20 bitmaps; each property read creates a new Bitmap.
 */
using System.Drawing;

namespace libPersonal.Properties
{
    /// <summary>
    /// The plug-in's images: blank placeholders.
    /// </summary>
    internal static class Resources
    {
        internal static Image dialog_clean
        {
            get { return new Bitmap(20, 20); }
        }

        internal static Image dialog_warning
        {
            get { return new Bitmap(20, 20); }
        }
    }
}
