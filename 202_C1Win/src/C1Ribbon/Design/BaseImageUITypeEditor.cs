/*
 * Base for drop-down property editors that pick an image for a ribbon component. Subclasses supply
 * the current image through GetImage, which is used for the value swatch, and the drop-down
 * control through GetImagePicker. EditValue shows the picker, listens for its two events, and
 * returns whatever image the picker holds once the drop-down closes. The context, provider and
 * editor service from the latest EditValue call are kept in fields so the picker handlers can
 * reach them while the drop-down is open.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Win.C1Ribbon.Classes;
using SmartAssembly.Attributes;

namespace C1.Win.C1Ribbon.Design
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal abstract class BaseImageUITypeEditor : UITypeEditor
    {
        private Image _image;
        private IWindowsFormsEditorService _editorService;
        private ITypeDescriptorContext _context;
        private IServiceProvider _provider;

        internal abstract Image GetImage(Component item);
        internal abstract BaseImagePicker GetImagePicker(Component item);

        public BaseImageUITypeEditor() : base() { }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (_image != null)
            {
                e.Graphics.DrawImage(_image, e.Bounds);
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // Caches the component's image here so that PaintValue, which gets no context, can
            // draw it. It returns true even when the instance is not a Component, in which case
            // the previously cached image stays in place.
            Component item = context.Instance as Component;
            if (item != null)
            {
                _image = GetImage(item);
            }    
            return true;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                _context = context;
                _provider = provider;
                Component item = context.Instance as Component;

                _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (_editorService != null)
                {
                    BaseImagePicker picker = GetImagePicker(item);
                    picker.Selected += new EventHandler(picker_Selected);
                    picker.EditValue += new EventHandler(picker_EditValue);
                    // DropDownControl blocks until the drop-down closes, either through a picker
                    // handler or by the user. The next line therefore reads the picker's final
                    // image, which is the original image if nothing changed, or null if the picker
                    // cleared it.
                    _editorService.DropDownControl(picker);
                    value = picker.ElementImage;
                }
            }
            return value;
        }

        private void picker_EditValue(object sender, EventArgs e)
        {
            BaseImagePicker picker = (BaseImagePicker)sender;
            Image image = picker.ElementImage;
            // Delegates to whatever editor is registered for Image, reusing the stored context and
            // provider. The drop-down closes only when that editor returns a different image
            // instance, so if the import leaves the image unchanged the picker stays open.
            UITypeEditor editor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
            if (editor != null)
            {
                Image edValue = editor.EditValue(_context, _provider, image) as Image;
                if (edValue != image)
                {
                    picker.ElementImage = edValue;
                    _editorService.CloseDropDown();
                }
            }
        }

        private void picker_Selected(object sender, EventArgs e)
        {
            _editorService.CloseDropDown();
        }
    }
}
