/*
 * Gives typed access to bitmaps in the assembly's embedded resources. One ResourceManager is
 * created on first use, and every property looks its image up by name with the current Culture.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace ImagingWorkstation.Properties
{
    /// <summary>The images of Resources.resx (blank placeholders for the toolbar and gender icons).</summary>
    internal class Resources
    {
        /// <summary>
        /// Shared by every property; stays null until ResourceManager is first read.
        /// </summary>
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on first access and reused by every later lookup.
                if (resourceMan == null)
                {
                    // The base name must match the embedded resources of this assembly, or lookups
                    // throw MissingManifestResourceException.
                    resourceMan = new ResourceManager("ImagingWorkstation.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Null by default, in which case ResourceManager uses the thread's current UI culture;
        /// setting it changes the culture of every later lookup.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Users1
        {
            // Looks the image up under the property's own name; a name missing from the resource
            // set yields null, and the cast passes null through.
            get { return (Bitmap)ResourceManager.GetObject("Users1", resourceCulture); }
        }

        internal static Bitmap Save1
        {
            get { return (Bitmap)ResourceManager.GetObject("Save1", resourceCulture); }
        }

        internal static Bitmap Modify1
        {
            get { return (Bitmap)ResourceManager.GetObject("Modify1", resourceCulture); }
        }

        internal static Bitmap clear2
        {
            get { return (Bitmap)ResourceManager.GetObject("clear2", resourceCulture); }
        }

        internal static Bitmap _new
        {
            // Looked up under the name _new, underscore included.
            get { return (Bitmap)ResourceManager.GetObject("_new", resourceCulture); }
        }

        internal static Bitmap Settings
        {
            get { return (Bitmap)ResourceManager.GetObject("Settings", resourceCulture); }
        }

        internal static Bitmap config
        {
            get { return (Bitmap)ResourceManager.GetObject("config", resourceCulture); }
        }

        internal static Bitmap Synchronize
        {
            get { return (Bitmap)ResourceManager.GetObject("Synchronize", resourceCulture); }
        }

        internal static Bitmap female
        {
            get { return (Bitmap)ResourceManager.GetObject("female", resourceCulture); }
        }

        internal static Bitmap male
        {
            get { return (Bitmap)ResourceManager.GetObject("male", resourceCulture); }
        }

        internal static Bitmap Modify
        {
            get { return (Bitmap)ResourceManager.GetObject("Modify", resourceCulture); }
        }

        internal static Bitmap Search
        {
            get { return (Bitmap)ResourceManager.GetObject("Search", resourceCulture); }
        }

        internal static Bitmap BarcodeInsert
        {
            get { return (Bitmap)ResourceManager.GetObject("BarcodeInsert", resourceCulture); }
        }
    }
}
