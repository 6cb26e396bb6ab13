/*
 * Runs the screensaver window across the whole virtual screen, with one TSaverMonitor per screen.
 * The constructor collects the photo files and, if there are any, draws the first set and starts a
 * 50 ms timer. Each tick advances the current TAnimator, which moves the new pictures from
 * buffers[1] into the shown buffers[0]. After config.delay seconds the next set is drawn. OnPaint
 * only copies buffers[0] to the window.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace nsRandomPhotoScreensaver
{
    /// <summary>
    /// The screensaver: a borderless, top-most window over every monitor, a random photo on each,
    /// revealed by a TAnimator. A key, a click or a mouse move of more than a few pixels ends it.
    /// </summary>
    public class fScreensaver : Form
    {
        private fConfig config;
        internal TSaverMonitor[] saverMonitors;
        internal ArrayList photos = new ArrayList ();
        private TAnimator animator;
        private DateTime photoStart;
        private Timer timer = new Timer ();
        private Point mouseStart = Point.Empty;
        private static Random random = new Random ();


        public fScreensaver (fConfig config)
        {
            int i;

            this.config = config;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = SystemInformation.VirtualScreen;
            TopMost = true;
            BackColor = Color.Black;
            DoubleBuffered = true;
            Cursor.Hide ();

            saverMonitors = new TSaverMonitor[Screen.AllScreens.Length];
            for (i = 0; i < saverMonitors.Length; i++)
            {
                Rectangle r = Screen.AllScreens[i].Bounds;
                // Screen bounds are in virtual-screen coordinates; shifting by the window's origin
                // puts them in client coordinates. For example, with the virtual screen starting
                // at x -1920, a monitor at 0 gets r.X 1920.
                r.Offset (-Bounds.X, -Bounds.Y);
                saverMonitors[i] = new TSaverMonitor (r);
            }

            if (Directory.Exists (config.photoFolder))
                foreach (string file in Directory.GetFiles (config.photoFolder, "*", SearchOption.AllDirectories))
                    if (Array.IndexOf (new string[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif" }, Path.GetExtension (file).ToLower ()) >= 0)
                        photos.Add (file);

            // With no photos the timer never starts, and OnPaint shows only the message.
            if (photos.Count > 0)
            {
                nextPhotos ();
                timer.Interval = 50;
                timer.Tick += new EventHandler (timer_Tick);
                timer.Start ();
            }
        }


        // Each monitor draws a random photo into buffers[1], and a new TAnimator reveals them.
        private void nextPhotos ()
        {
            foreach (TSaverMonitor monitor in saverMonitors)
                monitor.drawPhoto ((string) photos[random.Next (photos.Count)], config);
            animator = new TAnimator (config.transitionType, saverMonitors.Length);
            photoStart = DateTime.Now;
        }


        private void timer_Tick (object sender, EventArgs e)
        {
            // photoStart is set when the photos are drawn, so the delay includes the transition
            // time.
            if (DateTime.Now >= photoStart.AddSeconds (config.delay))
            {
                // An unfinished reveal is completed first, since nextPhotos overwrites buffers[1],
                // the picture it is copying.
                if (!animator.ended ())
                {
                    animator.end ();
                    animator.animateFrame (ref saverMonitors);
                }
                nextPhotos ();
            }
            // Once the animator has ended, the window is no longer invalidated until the next set.
            if (!animator.ended ())
            {
                animator.animateFrame (ref saverMonitors);
                Invalidate ();
            }
        }


        protected override void OnPaint (PaintEventArgs e)
        {
            if (photos.Count == 0)
                e.Graphics.DrawString ("No photos found in " + config.photoFolder, Font, Brushes.White, 10, 10);
            foreach (TSaverMonitor monitor in saverMonitors)
                e.Graphics.DrawImage (monitor.buffers[0], monitor.r.Location);
        }


        protected override void OnKeyDown (KeyEventArgs e)
        {
            Close ();
        }


        protected override void OnMouseDown (MouseEventArgs e)
        {
            Close ();
        }


        protected override void OnMouseMove (MouseEventArgs e)
        {
            // The first move only records the start point. A later move more than 5 pixels from it
            // on either axis closes the window: 100 then 104 stays open, and 120 closes it.
            if (mouseStart.IsEmpty)
                mouseStart = e.Location;
            else if (Math.Abs (e.X - mouseStart.X) > 5 || Math.Abs (e.Y - mouseStart.Y) > 5)
                Close ();
        }
    }          // class fScreensaver
}              // namespace
