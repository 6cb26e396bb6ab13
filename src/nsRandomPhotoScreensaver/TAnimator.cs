using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace nsRandomPhotoScreensaver
{
// create n x m grid of ints to describe nth animation frame to show grid element

    public class TAnimator
    {
        private int[,,] grid;
        private int xsize, ysize, xmax, ymax, xmin, ymin;
        private int frameNr, maxFrames;
        private int animType, direction;


        /// <summary>
        /// Per monitor, copies into buffers[0] every block of buffers[1] whose grid entry equals
        /// the current frame. Returns 1 while frames remain and 0 after the last one.
        /// </summary>
        public int animateFrame (ref TSaverMonitor[] saverMonitors)
        {
            int               i, j, k;
            Graphics          g;

            for (i = 0; i < saverMonitors.Length; i++)
            {
                g = Graphics.FromImage (saverMonitors[i].buffers[0]);
                g.SmoothingMode = SmoothingMode.None;


                // The last frame copies the whole picture, which also fills the edge pixels that
                // whole blocks leave out.
                if (frameNr == maxFrames)
                    g.DrawImage (saverMonitors[i].buffers[1], 0, 0);
                else
                {
                    int blockw, blockh;
                    Rectangle r;

                    // Integer division drops the remainder: 1920 / 7 gives 274, leaving 2 columns
                    // for the last frame to fill.
                    blockw = saverMonitors[i].r.Width / xsize;
                    blockh = saverMonitors[i].r.Height / ysize;

                    for (j = 0; j < xsize; j++)
                        for (k = 0; k < ysize; k++)
                            if (grid[i,j,k] == frameNr)
                            {
                                r = new Rectangle (new Point (j * blockw, k * blockh), new Size (blockw, blockh));
                                g.DrawImage (saverMonitors[i].buffers[1], j * blockw, k * blockh, r, GraphicsUnit.Pixel);
                            }
                }
            }

            frameNr++;
            // After frame maxFrames has been drawn, frameNr is maxFrames + 1, so 0 is returned.
            return frameNr <= maxFrames ? 1 : 0;
        }            // animateFrame


        public void end ()
        {
            // The next animateFrame then draws the full picture, and ended() becomes true.
            frameNr = maxFrames;
        }


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ended ()
        {
            return (frameNr > maxFrames);
        }

    }          // class TAnimator
}              // namespace
