/*
 * Provides a PictureBox that swaps its Image by zoom level. It shows the ImageItem whose
 * ZoomFactor is the largest one not above the control's ZoomFactor, and falls back to the image
 * the user assigned directly. Setting ZoomFactor outside design mode runs SetCurrentImage. That
 * method first remembers any Image that is not one of the list images as the original, then picks
 * the best match from Images. ImageItem enforces a zoom factor above 1, so an item never matches a
 * control zoom of exactly 1.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.TouchToolKit.Design;
using System.Drawing;
using C1.Win.TouchToolKit.Localization;
using C1.Util.Licensing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Enables users to open a multi-resolution image, which can display different images for different zoom factor of the control.
    /// </summary>
    [ToolboxBitmap(typeof(C1MultiScaleImage), "MultiScaleImage.png")]
    [Designer(typeof(BaseDesigner))]
    [System.ComponentModel.LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    [C1Description("C1MultiScaleImage", "Enables users to open a multi-resolution image, which can display different images for different zoom factor of the control.")]
    [DefaultProperty("Images")]
    [ToolboxItem(true)]
    public class C1MultiScaleImage : PictureBox
    {
        /// <summary>
        /// License validation runs first; then ZoomFactor is set to 1 through the property, which
        /// already runs SetCurrentImage at run time.
        /// </summary>
        public C1MultiScaleImage()
        {
            ProviderInfo.Validate(typeof(C1MultiScaleImage), this);
            ZoomFactor = 1f;
        }

        [DefaultValue(1f)]
        [C1Category("Behavior")]
        [C1Description("C1MultiScaleImage.ZoomFactor", "Specifies the zoom factor of the control.")]
        public float ZoomFactor
        {
            get { return _zoomFactor; }
            // Values below 1 throw before any state changes. An accepted value refreshes the
            // displayed image at run time but not in the designer.
            set
            {
                if (value < 1)
                { 
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomFactor", value, NumberCondition.GreaterThanOrEqual, 1f);
                }
                _zoomFactor = value;
                if (!this.DesignMode)
                {
                    this.SetCurrentImage();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Appearance")]
        [C1Description("C1MultiScaleImage.Images", "Gets a group of ImageItems that display specific image in specific zoom factor.")]
        [MergableProperty(false)]
        public List<ImageItem> Images
        {
            get
            {
                if (_images == null)
                {
                    _images = new List<ImageItem>();
                }
                return _images;
            }
        }

        public void AboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// The scan starts at a threshold of 1.0 and keeps an item only if it has an image, its
        /// ZoomFactor does not exceed the control's, and it is at least the best factor so far.
        /// With ties, the later item wins. Example: items at 2 and 4 with a control ZoomFactor of 3
        /// show the image for 2. A ZoomFactor of 1.5 matches nothing and shows the original image.
        /// </summary>
        private void SetCurrentImage()
        {
            // The image is recorded as the original only when it is not one of the list images. A
            // user-assigned image survives zooming, and a list image shown earlier is not mistaken
            // for it.
            if (!this.IsImageInImageList())
            {
                _originalImage = this.Image;
            }
            if (Images.Count > 0)
            {
                float currentZoomFactor = 1.0f;
                Image currentImage = _originalImage;
                for (int i = 0; i < Images.Count; i++)
                {
                    if ((Images[i].Image != null) && (Images[i].ZoomFactor <= this.ZoomFactor) && (Images[i].ZoomFactor >= currentZoomFactor))
                    {
                        currentZoomFactor = Images[i].ZoomFactor;
                        currentImage = Images[i].Image;
                    }
                }
                this.Image = currentImage;
            }
            else
            {
                this.Image = _originalImage;
            }
        }

        /// <summary>
        /// Comparison is by reference. A null Image also counts as "in the list" when some item has
        /// a null image, in which case the original is not updated.
        /// </summary>
        private bool IsImageInImageList()
        {
            for (int i = 0; i < Images.Count; i++)
            {
                if (this.Image == Images[i].Image)
                {
                    return true;
                }
            }
            return false;
        }

        private List<ImageItem> _images = new List<ImageItem>();
        private float _zoomFactor;
        private Image _originalImage;

    }

    /// <summary>
    /// An item pairs an image with the minimum control zoom at which it is shown. A new item starts
    /// at a zoom factor of 2.
    /// </summary>
    [C1Description("ImageItem", "Represents an image to be displayed in a GcMultiScaleImage and how much the GcMultiScaleImage.ZoomFactor is to display the image.")]
    public class ImageItem
    {
        public ImageItem()
        {
            this.ZoomFactor = 2f;
        }

        /// <summary>
        /// The zoom factor is assigned through the property, so this constructor throws for values
        /// of 1 or less.
        /// </summary>
        public ImageItem(Image image, float zoomFactor)
        {
            this.ZoomFactor = zoomFactor;
            this.Image = image;

        }
        
        [DefaultValue((string)null)]
        [C1Description("ImageItem.Image", "The image which will be displayed in a GcMultiScaleImage when GcMultiScaleImage.ZoomFactor is equal to ImageItem.ZoomFactor.")]
        public Image Image
        {
            get { return _image; }
            set 
            {
                _image = value;
            }
        }

        [DefaultValue(2f)]
        [C1Description("ImageItem.ZoomFactor", "A value indicates how much the GcMultiScaleImage.ZoomFactor is to display ImageItem.Image.")]
        public float ZoomFactor
        {
            get { return _zoomFactor; }
            // Only values strictly greater than 1 are accepted, because a control zoom of 1 always
            // shows the original image.
            set
            {
                if (value <= 1)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomFactor", value, NumberCondition.GreaterThan, 1f);
                }
                _zoomFactor = value;
            }
        }

        private Image _image;
        private float _zoomFactor;
    }
}
