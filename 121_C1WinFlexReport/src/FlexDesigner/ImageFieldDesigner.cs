/*
 * Gives an image field its designer behaviour: edit and clear actions for its picture, a
 * description and data-bound flag taken from the PictureHolder kind, style copying of picture
 * alignment and scale, and painting of the held image. Editing goes through the host's picture
 * editor service and is wrapped in a saved undo state. That state is pushed only when the editor
 * reports a change and discarded otherwise. Clearing records undo state first and then sets the
 * picture to null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.Command;
using C1.Win.Document;

using Strings = C1.Win.FlexReport.FlexDesigner.Strings;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class ImageFieldDesigner : FieldBaseDesigner
    {
        public ImageFieldDesigner(C1FlexReportDesigner owner, ImageField field)
            : base(owner, field)
        {
        }

        public new ImageField Field
        {
            get { return (ImageField)base.Field; }
        }

        public override void DoDoubleClick()
        {
            // The picture editor opens only when the host supplies an editor service; otherwise
            // the base field double-click behaviour runs.
            if (_owner.HostServices.GetPictureHolderEditorService() != null)
                DoEditPicture();
            else
                base.DoDoubleClick();
        }

        public override ContextActionCollection GetContextActions()
        {
            var result = new ContextActionCollection();

            ////////////////////
            // Edit
            CalviNix cmd = new CalviNix();
            cmd.Text = Strings.FieldDesigners.ImageField.ContextMenu_EditPicture;
            cmd.Click += delegate (object s_, ClickEventArgs e_) { DoEditPicture(); };
            result.Commands.Add(cmd);

            ////////////////////
            // Clear
            cmd = new CalviNix();
            cmd.Text = Strings.FieldDesigners.ImageField.ContextMenu_ClearPicture;
            PictureHolder picHolder = Field.Picture as PictureHolder;
            // Clear is enabled only when the picture is a PictureHolder whose Type is not None; a
            // null or non-PictureHolder picture leaves the item disabled.
            if (picHolder != null && picHolder.Type != PictureHolderType.None)
                cmd.Click += delegate (object s_, ClickEventArgs e_) { DoClearPicture(); };
            else
                cmd.Enabled = false;
            result.Commands.Add(cmd);

            return result;
        }
        public override string Description
        {
            get
            {
                object pic = Field.Picture;
                // A null picture is described as empty and any other non-PictureHolder value as
                // unknown; a PictureHolder overrides both with its Type name.
                string desc = pic == null ? Strings.FieldDesigners.Common.EmptyInParens : Strings.FieldDesigners.Common.UnknownInParens;
                PictureHolder ph = pic as PictureHolder;
                if (ph != null)
                    desc = ph.Type.ToString();
                return string.Format(Strings.FieldDesigners.ImageField.DescriptionFmt, desc);
            }
        }
        public override bool IsDataBound
        {
            get
            {
                object pic = Field.Picture;
                if (pic == null)
                    return false;
                PictureHolder ph = pic as PictureHolder;
                if (ph == null)
                    return false;
                return ph.Type == PictureHolderType.DataBound;
            }
        }
        public override void CopyStyleFrom(FieldBase source)
        {
            base.CopyStyleFrom(source);
            ImageField srcImageField = source as ImageField;
            // Alignment and scale are copied only from another image field; other sources get just
            // the base style copy.
            if (srcImageField != null)
            {
                Field.PictureAlign = srcImageField.PictureAlign;
                Field.PictureScale = srcImageField.PictureScale;
            }
        }
        protected override void DrawContent(Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            Image img = null;
            PictureHolder ph = Field.Picture as PictureHolder;
            if (ph != null)
                img = ph.Image;
            DrawImageContent(graphics, ref vdp, img, ph, Field.PictureScale, Field.PictureAlign, Interop.C1Colors.Black);
        }

        private void DoEditPicture()
        {
            IPictureHolderEditorService picContainerEditService = _owner.HostServices.GetPictureHolderEditorService();
            if (picContainerEditService == null)
                return;

            // The state is captured before the editor runs, so it holds the old picture. It is
            // pushed before the new value is assigned, and discarded when the editor returns
            // false.
            object state = _owner.Undo_CreateSavedState(true);
            if (picContainerEditService.EditPictureHolder(Field, "Picture", Field.Picture, true, out object value))
            {
                _owner.Undo_PushSavedState(state, true);
                Field.Picture = value;
                return;
            }
            _owner.Undo_DiscardSavedState(state, true);
        }
        private void DoClearPicture()
        {
            // The snapshot must come before the assignment so the cleared picture can be restored.
            _owner.UndoSaveState();
            Field.Picture = null;
        }
    }
}
