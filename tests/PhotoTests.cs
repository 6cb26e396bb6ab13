/*
 * Exercises the photo side against photo.jpg: the metadata reader, drawing one monitor's picture
 * and caption, each transition type, and the screensaver's folder scan and mouse exit. The checks
 * read pixels directly. A pixel counts as caption text when its brightness exceeds 0.9, which the
 * red, blue and black of the pictures never reach.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nsRandomPhotoScreensaver;
using Xunit;

// photo.jpg: 80 x 40, left half red and right half blue, Exif.Image.Orientation 6, Exif.Image.Model TestCam.
public class PhotoTests
{
    [Fact]
    public void MetadataTurnsThePhotoUprightAndFindsItsEntries()
    {
        fConfig config = new fConfig();
        // Lower case on purpose: the filter is matched ignoring case.
        config.metadataKeyFilter = @"^exif\.image\.(model|orientation)$";
        using (TMetadata metadata = new TMetadata(config, "photo.jpg"))
        {
            Assert.Equal(6, metadata.getExifImageOrientation());
            Assert.Equal(RotateFlipType.Rotate90FlipNone, metadata.getExifImageOrientationRFT());
            // A plain key is found even when its case differs.
            Assert.Equal("TestCam", ((TMetadataItem)metadata.find("EXIF.Image.Model")[0]).plainValue);
            // In regexp mode the entries come from the config's filter, so the string passed is
            // ignored. The keys are sorted because their order is not asserted.
            Assert.Equal(new[] { "Exif.Image.Model", "Exif.Image.Orientation" },
                metadata.find("ignored", true).Cast<TMetadataItem>().Select(item => item.key).OrderBy(key => key));
            // An empty key with an empty filter is no match.
            Assert.False(metadata.match("", ""));
        }
        // Exiv2 cannot read a text file named .jpg, so find is empty and the orientation falls
        // back to no rotation.
        File.WriteAllText("not-a-photo.jpg", "text");
        using (TMetadata metadata = new TMetadata(config, "not-a-photo.jpg"))
        {
            Assert.Empty(metadata.find("", true));
            Assert.Equal(RotateFlipType.RotateNoneFlipNone, metadata.getExifImageOrientationRFT());
        }
    }

    [Fact]
    public void MonitorDrawsThePhotoUprightWithItsCaptionAtItsPosition()
    {
        fConfig config = new fConfig();
        config.font = new Font(FontFamily.GenericSansSerif, 8);
        config.metadataKeyFilter = "Model";
        // The upright photo is 40 x 80, and the scale min(400/40, 100/80) = 1.25 gives 50 x 100 at
        // x 175 to 224.
        TSaverMonitor monitor = new TSaverMonitor(new Rectangle(0, 0, 400, 100));
        Bitmap picture = monitor.buffers[1];

        // Left Top places the caption at 0, 0.
        config.textPosition = new TTextPosition("Left Top");
        monitor.drawPhoto("photo.jpg", config);
        // Upright, the photo stands 50 x 100 in the middle, red above blue.
        Assert.True(picture.GetPixel(200, 10).R > 200 && picture.GetPixel(200, 10).B < 80);
        Assert.True(picture.GetPixel(200, 90).B > 200 && picture.GetPixel(200, 90).R < 80);
        Assert.Equal(Color.Black.ToArgb(), picture.GetPixel(120, 50).ToArgb());
        // The file name, then the model on its own line.
        Assert.True(HasWhite(picture, new Rectangle(0, 0, 170, 12)) && HasWhite(picture, new Rectangle(0, 14, 170, 12)));
        Assert.False(HasWhite(picture, new Rectangle(230, 50, 170, 50)));

        // Right Bottom puts the caption flush in the bottom right corner. The same bitmap is
        // cleared to black first, so the earlier caption is gone.
        config.textPosition = new TTextPosition("Right Bottom");
        monitor.drawPhoto("photo.jpg", config);
        Assert.False(HasWhite(picture, new Rectangle(0, 0, 170, 50)));
        Assert.True(HasWhite(picture, new Rectangle(230, 50, 170, 50)));

        // A None axis skips the caption, so nothing white remains.
        config.textPosition = new TTextPosition("Right None");
        monitor.drawPhoto("photo.jpg", config);
        Assert.False(HasWhite(picture, new Rectangle(0, 0, 400, 100)));
    }

    [Theory]
    [InlineData(-1)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void TransitionRevealsTheNextPictureBlockByBlock(int animType)
    {
        // Two monitors of different, odd sizes; the total is 101*77 + 64*48 = 7777 + 3072 = 10849
        // pixels.
        TSaverMonitor[] monitors = { Monitor(101, 77), Monitor(64, 48) };
        TAnimator animator = new TAnimator(animType, monitors.Length);
        int revealed = 0, total = 101 * 77 + 64 * 48, frames = 0, result;
        do
        {
            // Each frame shows more of the next picture.
            result = animator.animateFrame(ref monitors);
            frames++;
            Assert.True(Revealed(monitors) > revealed);
            revealed = Revealed(monitors);
        } while (result != 0);
        Assert.Equal(total, revealed);
        // Type -1, no transition, reveals everything in one frame; the other types need several.
        Assert.Equal(animType == -1, frames == 1);
        Assert.True(animator.ended());

        monitors = new TSaverMonitor[] { Monitor(101, 77), Monitor(64, 48) };
        animator = new TAnimator(animType, monitors.Length);
        // Ending after one frame, as timer_Tick does, must still reveal everything on the next
        // frame, which returns 0.
        animator.animateFrame(ref monitors);
        animator.end();
        Assert.Equal(0, animator.animateFrame(ref monitors));
        Assert.Equal(total, Revealed(monitors));
    }

    [Fact]
    public void ScreensaverShowsPhotosOfTheFolderAndEndsOnAMouseMove()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        // An upper-case extension in a subfolder must be found, and notes.txt must not.
        File.Copy("photo.jpg", Path.Combine(folder, "sub", "photo.JPG"));
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "");
        fConfig config = new fConfig();
        config.photoFolder = folder;
        fScreensaver saver = new fScreensaver(config);
        Assert.Equal(new object[] { Path.Combine(folder, "sub", "photo.JPG") }, saver.photos.ToArray());
        Assert.Equal(SystemInformation.VirtualScreen, saver.Bounds);
        // The constructor has already drawn a photo into the next buffer.
        Assert.NotEqual(Color.Black.ToArgb(), saver.saverMonitors[0].buffers[1].GetPixel(saver.saverMonitors[0].r.Width / 2, 10).ToArgb());

        saver.Show();
        // OnMouseMove is protected, so it is called through reflection.
        MethodInfo onMouseMove = typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (int x in new[] { 100, 104, 120 })
        {
            Assert.False(saver.IsDisposed);
            // 100 sets the start point, 104 is within 5 pixels, and 120 closes the window; closing
            // a shown modeless form disposes it.
            onMouseMove.Invoke(saver, new object[] { new MouseEventArgs(MouseButtons.None, 0, x, 100, 0) });
        }
        Assert.True(saver.IsDisposed);
        Directory.Delete(folder, true);
    }

    private static TSaverMonitor Monitor(int width, int height)
    {
        TSaverMonitor monitor = new TSaverMonitor(new Rectangle(0, 0, width, height));
        // Blue is the shown picture and red the next, so no pixel starts out revealed.
        Graphics.FromImage(monitor.buffers[0]).Clear(Color.Blue);
        Graphics.FromImage(monitor.buffers[1]).Clear(Color.Red);
        return monitor;
    }

    // How many pixels of buffers[0] show buffers[1].
    private static int Revealed(TSaverMonitor[] monitors)
    {
        int count = 0;
        foreach (TSaverMonitor monitor in monitors)
            for (int x = 0; x < monitor.r.Width; x++)
                for (int y = 0; y < monitor.r.Height; y++)
                    if (monitor.buffers[0].GetPixel(x, y) == monitor.buffers[1].GetPixel(x, y))
                        count++;
        return count;
    }

    private static bool HasWhite(Bitmap picture, Rectangle area)
    {
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (picture.GetPixel(x, y).GetBrightness() > 0.9f)
                    return true;
        return false;
    }
}
