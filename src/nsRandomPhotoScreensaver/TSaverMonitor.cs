using System;
using System.Drawing;
using System.IO;

namespace nsRandomPhotoScreensaver
{
    /// <summary>
    /// One monitor: r is its bounds on the screensaver window, buffers[0] the picture shown there
    /// and buffers[1] the next one.
    /// </summary>
    public class TSaverMonitor
    {
        public Rectangle r;
        public Bitmap[] buffers;
        private static Random random = new Random ();


        public TSaverMonitor (Rectangle r)
        {
            this.r = r;
            buffers = new Bitmap[] { new Bitmap (r.Width, r.Height), new Bitmap (r.Width, r.Height) };
        }


        /// <summary>
        /// Draws the photo into buffers[1], turned upright, scaled to fit and centred on black,
        /// with the caption of its file name and the metadata that the key filter matches.
        /// </summary>
        public void drawPhoto (string filename, fConfig config)
        {
            string caption = Path.GetFileName (filename);

            using (Graphics g = Graphics.FromImage (buffers[1]))
            using (Image photo = Image.FromFile (filename))
            {
                using (TMetadata metadata = new TMetadata (config, filename))
                {
                    photo.RotateFlip (metadata.getExifImageOrientationRFT ());
                    foreach (TMetadataItem item in metadata.find (config.metadataKeyFilter, true))
                        caption += "\n" + item.key + ": " + item.plainValue;
                }

                float scale = Math.Min ((float) r.Width / photo.Width, (float) r.Height / photo.Height);
                int w = (int) (photo.Width * scale), h = (int) (photo.Height * scale);
                g.Clear (Color.Black);
                g.DrawImage (photo, (r.Width - w) / 2, (r.Height - h) / 2, w, h);

                TTextPosition position = config.textPosition;
                if (position.getPositionX () == TTextPosition.THorizontal.tpXNone || position.getPositionY () == TTextPosition.TVertical.tpYNone)
                    return;
                SizeF size = g.MeasureString (caption, config.font);
                g.DrawString (caption, config.font, Brushes.White,
                              place ((int) position.getPositionX (), r.Width - size.Width),
                              place ((int) position.getPositionY (), r.Height - size.Height));
            }
        }            // drawPhoto


        // position 1 is Left or Top, 2 Middle, 3 Right or Bottom, 4 Random; room is the free space.
        private static float place (int position, float room)
        {
            if (position == 4)
                return (float) random.NextDouble () * room;
            return room * (position - 1) / 2;
        }
    }          // class TSaverMonitor
}              // namespace
