/*
 * Checks the settings storage: AutoRegistry's overloads round-tripping values under a test key,
 * the dialog storing on OK and not on Cancel, and TTextPosition's parsing of words and indices.
 * The registry tests delete their key at the end.
 */
using System.Drawing;
using Microsoft.Win32;
using nsRandomPhotoScreensaver;
using Xunit;
using static nsRandomPhotoScreensaver.TTextPosition;

// The tests share the registry and the X display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SettingsTests
{
    [Fact]
    public void EachAddOverloadStoresAndLoadsAndLoadsAreRecorded()
    {
        const string key = @"Software\PhotoScreensaverTest";
        using (AutoRegistry registry = new AutoRegistry(key))
        {
            Rectangle rectangle = new Rectangle(1, 2, 3, 4), loadedRectangle = Rectangle.Empty;
            Font font = new Font(FontFamily.GenericSerif, 12), loadedFont = null;
            object text = "photos", loadedText = null, empty = "";
            int number = 7, loadedNumber = 0;
            registry.Add(true, ref rectangle, "Rectangle", Rectangle.Empty);
            registry.Add(true, ref font, "Font", null);
            registry.Add(true, ref text, "Text", null);
            registry.Add(true, ref number, "Number", 0);
            // The bool overload takes its value directly, not by ref.
            registry.Add(true, true, "Flag", false);
            registry.Add(true, ref empty, "Empty", null);

            Assert.Equal(rectangle, registry.Add(false, ref loadedRectangle, "Rectangle", Rectangle.Empty));
            Assert.Equal(12, registry.Add(false, ref loadedFont, "Font", null).Size);
            Assert.Equal("photos", registry.Add(false, ref loadedText, "Text", null));
            Assert.Equal(7, registry.Add(false, ref loadedNumber, "Number", 0));
            // The stored true wins over both the passed false and the default.
            Assert.True(registry.Add(false, false, "Flag", false));
            // Only the object, int and bool loads are recorded, in call order. Saves are not
            // recorded, and neither are the Rectangle and Font loads.
            Assert.Equal(new object[] { "Text", "Number", "Flag" }, registry.registryKeys.ToArray());
            Assert.Equal(new object[] { "photos", 7, true }, registry.registryValues.ToArray());

            // A missing name gives the default; an empty stored string leaves a Rectangle or Font as passed.
            Assert.Equal("default", registry.Add(false, ref loadedText, "Missing", "default"));
            Assert.Equal(rectangle, registry.Add(false, ref rectangle, "Empty", Rectangle.Empty));
            Assert.Same(font, registry.Add(false, ref font, "Empty", null));
        }
        Registry.CurrentUser.DeleteSubKeyTree(key);
    }

    [Fact]
    public void DialogStoresItsControlsOnOKAndNothingOnCancel()
    {
        using (fConfig dialog = new fConfig())
        {
            dialog.Show();
            dialog.tbPhotoFolder.Text = "/tmp/photos";
            dialog.cbPositionX.SelectedIndex = 2;
            // -1 leaves the vertical position None.
            dialog.cbPositionY.SelectedIndex = -1;
            dialog.fontDialog.Font = new Font(FontFamily.GenericSerif, 9);
            dialog.tbKeyFilter.Text = "Model";
            // Item 0 is the None transition, stored as -1.
            dialog.cbTransition.SelectedIndex = 0;
            dialog.nudDelay.Value = 42;
            dialog.bOK.PerformClick();
        }
        using (fConfig dialog = new fConfig())
        {
            // A new dialog reloads every field, so each control must show what OK stored.
            Assert.Equal(9, dialog.font.Size);
            // The delay comes back as the NumericUpDown's decimal Value, hence 42m.
            Assert.Equal(new object[] { "/tmp/photos", 2, -1, "Model", 0, 42m },
                new object[] { dialog.tbPhotoFolder.Text, dialog.cbPositionX.SelectedIndex, dialog.cbPositionY.SelectedIndex,
                    dialog.tbKeyFilter.Text, dialog.cbTransition.SelectedIndex, dialog.nudDelay.Value });
            dialog.Show();
            dialog.tbPhotoFolder.Text = "/elsewhere";
            // Cancel must not store the changed folder.
            dialog.bCancel.PerformClick();
        }
        using (fConfig dialog = new fConfig())
            Assert.Equal("/tmp/photos", dialog.photoFolder);
        // Removes the real settings key, so later runs start from the defaults.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\PhotoScreensaver");
    }

    [Fact]
    public void CaptionPositionFromWordsIndicesAndEnumsBackToWords()
    {
        // Words are matched regardless of case.
        Assert.Equal("Left Top", new TTextPosition("left", "TOP").getTextPositionXY());
        // Indices count from 0, so 2, 2 is Right Bottom.
        Assert.Equal("Right Bottom", new TTextPosition(2, 2).getTextPositionXY());
        Assert.Equal("Middle Random", new TTextPosition(THorizontal.tpXMiddle, TVertical.tpYRandom).getTextPositionXY());
        // Extra spaces around and between the words are ignored.
        Assert.Equal("Random Middle", new TTextPosition(" Random   Middle ").getTextPositionXY());
    }

    [Fact]
    public void UnknownWordsGiveNoneAndUnknownIndicesChangeNothing()
    {
        Assert.Equal("None None", new TTextPosition("Up", null).getTextPositionXY());
        Assert.Equal("Left None", new TTextPosition("Left").getTextPositionXY());
        // A third word makes the vertical part None.
        Assert.Equal("Left None", new TTextPosition("Left Middle Top").getTextPositionXY());
        TTextPosition position = new TTextPosition(0, 0);
        // Indices outside -1 to 3 leave both axes as they were.
        position.setPositionXY(4, -2);
        Assert.Equal("Left Top", position.getTextPositionXY());
        // -1 sets an axis to None.
        position.setPositionXY(-1, -1);
        Assert.Equal("None None", position.getTextPositionXY());
    }
}
