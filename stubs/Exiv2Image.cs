// Stand-in for the native Exiv2 image that TMetadata holds. It hands the reading to the real
// Exiv2 through libgexiv2: open a path, list the Exif, IPTC and XMP keys, give a key's value as a
// string, and release the image.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using std;

public unsafe struct Exiv2Image
{
    private IntPtr metadata;

    [DllImport("libgexiv2.so.2")]
    private static extern IntPtr gexiv2_metadata_new();
    [DllImport("libgexiv2.so.2")]
    private static extern bool gexiv2_metadata_open_path(IntPtr metadata, sbyte* path, out IntPtr error);
    [DllImport("libgexiv2.so.2")]
    private static extern IntPtr gexiv2_metadata_get_exif_tags(IntPtr metadata);
    [DllImport("libgexiv2.so.2")]
    private static extern IntPtr gexiv2_metadata_get_iptc_tags(IntPtr metadata);
    [DllImport("libgexiv2.so.2")]
    private static extern IntPtr gexiv2_metadata_get_xmp_tags(IntPtr metadata);
    [DllImport("libgexiv2.so.2")]
    private static extern IntPtr gexiv2_metadata_get_tag_string(IntPtr metadata, string tag);
    [DllImport("libglib-2.0.so.0")]
    private static extern void g_strfreev(IntPtr strings);
    [DllImport("libglib-2.0.so.0")]
    private static extern void g_free(IntPtr s);
    [DllImport("libglib-2.0.so.0")]
    private static extern void g_error_free(IntPtr error);
    [DllImport("libgobject-2.0.so.0")]
    private static extern void g_object_unref(IntPtr obj);

    /// <summary>
    /// Reads the metadata of the file at path. Returns null when Exiv2 cannot read it.
    /// </summary>
    public static Exiv2Image* open(f* path)
    {
        IntPtr metadata = gexiv2_metadata_new();
        IntPtr error;
        if (!gexiv2_metadata_open_path(metadata, path->chars, out error))
        {
            g_error_free(error);
            g_object_unref(metadata);
            return null;
        }
        Exiv2Image* image = (Exiv2Image*) Marshal.AllocHGlobal(sizeof(Exiv2Image));
        image->metadata = metadata;
        return image;
    }

    public static void release(Exiv2Image* image)
    {
        g_object_unref(image->metadata);
        Marshal.FreeHGlobal((IntPtr) image);
    }

    public ArrayList keys()
    {
        ArrayList keys = new ArrayList();
        foreach (IntPtr tags in new IntPtr[] { gexiv2_metadata_get_exif_tags(metadata),
            gexiv2_metadata_get_iptc_tags(metadata), gexiv2_metadata_get_xmp_tags(metadata) })
        {
            for (IntPtr* tag = (IntPtr*) tags; *tag != IntPtr.Zero; tag++)
                keys.Add(Marshal.PtrToStringAnsi(*tag));
            g_strfreev(tags);
        }
        return keys;
    }

    public string value(string key)
    {
        IntPtr s = gexiv2_metadata_get_tag_string(metadata, key);
        string value = Marshal.PtrToStringAnsi(s);
        g_free(s);
        return value;
    }
}
