using System;
using System.Drawing;
using C1.Win.CalviNix;
using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using C1.Win.Interop;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// Specialization of FieldDesigner designed for use with ImageField fields (see ImageField).
	/// </summary>
	internal class ImageFieldDesigner : FieldBaseDesigner
	{
		/// <summary>
		/// Provides a specialization of FieldDesigner for use with ImageField fields.
		/// </summary>
		public ImageFieldDesigner(C1FlexReportDesigner owner, ImageField field)
			: base(owner, field)
		{
		}

		/// <summary>
		/// Gets the ImageField that this ImageFieldDesigner encapsulates.
		/// </summary>
		public ImageField Field
		{
			get
			{
				return (ImageField)base.Field;
			}
		}

		#region Overridable methods - public section

		/// <summary>
		/// Performs action when field is double-clicked
		/// </summary>
		public override void DoDoubleClick()
		{
			// Double-click opens the picture editor only when the host supplies one; otherwise the
			// base behaviour applies.
			if (_owner.HostServices.GetPictureHolderEditorService() != null)
			{
				DoEditPicture();
			}
			else
			{
				base.DoDoubleClick();
			}
		}

		/// <summary>
		/// Provides a context action collection for this field.
		/// </summary>
		/// <returns>A ContextActionCollection.</returns>
		public override ContextActionCollection GetContextActions()
		{
			ContextActionCollection contextActions = new ContextActionCollection();

			CalviNix calviNixEditPicture = new CalviNix();
			calviNixEditPicture.Text = Strings.FieldDesigners.ImageField.ContextMenu_EditPicture;
			calviNixEditPicture.Click += (s_, e_) => { DoEditPicture(); };
			contextActions.Commands.Add(calviNixEditPicture);

			CalviNix calviNixClearPicture = new CalviNix();
			calviNixClearPicture.Text = Strings.FieldDesigners.ImageField.ContextMenu_ClearPicture;
			// Clear is offered only when a picture of a known kind is set, so the menu never
			// clears an empty or unrecognised value.
			PictureHolder picture = Field.Picture as PictureHolder;
			if (picture != null && picture.Type != PictureHolderType.Unknown)
			{
				calviNixClearPicture.Click += (s_, e_) => { DoClearPicture(); };
			}
			else
			{
				calviNixClearPicture.Enabled = false;
			}
			contextActions.Commands.Add(calviNixClearPicture);
			return contextActions;
		}

		/// <summary>
		/// Gets a description of this field.
		/// </summary>
		public override string Description
		{
			get
			{
				object objPicture = Field.Picture;
				// A null picture reads as empty, and any non-null value that is not a
				// PictureHolder reads as unknown.
				string pictureKind =
					objPicture == null ? Strings.FieldDesigners.Common.EmptyInParens : Strings.FieldDesigners.Common.UnknownInParens;
				PictureHolder ph = objPicture as PictureHolder; 
				if (ph != null)
				{
					pictureKind = ph.Type.ToString();
				}
				return string.Format(Strings.FieldDesigners.ImageField.DescriptionFmt, pictureKind);
			}
		}
		public override bool IsDataBound
		{
			get
			{
				object objPicture = Field.Picture;
				if (objPicture == null) 
				{
					return false;
				}
				
				PictureHolder ph = objPicture as PictureHolder;
				if (ph == null)
				{
					return false;
				}

				// Only an expression-typed picture counts as data bound; a fixed image does not.
				return ph.Type == PictureHolderType.Expression;
			}
		}

		/// <summary>
		/// Copies the style information from the specified source into this field.
		/// </summary>
		/// <param name="source">The source FieldBase from which to copy the style information.</param>
		public override void CopyStyleFrom(FieldBase source)
		{
			base.CopyStyleFrom(source);

			// Picture alignment and scale are copied only from another image field; other sources
			// contribute just the base style.
			ImageField sourceField = source as ImageField;
			if (sourceField == null)
			{
				return;
			}
			Field.PictureAlign = sourceField.PictureAlign;
			Field.PictureScale = sourceField.PictureScale;
		}
		#endregion

		#region Overridable methods for containing fields
		protected override void DrawContent (C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			// With no PictureHolder the image stays null and DrawImageContent is still called, so
			// the frame is drawn without content.
			System.Drawing.Image image = null;
			PictureHolder ph = Field.Picture as PictureHolder;
			if (ph != null)
			{
				image = ph.Image;
			}
			DrawImageContent(graphics, ref vdp, image, ph, Field.PictureScale, Field.PictureAlign, C1Colors.Black);
		}
		#endregion

		#region Object model
		private void DoEditPicture()
		{
			IPictureHolderEditorService svc = _owner.HostServices.GetPictureHolderEditorService();
			if (svc == null)
			{
				return;
			}
			object fillValue;
			// The undo state is captured before the editor opens, then pushed only if the edit is
			// accepted and discarded if it is cancelled, so a cancelled edit leaves no undo entry.
			object prevState = _owner.Undo_CreateSavedState(true);
			if (svc.EditPictureHolder(Field, "Picture", Field.Picture, true, out fillValue))
			{
				_owner.Undo_PushSavedState(prevState, true);

				// The new value is assigned after the undo push so that undo restores the picture
				// as it was before the edit.
				Field.Picture = fillValue;
			}
			else
			{
				_owner.Undo_DiscardSavedState(prevState, true);
			}
		}

		private void DoClearPicture()
		{
			// The state is saved before the picture is cleared so that undo can bring it back.
			_owner.UndoSaveState();
			Field.Picture = null;
		}
		#endregion
	}
}
