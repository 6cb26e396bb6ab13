/*
 * Reveals each monitor's next picture over the current one in rectangular blocks, one group of
 * blocks per frame. The constructor builds, per monitor, a grid giving the frame on which each
 * block is copied. Each animateFrame call copies the blocks due on the current frame from
 * buffers[1] into buffers[0] and advances a shared counter. On the last frame the whole of
 * buffers[1] is drawn, which also covers edge pixels left over by the integer block sizes. end()
 * jumps straight to that full draw, and ended() reports once it has happened.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace nsRandomPhotoScreensaver
{
// create n x m grid of ints to describe nth animation frame to show grid element

    public class TAnimator
    {
        /// <summary>
        /// Indexed [monitor, column, row]; each value is the frame on which that block is drawn.
        /// </summary>
        private int[,,] grid;
        private int xsize, ysize, xmax, ymax, xmin, ymin;
        /// <summary>
        /// frameNr counts animateFrame calls; maxFrames is the largest value in grid.
        /// </summary>
        private int frameNr, maxFrames;
        private int animType, direction;
        private static Random random = new Random ();


        /// <summary>
        /// Fills grid[monitor, x, y] with the frame at which each block appears. animType 1 is a
        /// wipe column by column, 2 random blocks, 3 a spiral ring by ring from the edge inward,
        /// 0 one of these at random; any other value shows the picture at once on a 1 x 1 grid.
        /// direction reverses the wipe and turns the spiral inside-out.
        /// </summary>
        public TAnimator (int animType, int monitors)
        {
            int i, j, k, frame;

            if (animType == 0)
                animType = random.Next (1, 4);
            this.animType = animType;
            direction = random.Next (2);
            xsize = 7;
            ysize = 5;
            if (animType < 1 || animType > 3)
                xsize = ysize = 1;
            grid = new int[monitors, xsize, ysize];

            for (i = 0; i < monitors; i++)
            {
                if (animType == 1)
                    for (j = 0; j < xsize; j++)
                        for (k = 0; k < ysize; k++)
                            grid[i,j,k] = direction == 0 ? j : xsize - 1 - j;
                else if (animType == 2)
                {
                    // Hands out frames 0 to 34 without repeats, so exactly one random block
                    // appears per frame.
                    ArrayList frames = new ArrayList ();
                    for (frame = 0; frame < xsize * ysize; frame++)
                        frames.Add (frame);
                    for (j = 0; j < xsize; j++)
                        for (k = 0; k < ysize; k++)
                        {
                            frame = random.Next (frames.Count);
                            grid[i,j,k] = (int) frames[frame];
                            frames.RemoveAt (frame);
                        }
                }
                else if (animType == 3)
                {
                    frame = 0;
                    xmin = 0;
                    xmax = xsize - 1;
                    ymin = 0;
                    ymax = ysize - 1;
                    // Each pass numbers one ring clockwise. The guards on the last two loops stop
                    // a single leftover row or column from being numbered twice. For 7 x 5 the
                    // rings take 20, 12 and 3 blocks, leaving frame at 35.
                    while (xmin <= xmax && ymin <= ymax)
                    {
                        for (j = xmin; j <= xmax; j++)
                            grid[i,j,ymin] = frame++;
                        for (k = ymin + 1; k <= ymax; k++)
                            grid[i,xmax,k] = frame++;
                        for (j = xmax - 1; ymin < ymax && j >= xmin; j--)
                            grid[i,j,ymax] = frame++;
                        for (k = ymax - 1; xmin < xmax && k > ymin; k--)
                            grid[i,xmin,k] = frame++;
                        xmin++;
                        xmax--;
                        ymin++;
                        ymax--;
                    }
                    // Maps 0..34 onto 34..0, so the spiral grows outward from the centre.
                    if (direction == 1)
                        for (j = 0; j < xsize; j++)
                            for (k = 0; k < ysize; k++)
                                grid[i,j,k] = frame - 1 - grid[i,j,k];
                }
            }

            // This gives 6 for the wipe and 34 for the other two types. The 1 x 1 grid gives 0, so
            // its first call draws the whole picture.
            maxFrames = 0;
            foreach (int blockFrame in grid)
                maxFrames = Math.Max (maxFrames, blockFrame);
            frameNr = 0;
        }          // TAnimator


        public int animateFrame (ref TSaverMonitor[] saverMonitors)
        {
            int               i, j, k;
            Graphics          g;

            for (i = 0; i < saverMonitors.Length; i++)
            {
                g = Graphics.FromImage (saverMonitors[i].buffers[0]);
                g.SmoothingMode = SmoothingMode.None;


                if (frameNr == maxFrames)
                    g.DrawImage (saverMonitors[i].buffers[1], 0, 0);
                else
                {
                    int blockw, blockh;
                    Rectangle r;

                    // Integer division, for example 1366 / 7 = 195, leaves a 1-pixel strip that
                    // only the final full draw covers.
                    blockw = saverMonitors[i].r.Width / xsize;
                    blockh = saverMonitors[i].r.Height / ysize;

                    for (j = 0; j < xsize; j++)
                        for (k = 0; k < ysize; k++)
                            if (grid[i,j,k] == frameNr)
                            {
                                r = new Rectangle (new Point (j * blockw, k * blockh), new Size (blockw, blockh));
                                // The source rectangle sits at the same position as the
                                // destination, so each block is copied one to one in pixels.
                                g.DrawImage (saverMonitors[i].buffers[1], j * blockw, k * blockh, r, GraphicsUnit.Pixel);
                            }
                }
                g.Dispose ();
            }

            frameNr++;
            // Returns 1 while a later call still has something to draw, and 0 after the final full
            // draw.
            return frameNr <= maxFrames ? 1 : 0;
        }            // animateFrame


        public void end ()
        {
            // Makes the next animateFrame call do the full draw and finish.
            frameNr = maxFrames;
        }


        public bool ended ()
        {
            return (frameNr > maxFrames);
        }

    }          // class TAnimator
}              // namespace
