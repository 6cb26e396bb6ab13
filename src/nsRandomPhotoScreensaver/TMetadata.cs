/*
 * Looks up metadata items through find and turns the EXIF orientation tag into a RotateFlipType
 * that System.Drawing can apply. Tag keys are matched against a filter, either as a
 * case-insensitive exact match or through reKeyFilter. The MarshalString overloads copy a string
 * into unmanaged memory and hand its pointer and length to native helpers. The native image in
 * exiv2Image is released through the Dispose pattern.
 */
namespace nsRandomPhotoScreensaver
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using std;

    public partial class TMetadata : IDisposable
    {
        private fConfig config;
        private bool success;
        private string filename;
        private unsafe Exiv2Image* exiv2Image;
        private Regex reKeyFilter;

        /// <summary>
        /// Releases the native image only when reached from Dispose(); with disposing false nothing
        /// is freed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DestroyExiv2Image();
            }
        }

        /// <summary>
        /// Converts the first Exif.Image.Orientation item to an integer, or gives 0 when no item is
        /// found.
        /// </summary>
        public int getExifImageOrientation()
        {
            ArrayList list = this.find("Exif.Image.Orientation");
            if (list.Count > 0)
            {
                return Convert.ToInt32(((TMetadataItem) list[0]).plainValue);
            }
            return 0;
        }

        public RotateFlipType getExifImageOrientationRFT()
        {
            // EXIF orientation values map to the turn that shows the image upright, e.g. 6 gives
            // Rotate90FlipNone, a clockwise quarter turn; 0, 1 and unknown values mean no
            // transform.
            switch (this.getExifImageOrientation())
            {
                case 2:
                    return RotateFlipType.RotateNoneFlipX;

                case 3:
                    return RotateFlipType.Rotate180FlipNone;

                case 4:
                    return RotateFlipType.Rotate180FlipX;

                case 5:
                    return RotateFlipType.Rotate90FlipX;

                case 6:
                    return RotateFlipType.Rotate90FlipNone;

                case 7:
                    return RotateFlipType.Rotate270FlipX;

                case 8:
                    return RotateFlipType.Rotate270FlipNone;
            }
            return RotateFlipType.RotateNoneFlipNone;
        }

        private unsafe void MarshalString(string s, f* os)
        {
            // The loop counts bytes up to the terminator ("abc" gives 3, an empty string 0), and
            // the buffer is freed once Module1.el returns.
            IntPtr ptr = Marshal.StringToHGlobalAnsi(s);
            sbyte* pointer = (sbyte*) ptr.ToPointer();
            sbyte* end = pointer;
            if ((*pointer) != 0)
            {
                do
                {
                    end++;
                }
                while ((*end) != 0);
            }
            uint length = (uint) (end - pointer);
            Module1.el(os, pointer, length);
            Marshal.FreeHGlobal(ptr);
        }

        private unsafe void MarshalString(string s, h* os)
        {
            // Same steps on a UTF-16 copy, so the length counts 2-byte chars, not bytes.
            IntPtr ptr = Marshal.StringToHGlobalUni(s);
            char* pointer = (char*) ptr.ToPointer();
            char* end = pointer;
            if ((*pointer) != '\0')
            {
                do
                {
                    end++;
                }
                while ((*end) != '\0');
            }
            uint length = (uint) (end - pointer);
            Module1.ej(os, pointer, length);
            Marshal.FreeHGlobal(ptr);
        }

        public bool match(string key, string filter)
        {
            // An empty key never matches, not even an empty filter.
            if ((key != string.Empty) && (string.Compare(key, filter, StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                return true;
            }
            return false;
        }

        public bool match(string key, string filter, bool regexp)
        {
            // With regexp set, filter is ignored and reKeyFilter alone decides.
            if (regexp)
            {
                return this.reKeyFilter.IsMatch(key);
            }
            if ((key != string.Empty) && (string.Compare(key, filter, StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                return true;
            }
            return false;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
