// The value-state icon the tree's editor draws before a value (constant, default, reference...), written from
// ThemeTreeEditor: where it is drawn, the image and its tooltip text.
using System.Drawing;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public struct ValueStateImage
    {
        public static readonly ValueStateImage None = new ValueStateImage();

        public ValueStateImage(Rectangle bounds, Image image, string text)
        {
            _bounds = bounds;
            _image = image;
            _text = text;
        }

        private Rectangle _bounds;
        private Image _image;
        private string _text;

        public Rectangle Bounds { get { return _bounds; } }

        public Image Image { get { return _image; } }

        public string Text { get { return _text; } }

        public bool Empty { get { return _image == null; } }
    }
}
