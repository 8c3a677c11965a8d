/*
 * Defines a report field that shows a static or data-bound picture, with a chosen alignment and
 * scaling inside the field's bounds. Its Picture, PictureAlign and PictureScale values are read
 * and written by name through a shared static property table. When bricks are built, a style is
 * created on first use from a key that holds the align and scale values. The picture is then
 * evaluated against the report and attached to the render object, either by image name or as an
 * image. The auto-size methods evaluate the same picture to measure the natural image size.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;
using DesignerSerializationVisibility = System.ComponentModel.DesignerSerializationVisibility;
using DefaultValueAttribute = System.ComponentModel.DefaultValueAttribute;
using C1.Win.FlexReport.Rendering;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a field containing an image.
	/// </summary>
	public class ImageField : FieldBase
	{
		private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.LeftTop;
		private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// One static instance of this table is shared by every ImageField, and GetPropsTable
		/// returns it.
		/// </summary>
		class PropsTable : FieldBase.PropsTable<ImageField>
		{
			private const string c_Picture = "Picture";
			private const string c_PictureAlign = "PictureAlign";
			private const string c_PictureScale = "PictureScale";

			public PropsTable()
			{
				RegisterProp(c_PictureAlign, delegate(C1WriterBase w, ImageField o)
				{
					w.WriteEnum(c_PictureAlign, o._pictureAlign, c_DefPictureAlign);
				},
				delegate(C1ReaderBase r, ImageField o)
				{
					o._pictureAlign = r.ReadEnum<PictureAlignEnum>(); ;
				});
				RegisterProp(c_PictureScale, delegate(C1WriterBase w, ImageField o)
				{
					w.WriteEnum(c_PictureScale, o._pictureScale, c_DefPictureScale);
				},
				delegate(C1ReaderBase r, ImageField o)
				{
					o._pictureScale = r.ReadEnum<PictureScaleEnum>(); ;
				});
				RegisterProp(c_Picture, delegate(C1WriterBase w, ImageField o)
				{
					// Picture is written only when a holder exists and reports that it has
					// something to save.
					if (o.ShouldSerializePicture()) w.WriteObject(c_Picture, o._picture);
				},
				delegate(C1ReaderBase r, ImageField o)
				{
					// Reading always creates a fresh holder and fills it, replacing any holder the
					// field already had.
					o._picture = new PictureHolder();
					r.ReadObject(o._picture, null);
				});
			}
		}

		/// <summary>
		/// Used as a style cache key: two fields share a built style only if the base key matches
		/// and both picture settings match.
		/// </summary>
		internal class ImageStyleKey : StyleKey
		{
			public PictureAlignEnum PictureAlign;
			public PictureScaleEnum PictureScale;
			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);
				// Scale and align are merged into the single ImageAlign value that the render
				// style carries.
				ImageAlign imageAlign = Utils.PicturePropsToImageAlign(PictureScale, PictureAlign);
				style.ImageAlign = imageAlign;
			}
			public override bool Equals(object obj)
			{
				var sk = obj as ImageStyleKey;
				if (sk == null) return false;
				return base.Equals(obj) && PictureAlign == sk.PictureAlign && PictureScale == sk.PictureScale;
			}
			public override int GetHashCode()
			{
				// Keys that are equal always get equal hashes, because both the hash and Equals
				// combine the base key with the two enum values.
				return base.GetHashCode() ^ (int)PictureAlign ^ (int)PictureScale;
			}
		}

		private PictureHolder _picture;
		private PictureAlignEnum _pictureAlign;
		private PictureScaleEnum _pictureScale;

		private void InitStyle()
		{
			var sk = new ImageStyleKey();
			// The base key is filled first, then the picture settings are added, so the cache
			// lookup covers both.
			BuildStyleKey(sk);
			sk.PictureAlign = PictureAlign;
			sk.PictureScale = PictureScale;
			m_StyleCache.BuildStyle(sk);
		}

		internal override void AfterRender()
		{
			base.AfterRender();
			if (_picture != null) _picture.AfterRender();
		}

		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			var brick = new ImageBrick(this);
			brick.RenderObject = new RenderImage();
			brick.RenderFragment = new RenderImageFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitVertBehavior;

			// The style is built lazily on the first brick and then reused by later bricks from
			// the same field.
			if (m_StyleCache.Style == null) InitStyle();
			brick.RenderObject.Style.Parents = m_StyleCache.Style;

			// With Hide, the brick is still added with its bounds, so the field keeps its space
			// but shows no image.
			if (_picture != null && _pictureScale != PictureScaleEnum.Hide)
			{
				_picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
				// A named image takes precedence, and the raw image is used only when no name was
				// resolved.
				if (!string.IsNullOrEmpty(_picture.ImageName))
				{
					brick.RenderObject.ImageName = _picture.ImageName;
				}
				else if (_picture.Image != null) 
				{
					brick.RenderObject.Image = new C1Image(_picture.Image);
				}
			}
			brick.Bounds = m_RenderBounds;
			return brick;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		internal override double GetContentAutoHeight(double width)
		{
			double autoWidth, autoHeight;
			GetContentAutoSize(width, null, out autoWidth, out autoHeight);
			return autoHeight;
		}

		internal override double GetContentAutoWidth(double height)
		{
			double autoWidth, autoHeight;
			GetContentAutoSize(null, height, out autoWidth, out autoHeight);
			return autoWidth;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			GetContentAutoSize(null, null, out autoWidth, out autoHeight);
		}

		/// <summary>
		/// A null width or height means "measure it". For example, with width 100 and height null
		/// and a 40×30 image, the result is 100×30. When both sizes are given, the picture is not
		/// evaluated and the inputs come back unchanged. With no picture or no image, the missing
		/// side is 0.
		/// </summary>
		private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
		{
			var size = C1.Win.C1Document.Utils.ZeroSize;
			if (width == null || height == null)
			{
				if (_picture != null)
				{
					_picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
					if (_picture.Image != null)
					{
						size = Utils.GetImageSize(_picture.Image);
					}
				}
			}
			autoWidth = width != null ? width.Value : size.Width;
			autoHeight = height != null ? height.Value : size.Height;
		}

		#region Serialization - properties
		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializePicture()
		{
			// A null picture is never serialized.
			return _picture != null && _picture.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void Reset()
		{
			_picture = null;
		}
		#endregion

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#region Object model
		/// <summary>
		/// Static or databound picture to display in the field.
		/// The following values are valid:
		/// PictureType, System.String - file name,
		/// System.IO.Stream, System.Array - file content,
		/// System.Drawing.Image, C1.Win.C1Document.C1Image - preconstructed image object,
		/// C1.Win.C1Document.PictureData - complete information about picture.
		/// </summary>
		[
		C1Category("Image"),
		C1Description("ImageField.Picture", "The static or databound picture to display in the field.")
		]
		public object Picture
		{
			get { return _picture; }
			set
			{
				// Assigning an equivalent value is ignored, so no change notification is raised.
				if (PictureHolder.IsSameAs(_picture, value)) return;
				// The report's base path is passed along so that a file-name value can be resolved
				// against it.
				_picture = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(ParentReport));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Determines how image is aligned within the field.
		/// </summary>
		[
		C1Category("Image"),
		DefaultValue(c_DefPictureAlign),
		C1Description("ImageField.PictureAlign", "Determines how image is aligned within the field.")
		]
		public PictureAlignEnum PictureAlign
		{
			get { return _pictureAlign; }
			set
			{
				if (_pictureAlign == value) return;
				_pictureAlign = value;
				// The cached style depends on this value, so it is reset before listeners are
				// notified.
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Determines how image is scaled within the field.
		/// </summary>
		[
		C1Category("Image"),
		DefaultValue(c_DefPictureScale),
		C1Description("ImageField.PictureScale", "Determines how image is scaled within the field.")
		]
		public PictureScaleEnum PictureScale
		{
			get { return _pictureScale; }
			set
			{
				if (_pictureScale == value) return;
				_pictureScale = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}
		#endregion

		#region Serialization
		/// <exclude/>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			var obj = source as ImageField;
			// Assign works through a ref so the helper can set or replace this field's own holder.
			PictureHolder.Assign(ref _picture, obj._picture);
			_pictureAlign = obj._pictureAlign;
			_pictureScale = obj._pictureScale;
		}
		#endregion
	}
}
