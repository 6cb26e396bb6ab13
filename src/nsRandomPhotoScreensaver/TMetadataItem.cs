namespace nsRandomPhotoScreensaver
{
    /// <summary>
    /// One metadata entry, such as "Exif.Image.Model", with its value as text.
    /// </summary>
    public class TMetadataItem
    {
        public string key;
        public string plainValue;

        public TMetadataItem(string key, string plainValue)
        {
            this.key = key;
            this.plainValue = plainValue;
        }
    }
}
