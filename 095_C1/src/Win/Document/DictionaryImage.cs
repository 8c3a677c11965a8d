/*
 * Dictionary item that stores one C1Image under its name; DictionaryImageLink looks the image up
 * by that name.
 */
using System.Drawing;
using C1.FenleVel;
using System.ComponentModel;
using C1.Win.Interop;
using FC = C1.Win.Document.FloatExtensions;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DictionaryImage : DictionaryItem
    {
        private C1Image _image;

        public DictionaryImage()
            : base()
        {            
        }

        public DictionaryImage(string name)
            : base(name)
        {
        }

        public DictionaryImage(string name, C1Image image)
            : base(name)
        {
            this._image = image;
        }

        /// <summary>
        /// Returns an instance with no name and no image. It goes through the internal base
        /// constructor, so the non-empty name check is skipped.
        /// </summary>
        public override object CreateSame()
        {
            return new DictionaryImage();
        }

        /// <summary>
        /// Copies only the Image value from another DictionaryImage. Base AssignFrom is not called,
        /// so the name and owner are left as they are, and a source of any other type changes
        /// nothing.
        /// </summary>
        public override void AssignFrom(object source)
        {
            DictionaryImage dictionaryItem = source as DictionaryImage;
            if (dictionaryItem != null)
            {
                if (dictionaryItem._image == null)
                    this._image = null;
                else
                    this._image = dictionaryItem._image;
            }
        }

        public C1Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

    }
}
