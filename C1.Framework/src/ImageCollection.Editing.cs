// Members of the super tooltip's image classes that the ribbon's tooltip editor (part 202,
// Design/ToolTipEditorForm.cs) calls: a new image entry picked from a file, and an entry's place by key.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
    public partial class ImageEntry
    {
        /// <summary>
        /// Asks for an image file and returns an entry holding its image, keyed by the file's name;
        /// null when the user cancels or the file holds no readable image.
        /// </summary>
        public static ImageEntry NewEntry()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Image Files(*.gif, *.jpg, *.jpeg, *.bmp, *.wmf, *.png)|*.gif;*.jpg;*.jpeg;*.bmp;*.wmf;*.png|All Files(*.*)|*.*";
                if (dlg.ShowDialog() != DialogResult.OK)
                    return null;
                try
                {
                    // The image is copied, so the file is not kept open.
                    using (Image img = Image.FromFile(dlg.FileName))
                        return new ImageEntry(Path.GetFileName(dlg.FileName), new Bitmap(img));
                }
                catch (Exception e) when (e is OutOfMemoryException || e is IOException || e is ArgumentException)
                {
                    return null;
                }
            }
        }
    }

    public partial class ImageCollection
    {
        /// <summary>The index of the entry with the given key; -1 when there is none.</summary>
        public int IndexOf(string key)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Key == key)
                    return i;
            return -1;
        }
    }
}
