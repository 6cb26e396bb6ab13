/*
 * Holds the screensaver settings and the dialog that edits them. The constructor builds the
 * controls, loads every field through Settings(false) and then copies each field into its control.
 * OK copies the controls back into the fields, stores them with Settings(true) and closes. Cancel
 * only closes, leaving the fields and the registry as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace nsRandomPhotoScreensaver
{
   /// <summary>
   /// The settings, loaded through AutoRegistry from HKEY_CURRENT_USER\Software\PhotoScreensaver
   /// when the form is created, and the dialog that shows and stores them.
   /// </summary>
   public class fConfig : Form
   {
      public string photoFolder;
      public TTextPosition textPosition;
      public Font font = new Font(FontFamily.GenericSansSerif, 16);
      public string metadataKeyFilter;
      public int transitionType;
      public int delay;

      internal TextBox tbPhotoFolder = new TextBox();
      internal ComboBox cbPositionX = new ComboBox();
      internal ComboBox cbPositionY = new ComboBox();
      internal Button bFont = new Button();
      internal FontDialog fontDialog = new FontDialog();
      internal TextBox tbKeyFilter = new TextBox();
      internal ComboBox cbTransition = new ComboBox();
      internal NumericUpDown nudDelay = new NumericUpDown();
      internal Button bOK = new Button();
      internal Button bCancel = new Button();

      public fConfig()
      {
         InitializeComponent();
         // Must run before the controls are filled, since they read the loaded fields.
         Settings(false);
         tbPhotoFolder.Text = photoFolder;
         // The ComboBoxes use TTextPosition's int form, where -1 is None.
         cbPositionX.SelectedIndex = (int)textPosition.getPositionX() - 1;
         // For example Bottom, 3 in TSaverMonitor.place's numbering, selects item 2, "Bottom".
         cbPositionY.SelectedIndex = (int)textPosition.getPositionY() - 1;
         // The dialog starts on the loaded font, so OK without opening the font dialog keeps that
         // font.
         fontDialog.Font = font;
         bFont.Text = font.Name + ", " + font.SizeInPoints + "pt";
         tbKeyFilter.Text = metadataKeyFilter;
         // Transition types run from -1 (none) to 3, one below the item's index.
         cbTransition.SelectedIndex = transitionType + 1;
         // A stored delay outside nudDelay's 1 to 3600 makes this assignment throw
         // ArgumentOutOfRangeException.
         nudDelay.Value = delay;
      }

      /// <summary>
      /// save true stores every setting, save false loads each, or its default.
      /// </summary>
      private void Settings(bool save)
      {
         using (AutoRegistry registry = new AutoRegistry(@"Software\PhotoScreensaver"))
         {
            Object value = photoFolder;
            // When loading, a missing name gives the user's Pictures folder.
            photoFolder = (string)registry.Add(save, ref value, "PhotoFolder", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            // The position is stored as its words, such as "Left Bottom", and is parsed back into
            // a new TTextPosition on both load and save.
            value = save ? textPosition.getTextPositionXY() : null;
            textPosition = new TTextPosition((string)registry.Add(save, ref value, "TextPosition", "Left Bottom"));
            // The field's own value is the default, so the first load keeps the 16-point
            // sans-serif font.
            registry.Add(save, ref font, "Font", font);
            value = metadataKeyFilter;
            metadataKeyFilter = (string)registry.Add(save, ref value, "MetadataKeyFilter", @"^Exif\.Photo\.DateTimeOriginal$");
            registry.Add(save, ref transitionType, "TransitionType", 0);
            registry.Add(save, ref delay, "Delay", 10);
         }
      }

      private void InitializeComponent()
      {
         Text = "Photo Screensaver Settings";
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         ClientSize = new Size(430, 230);
         AcceptButton = bOK;
         CancelButton = bCancel;

         AddRow(0, "Photo folder:", tbPhotoFolder, 260);
         cbPositionX.Items.AddRange(new object[] { "Left", "Middle", "Right", "Random" });
         AddRow(1, "Caption position:", cbPositionX, 125);
         cbPositionY.Items.AddRange(new object[] { "Top", "Middle", "Bottom", "Random" });
         cbPositionY.DropDownStyle = ComboBoxStyle.DropDownList;
         cbPositionY.SetBounds(295, 42, 125, 21);
         Controls.Add(cbPositionY);
         AddRow(2, "Caption font:", bFont, 260);
         bFont.Click += new EventHandler(bFont_Click);
         AddRow(3, "Metadata key filter:", tbKeyFilter, 260);
         cbTransition.Items.AddRange(new object[] { "None", "Random", "Wipe", "Random blocks", "Spiral" });
         AddRow(4, "Transition:", cbTransition, 260);
         nudDelay.Minimum = 1;
         nudDelay.Maximum = 3600;
         AddRow(5, "Delay in seconds:", nudDelay, 80);

         bOK.Text = "OK";
         bOK.SetBounds(254, 195, 75, 25);
         bOK.Click += new EventHandler(bOK_Click);
         bCancel.Text = "Cancel";
         bCancel.SetBounds(345, 195, 75, 25);
         bCancel.Click += delegate { Close(); };
         Controls.AddRange(new Control[] { bOK, bCancel });
      }

      private void AddRow(int row, string text, Control control, int width)
      {
         Label label = new Label();
         label.Text = text;
         // Rows are 30 pixels apart: row 5 puts its label at y 165 and its control at y 162.
         label.SetBounds(10, 15 + row * 30, 150, 20);
         if (control is ComboBox)
            ((ComboBox)control).DropDownStyle = ComboBoxStyle.DropDownList;
         control.SetBounds(160, 12 + row * 30, width, control is Button ? 25 : 21);
         Controls.AddRange(new Control[] { label, control });
      }

      private void bFont_Click(object sender, EventArgs e)
      {
         // Cancel in the font dialog leaves its font and the button text unchanged.
         if (fontDialog.ShowDialog() == DialogResult.OK)
            bFont.Text = fontDialog.Font.Name + ", " + fontDialog.Font.SizeInPoints + "pt";
      }

      private void bOK_Click(object sender, EventArgs e)
      {
         photoFolder = tbPhotoFolder.Text;
         // Takes list indices, where -1 sets that axis to None.
         textPosition.setPositionXY(cbPositionX.SelectedIndex, cbPositionY.SelectedIndex);
         font = fontDialog.Font;
         metadataKeyFilter = tbKeyFilter.Text;
         // Reverses the constructor's mapping: item 0, None, becomes -1.
         transitionType = cbTransition.SelectedIndex - 1;
         delay = (int)nudDelay.Value;
         Settings(true);
         Close();
      }
   }
}
