/*
 * Reads a photo's Exif, IPTC and XMP metadata through a native Exiv2Image and lists the entries
 * whose keys pass match. The constructor opens the image and records in success whether that
 * worked. find reads keys and values only while success holds. DestroyExiv2Image releases the
 * image once and clears success, so any later find returns an empty list.
 */
namespace nsRandomPhotoScreensaver
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using std;

    public partial class TMetadata
    {
        public unsafe TMetadata(fConfig config, string filename)
        {
            this.config = config;
            this.filename = filename;
            // Case-insensitive; an invalid pattern in the settings makes this constructor throw
            // ArgumentException.
            this.reKeyFilter = new Regex(config.metadataKeyFilter, RegexOptions.IgnoreCase);
            f path = new f();
            this.MarshalString(filename, &path);
            this.exiv2Image = Exiv2Image.open(&path);
            // Exiv2Image.open only hands the chars to the native reader and keeps no pointer to
            // them, so they can be freed at once.
            Marshal.FreeHGlobal((IntPtr) path.chars);
            this.success = this.exiv2Image != null;
        }

        public ArrayList find(string key)
        {
            return this.find(key, false);
        }

        /// <summary>
        /// The Exif, IPTC and XMP items whose key match(key, filter, regexp) accepts; none when
        /// the file could not be read.
        /// </summary>
        public unsafe ArrayList find(string filter, bool regexp)
        {
            ArrayList list = new ArrayList();
            if (this.success)
            {
                foreach (string key in this.exiv2Image->keys())
                {
                    if (this.match(key, filter, regexp))
                    {
                        list.Add(new TMetadataItem(key, this.exiv2Image->value(key)));
                    }
                }
            }
            return list;
        }

        private unsafe void DestroyExiv2Image()
        {
            if (this.success)
            {
                Exiv2Image.release(this.exiv2Image);
                this.exiv2Image = null;
                this.success = false;
            }
        }
    }
}
