/*
 * Defines a tile component that sits in a Group of a C1TileControl, keeps its settings, renders
 * itself into a cached bitmap and draws that bitmap on the control. Most appearance and data
 * values live in a sparse dictionary that holds only non-default entries. Those values are also
 * written to and read from XML attributes through Save and Load. Boolean runtime and designer
 * state is packed into one bit field. Rendering runs as follows: Invalidate clears the cached
 * bitmap; Draw or GetBitmap then calls CreateBitmap, which asks the template to paint, advances
 * the slide show against a 100-ns tick clock and adds the check decorations. The owning group and
 * control handle layout, scrolling and timing through SetLocation, SetSize, NextTick and the
 * transition list.
 */
namespace C1.Win.Tile {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Drawing.Design;
	using C1.Win.Tile.Localization;
	using C1.Win.Tile.Design;

	/// <summary>
	/// Represents a tile.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false), DefaultEvent("Click")]
	public class Tile : Component
	{
		#region Constants

		// [Design] tags
		private const uint FLAG_DesignerHot = 0x00000001;
		private const uint FLAG_DesignerSelected = 0x00000002;
		private const uint FLAG_DesignerSizable = 0x00000004;

		// [Runtime] tags
		private const uint FLAG_Hovering = 0x00000008;
		/// <summary>
		/// Each FLAG_ constant is a distinct single bit of _flags, so GetFlags and SetFlags can
		/// test and change each state on its own; a new state needs the next unused bit,
		/// 0x00040000.
		/// </summary>
		private const uint FLAG_Focused = 0x00000010;
		private const uint FLAG_Checked = 0x00000020;
		private const uint FLAG_CheckedChanging = 0x00000040;
		private const uint FLAG_Visible = 0x00000080;
		private const uint FLAG_ShowSlides = 0x00000100;
		private const uint FLAG_LayoutPassed = 0x00000200;
		private const uint FLAG_InCollectionEditor = 0x00000400;
		private const uint FLAG_Moving = 0x00000800;
		private const uint FLAG_PendingState = 0x00001000;
		private const uint FLAG_InSlideShow = 0x00002000;
		private const uint FLAG_InTransition = 0x00004000;
		private const uint FLAG_ValidBitmap = 0x00008000;
		private const uint FLAG_TextCutOff = 0x00010000;
		/// <summary>
		/// Set as the last step of Dispose; IsDisposed reads it, and RaiseClick and
		/// RaiseCheckedChanged check it so that no events fire from a disposed tile.
		/// </summary>
		private const uint FLAG_Disposed = 0x00020000;

		#endregion

		#region Fields (private)

		/// <summary>
		/// Owning group, assigned through SetGroup; it is null while the tile is detached, and then
		/// TileControl, Rtl, Index and most layout notifications fall back to defaults.
		/// </summary>
		private Group _group;
		/// <summary>
		/// Bit field addressed only through GetFlags and SetFlags with the FLAG_ constants above.
		/// </summary>
		private uint _flags;
		/// <summary>
		/// Time of the next slide change, in the 100-ns units used by UpdateNextTick; CreateBitmap
		/// compares the caller's tick against it.
		/// </summary>
		internal long NextTick;
		/// <summary>
		/// One cached bitmap per template slide, indexed like Template.Slides; each entry is
		/// created lazily by CreateBitmap and disposed by ClearSlideBmps.
		/// </summary>
		private Bitmap[] _slideBmps;
		/// <summary>
		/// Final composited image of the tile; it is valid only while FLAG_ValidBitmap is set.
		/// </summary>
		private Bitmap _bmp;
		/// <summary>
		/// Size at which _bmp was allocated, so CreateBitmap can tell when _w or _h has changed and
		/// the bitmap must be recreated.
		/// </summary>
		private int _bmpWidth;
		private int _bmpHeight;
		/// <summary>
		/// Explicit template; when it is null, GetTemplate falls back to the control's
		/// DefaultTemplate.
		/// </summary>
		private Template _template;
		/// <summary>
		/// Index of the slide currently shown; it keeps its value while the slide show is pending,
		/// and CreateBitmap wraps it to 0 when it exceeds the slide count.
		/// </summary>
		private int _slideIndex;
		/// <summary>
		/// Pixel size assigned by SetSize; these values size every bitmap created in CreateBitmap.
		/// </summary>
		private int _w, _h;
		/// <summary>
		/// Pixel offset relative to the owning group, assigned by SetLocation; Draw adds the
		/// group's X and Y to it.
		/// </summary>
		private int _x, _y;
		private string _name = string.Empty;
		/// <summary>
		/// Holds only values that differ from their defaults; each setter removes the key when
		/// given the default, so ShouldSerializeXxx can simply test for the key.
		/// </summary>
		private Dictionary<TileProperty, object> _properties = new Dictionary<TileProperty, object>();
		/// <summary>
		/// Cell coordinates and spans are one-based and at least 1; the size spans are also capped
		/// at 1000 by their setters.
		/// </summary>
		private int _leftCell = 1;
		private int _topCell = 1;
		private int _horizontalSize = 1;
		private int _verticalSize = 1;
		/// <summary>
		/// Extra pixels by which Draw inflates the tile on every side when the control's
		/// MovingDelta is zero.
		/// </summary>
		private int _infDelta;
		/// <summary>
		/// Offset applied by Draw across the scroll axis, and the trigger for drawing the
		/// check-waiting or check-mark image beside an unchecked tile.
		/// </summary>
		private int _checkDelta;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Tile"/> class.
		/// </summary>
		public Tile()
		{
			// PendingState starts set, so the first CreateBitmap starts the slide show if the
			// template has slides.
			SetFlags(FLAG_ShowSlides, true);
			SetFlags(FLAG_PendingState, true);
			SetFlags(FLAG_Visible, true);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Tile"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Stopping the slide show first disposes the slide bitmaps and unregisters the tile
			// from the control's transition list while TileControl can still be reached through
			// _group.
			if (disposing)
			{
				ToPendingSlideShow();
				DisposeBitmap();
				if (_group != null)
				{
					// Removal goes through the group's collection, which is expected to call
					// SetGroup; _group is still cleared afterwards so the tile holds no reference
					// either way.
					TileCollection tiles = _group.Tiles;
					if (tiles.Count > 0)
						tiles.Remove(this);
					_group = null;
				}
			}
			base.Dispose(disposing);
			// The flag is set after base.Dispose, so IsDisposed stays false while base disposal
			// runs.
			SetFlags(FLAG_Disposed, true);
		}

		#endregion

		#region Loading / Saving

		/// <summary>
		/// Restores the tile from the attributes of one XML node through the public setters, so
		/// each assignment goes through the same validation and invalidation as user code; missing
		/// attributes reset the property to its default.
		/// </summary>
		internal void Load(System.Xml.XmlNode node)
		{
			string s = C1.Framework.XmlUtil.Read(node, "templateIndex", string.Empty);
			// The template is cleared first, so a missing or out-of-range templateIndex leaves the
			// tile on the control's default template rather than on the one it had before.
			this.Template = null;
			int nTemplateIndex;
			if (s.Length > 0 && int.TryParse(s, out nTemplateIndex))
			{
				C1TileControl tc = TileControl;
				// The index is resolved against the current control's Templates; for example,
				// index 2 with only two templates falls outside 0..1 and leaves Template null.
				if (tc != null && nTemplateIndex >= 0 && nTemplateIndex < tc.Templates.Count)
					this.Template = tc.Templates[nTemplateIndex];
			}
			// Values below 1 would be rejected by the cell setters, so the defaults here are 1,
			// matching the defaults passed by Save.
			LeftCell = C1.Framework.XmlUtil.Read(node, "leftCell", 1);
			TopCell = C1.Framework.XmlUtil.Read(node, "topCell", 1);
			HorizontalSize = C1.Framework.XmlUtil.Read(node, "horizontalSize", 1);
			VerticalSize = C1.Framework.XmlUtil.Read(node, "verticalSize", 1);
			ShowSlides = C1.Framework.XmlUtil.Read(node, "showSlides", true);
			Visible = C1.Framework.XmlUtil.Read(node, "visible", true);
			Checked = C1.Framework.XmlUtil.Read(node, "checked", false);
			Text = C1.Framework.XmlUtil.Read(node, "text", string.Empty);
			ToolTipText = C1.Framework.XmlUtil.Read(node, "toolTipText", string.Empty);
			AccessibleDescription = C1.Framework.XmlUtil.Read(node, "accessibleDescription", string.Empty);
			AccessibleName = C1.Framework.XmlUtil.Read(node, "accessibleName", string.Empty);
			// Enum.Parse throws on a name that is not an AccessibleRole member, and the exception
			// leaves Load with the properties set so far.
			s = C1.Framework.XmlUtil.Read(node, "accessibleRole", string.Empty);
			if (s.Length > 0)
				AccessibleRole = (AccessibleRole)Enum.Parse(typeof(AccessibleRole), s);
			else
				AccessibleRole = AccessibleRole.Default;
			// An empty attribute means the color was not saved, which Save does when
			// ShouldSerializeBackColor is false, so the reset restores the unset state.
			s = C1.Framework.XmlUtil.Read(node, "backColor", string.Empty);
			if (s.Length > 0)
				BackColor = Util.ParseColor(s);
			else
				ResetBackColor();
			s = C1.Framework.XmlUtil.Read(node, "foreColor", string.Empty);
			if (s.Length > 0)
				ForeColor = Util.ParseColor(s);
			else
				ResetForeColor();
			// ImageIndex is assigned before ImageKey; a non-empty key then removes the index in
			// the ImageKey setter, so only one of them survives.
			ImageIndex = C1.Framework.XmlUtil.Read(node, "imageIndex", -1);
			ImageKey = C1.Framework.XmlUtil.Read(node, "imageKey", string.Empty);
			// An absent symbol attribute maps to TileSymbol.Power, the value Save leaves out.
			s = C1.Framework.XmlUtil.Read(node, "symbol", string.Empty);
			if (s.Length > 0)
				Symbol = (TileSymbol)Enum.Parse(typeof(TileSymbol), s);
			else
				Symbol = TileSymbol.Power;
			IntValue = C1.Framework.XmlUtil.Read(node, "intValue", 0);
			s = C1.Framework.XmlUtil.Read(node, "backColor1", string.Empty);
			if (s.Length > 0)
				BackColor1 = Util.ParseColor(s);
			else
				ResetBackColor1();
			s = C1.Framework.XmlUtil.Read(node, "backColor2", string.Empty);
			if (s.Length > 0)
				BackColor2 = Util.ParseColor(s);
			else
				ResetBackColor2();
			s = C1.Framework.XmlUtil.Read(node, "backColor3", string.Empty);
			if (s.Length > 0)
				BackColor3 = Util.ParseColor(s);
			else
				ResetBackColor3();
			s = C1.Framework.XmlUtil.Read(node, "backColor4", string.Empty);
			if (s.Length > 0)
				BackColor4 = Util.ParseColor(s);
			else
				ResetBackColor4();
			s = C1.Framework.XmlUtil.Read(node, "backColor5", string.Empty);
			if (s.Length > 0)
				BackColor5 = Util.ParseColor(s);
			else
				ResetBackColor5();
			s = C1.Framework.XmlUtil.Read(node, "foreColor1", string.Empty);
			if (s.Length > 0)
				ForeColor1 = Util.ParseColor(s);
			else
				ResetForeColor1();
			s = C1.Framework.XmlUtil.Read(node, "foreColor2", string.Empty);
			if (s.Length > 0)
				ForeColor2 = Util.ParseColor(s);
			else
				ResetForeColor2();
			s = C1.Framework.XmlUtil.Read(node, "foreColor3", string.Empty);
			if (s.Length > 0)
				ForeColor3 = Util.ParseColor(s);
			else
				ResetForeColor3();
			s = C1.Framework.XmlUtil.Read(node, "foreColor4", string.Empty);
			if (s.Length > 0)
				ForeColor4 = Util.ParseColor(s);
			else
				ResetForeColor4();
			s = C1.Framework.XmlUtil.Read(node, "foreColor5", string.Empty);
			if (s.Length > 0)
				ForeColor5 = Util.ParseColor(s);
			else
				ResetForeColor5();
			Text1 = C1.Framework.XmlUtil.Read(node, "text1", string.Empty);
			Text2 = C1.Framework.XmlUtil.Read(node, "text2", string.Empty);
			Text3 = C1.Framework.XmlUtil.Read(node, "text3", string.Empty);
			Text4 = C1.Framework.XmlUtil.Read(node, "text4", string.Empty);
			Text5 = C1.Framework.XmlUtil.Read(node, "text5", string.Empty);
			Text6 = C1.Framework.XmlUtil.Read(node, "text6", string.Empty);
			Text7 = C1.Framework.XmlUtil.Read(node, "text7", string.Empty);
			Text8 = C1.Framework.XmlUtil.Read(node, "text8", string.Empty);
			Text9 = C1.Framework.XmlUtil.Read(node, "text9", string.Empty);
			IntValue1 = C1.Framework.XmlUtil.Read(node, "intValue1", 0);
			IntValue2 = C1.Framework.XmlUtil.Read(node, "intValue2", 0);
			IntValue3 = C1.Framework.XmlUtil.Read(node, "intValue3", 0);
			IntValue4 = C1.Framework.XmlUtil.Read(node, "intValue4", 0);
			IntValue5 = C1.Framework.XmlUtil.Read(node, "intValue5", 0);
			// Images are read through XmlUtil.ReadImage, which is paired with WriteImage in Save.
			Image = C1.Framework.XmlUtil.ReadImage(node, "image");
			Image1 = C1.Framework.XmlUtil.ReadImage(node, "image1");
			Image2 = C1.Framework.XmlUtil.ReadImage(node, "image2");
			Image3 = C1.Framework.XmlUtil.ReadImage(node, "image3");
			Image4 = C1.Framework.XmlUtil.ReadImage(node, "image4");
			Image5 = C1.Framework.XmlUtil.ReadImage(node, "image5");
		}

		/// <summary>
		/// Writes one element named elementName with an attribute per property, passing each
		/// property's default so it matches what Load assumes when the attribute is missing.
		/// </summary>
		internal void Save(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			C1.Framework.XmlUtil.Write(writer, "name", Name, string.Empty);
			// The template is stored as its position in the control's Templates collection, so it
			// can be resolved again by Load; a template that is not in that collection is not
			// written.
			if (Template != null)
			{
				C1TileControl tc = TileControl;
				if (tc != null)
				{
					int nTemplateIndex = tc.Templates.IndexOf(Template);
					if (nTemplateIndex >= 0)
						writer.WriteAttributeString("templateIndex", nTemplateIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			C1.Framework.XmlUtil.Write(writer, "leftCell", LeftCell, 1);
			C1.Framework.XmlUtil.Write(writer, "topCell", TopCell, 1);
			C1.Framework.XmlUtil.Write(writer, "horizontalSize", HorizontalSize, 1);
			C1.Framework.XmlUtil.Write(writer, "verticalSize", VerticalSize, 1);
			C1.Framework.XmlUtil.Write(writer, "showSlides", ShowSlides, true);
			C1.Framework.XmlUtil.Write(writer, "visible", Visible, true);
			C1.Framework.XmlUtil.Write(writer, "checked", Checked, false);
			C1.Framework.XmlUtil.Write(writer, "text", Text, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "toolTipText", ToolTipText, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "accessibleDescription", AccessibleDescription, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "accessibleName", AccessibleName, string.Empty);
			// Enum values are written as names so that Enum.Parse in Load can read them back.
			if (AccessibleRole != AccessibleRole.Default)
				writer.WriteAttributeString("accessibleRole", AccessibleRole.ToString());
			// Colors are written only when the sparse store holds them, because Color.Empty marks
			// an unset color.
			if (ShouldSerializeBackColor())
				writer.WriteAttributeString("backColor", Util.FormatColor(BackColor));
			if (ShouldSerializeForeColor())
				writer.WriteAttributeString("foreColor", Util.FormatColor(ForeColor));
			C1.Framework.XmlUtil.Write(writer, "imageIndex", ImageIndex, -1);
			C1.Framework.XmlUtil.Write(writer, "imageKey", ImageKey, string.Empty);
			if (Symbol != TileSymbol.Power)
				writer.WriteAttributeString("symbol", Symbol.ToString());
			C1.Framework.XmlUtil.Write(writer, "intValue", IntValue, 0);
			if (ShouldSerializeBackColor1())
				writer.WriteAttributeString("backColor1", Util.FormatColor(BackColor1));
			if (ShouldSerializeBackColor2())
				writer.WriteAttributeString("backColor2", Util.FormatColor(BackColor2));
			if (ShouldSerializeBackColor3())
				writer.WriteAttributeString("backColor3", Util.FormatColor(BackColor3));
			if (ShouldSerializeBackColor4())
				writer.WriteAttributeString("backColor4", Util.FormatColor(BackColor4));
			if (ShouldSerializeBackColor5())
				writer.WriteAttributeString("backColor5", Util.FormatColor(BackColor5));
			if (ShouldSerializeForeColor1())
				writer.WriteAttributeString("foreColor1", Util.FormatColor(ForeColor1));
			if (ShouldSerializeForeColor2())
				writer.WriteAttributeString("foreColor2", Util.FormatColor(ForeColor2));
			if (ShouldSerializeForeColor3())
				writer.WriteAttributeString("foreColor3", Util.FormatColor(ForeColor3));
			if (ShouldSerializeForeColor4())
				writer.WriteAttributeString("foreColor4", Util.FormatColor(ForeColor4));
			if (ShouldSerializeForeColor5())
				writer.WriteAttributeString("foreColor5", Util.FormatColor(ForeColor5));
			C1.Framework.XmlUtil.Write(writer, "text1", Text1, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "text2", Text2, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "text3", Text3, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "text4", Text4, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "text5", Text5, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "text6", Text6, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "text7", Text7, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "text8", Text8, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "text9", Text9, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "intValue1", IntValue1, 0);
			C1.Framework.XmlUtil.Write(writer, "intValue2", IntValue2, 0);
			C1.Framework.XmlUtil.Write(writer, "intValue3", IntValue3, 0);
			C1.Framework.XmlUtil.Write(writer, "intValue4", IntValue4, 0);
			C1.Framework.XmlUtil.Write(writer, "intValue5", IntValue5, 0);
			C1.Framework.XmlUtil.WriteImage(writer, "image", Image);
			C1.Framework.XmlUtil.WriteImage(writer, "image1", Image1);
			C1.Framework.XmlUtil.WriteImage(writer, "image2", Image2);
			C1.Framework.XmlUtil.WriteImage(writer, "image3", Image3);
			C1.Framework.XmlUtil.WriteImage(writer, "image4", Image4);
			C1.Framework.XmlUtil.WriteImage(writer, "image5", Image5);
			// Closes the element opened at the start; every attribute must be written before this
			// call.
			writer.WriteEndElement();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the value indicating whether this <see cref="Tile"/> is disposed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposed
		{
			// Reads the bit set as the last step of Dispose.
			get { return GetFlags(FLAG_Disposed); }
		}

		/// <summary>
		/// Gets or sets the name of the <see cref="Tile"/>.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			// A sited component reports its site's name, so the designer's name wins over the
			// stored _name.
			get
			{
				if (Site == null)
					return _name;
				else
					return Site.Name;
			}
			set
			{
				// Null is stored as an empty string, so Name and StoredName never return null.
				_name = value ?? string.Empty;
			}
		}

		/// <summary>
		/// Returns the field even when sited, giving the name that was assigned directly rather
		/// than the site's name.
		/// </summary>
		internal string StoredName
		{
			get { return _name; }
		}

		#endregion

		#region Design-Time Only Properties

		/// <summary>
		/// Gets the <see cref="C1TileControl"/> that contains the <see cref="Tile"/>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TileControl TileControl
		{
			// Derived through the group, so it is null for a tile that has no group or whose group
			// has no control.
			get
			{
				if (_group == null)
					return null;
				else
					return _group.TileControl;
			}
		}

		/// <summary>
		/// Moves the tile to another group of the same control; any other case is ignored silently,
		/// including no current group, a null target, the same group, a target in another control
		/// and editing in the collection editor.
		/// </summary>
		[C1Category("Design")]
		[C1Description("Tile.Group", "Gets or sets the owner group of the tile (read-only in the collection editor).")]
		[TypeConverter(typeof(GroupRefConverter)), RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Group Group
		{
			get { return _group; }
			set
			{
				Group oldGroup = _group;
				if (oldGroup == null || value == null || oldGroup == value || InCollectionEditor)
					return;
				C1TileControl tc = oldGroup.TileControl;
				// A cross-control move is refused by comparing the two groups' TileControl
				// references.
				if (tc == null || tc != value.TileControl)
					return;
				IComponentChangeService changeService = tc.GetChangeService();
				// Without a change service (outside a designer) the tile is moved directly;
				// Tiles.Add on the target is expected to reattach the tile through SetGroup.
				if (changeService == null)
				{
					oldGroup.Tiles.Remove(this);
					value.Tiles.Add(this);
				}
				else
				{
					// Inside a designer, both collection edits run in one transaction, so undo
					// treats the move as a single action.
					Exception ex = null;
					DesignerTransaction transaction =
						tc.GetDesignerHost().CreateTransaction(string.Format(Strings.MoveItemTransaction, Name, oldGroup.Name, value.Name));
					try
					{
						// The same Tiles descriptor obtained from the old group is used for both
						// groups, and each group gets a Changing and Changed pair around its own
						// edit.
						var prop = TypeDescriptor.GetProperties(oldGroup).Find("Tiles", false);
						changeService.OnComponentChanging(oldGroup, prop);
						oldGroup.Tiles.Remove(this);
						changeService.OnComponentChanged(oldGroup, prop, null, null);
						changeService.OnComponentChanging(value, prop);
						value.Tiles.Add(this);
						changeService.OnComponentChanged(value, prop, null, null);
						if (transaction != null)
							transaction.Commit();
					}
					catch (Exception e)
					{
						// The transaction is cancelled before the exception is rethrown, so a
						// failed move leaves no half-committed designer transaction open.
						ex = e;
						if (transaction != null)
							transaction.Cancel();
					}
					if (ex != null)
						throw ex;
				}
				// Runs for either path once the move is done, bringing the moved tile into view.
				tc.ScrollToTile(this, true);
			}
		}

		/// <summary>
		/// Gets or sets the index
		/// </summary>
		[C1Category("Design")]
		[C1Description("Tile.Index", "Gets or sets the index of tile in owner group's Tiles collection (read-only in the collection editor).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			// Returns -1 for a tile with no group; otherwise it returns the position in the
			// group's Tiles collection.
			get { return _group != null ? _group.Tiles.IndexOf(this) : -1; }
			set
			{
				Group oldGroup = _group;
				// Negative values, a missing group and the collection editor are ignored rather
				// than rejected.
				if (oldGroup == null || value < 0 || InCollectionEditor)
					return;
				C1TileControl tc = oldGroup.TileControl;
				TileCollection tiles = oldGroup.Tiles;
				int index = tiles.IndexOf(this);
				// A value past the end is clamped to the last slot; with 3 tiles, setting 10
				// becomes 2, so the tile moves to the end.
				if (value >= tiles.Count)
					value = tiles.Count - 1;
				// Nothing happens when the clamped index equals the current one or the tile is not
				// actually in its group's collection.
				if (tc == null || index == value || index < 0)
					return;
				IComponentChangeService changeService = tc.GetChangeService();
				if (changeService == null)
				{
					// After RemoveAt the collection has Count-1 items, so inserting at the clamped
					// value, at most Count-1, is always within range.
					tiles.RemoveAt(index);
					tiles.Insert(value, this);
				}
				else
				{
					Exception ex = null;
					DesignerTransaction transaction =
						tc.GetDesignerHost().CreateTransaction(Strings.SetIndexPropertyTransaction);
					try
					{
						// The reorder is wrapped in one designer transaction with a Changing and
						// Changed pair, so undo restores the old order in one step.
						var prop = TypeDescriptor.GetProperties(oldGroup).Find("Tiles", false);
						changeService.OnComponentChanging(oldGroup, prop);
						tiles.RemoveAt(index);
						tiles.Insert(value, this);
						changeService.OnComponentChanged(oldGroup, prop, null, null);
						if (transaction != null)
							transaction.Commit();
					}
					catch (Exception e)
					{
						ex = e;
						if (transaction != null)
							transaction.Cancel();
					}
					if (ex != null)
						throw ex;
				}
				tc.ScrollToTile(this, true);
			}
		}

		[C1Category("Appearance")]
		[C1Description("Tile.Template", "Gets or sets the tile template.")]
		[TypeConverter(typeof(TemplateRefConverter)), RefreshProperties(RefreshProperties.All)]
		[DefaultValue((string)null)]
		public Template Template
		{
			get { return _template; }
			set
			{
				// Setting the same template again does nothing; a new one restarts the slide-show
				// state and discards the cached bitmap.
				if (_template != value)
				{
					_template = value;
					if (ShowSlides)
						ToPendingSlideShow();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Assigns the field without restarting slides or invalidating, for initialization before
		/// the tile is drawn.
		/// </summary>
		internal void SetInitTemplate(Template t)
		{
			_template = t;
		}

		[C1Category("Data")]
		[C1Description("Tile.Tag", "User-defined data associated with the tile.")]
		[Bindable(true), TypeConverter(typeof(StringConverter)), DefaultValue((string)null), Localizable(false)]
		public object Tag
		{
			// Tag is kept in the sparse store like the appearance values; null removes the entry.
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Tag, out v))
					return v;
				else
					return null;
			}
			set
			{
				if (value == null)
					_properties.Remove(TileProperty.Tag);
				else
					_properties[TileProperty.Tag] = value;
			}
		}

		/// <summary>
		/// X, Y, Width and Height report the pixel layout last assigned by SetLocation and SetSize,
		/// not cell coordinates.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int X
		{
			get { return _x; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Y
		{
			get { return _y; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Width
		{
			get { return _w; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Height
		{
			get { return _h; }
		}

		[C1Category("Layout")]
		[C1Description("Tile.LeftCell", "Specifies the ordinal number of the tile's left cell.")]
		[DefaultValue(1)]
		public int LeftCell
		{
			get { return _leftCell; }
			set
			{
				// Values below 1 are passed to Util.ConstraintGE before any comparison or
				// assignment.
				if (value < 1) Util.ConstraintGE("LeftCell", value, 1);
				if (_leftCell != value)
				{
					_leftCell = value;
					// A changed left cell only marks the group dirty; the bitmap is kept because
					// the size stays the same.
					SetDirtyLocation();
				}
			}
		}

		/// <summary>
		/// Initialization variant: out-of-range values are ignored rather than reported, and no
		/// layout is triggered.
		/// </summary>
		internal void SetInitLeftCell(int value)
		{
			if (value >= 1)
				_leftCell = value;
		}

		[C1Category("Layout")]
		[C1Description("Tile.TopCell", "Specifies the ordinal number of the tile's top cell.")]
		[DefaultValue(1)]
		public int TopCell
		{
			get { return _topCell; }
			set
			{
				if (value < 1) Util.ConstraintGE("TopCell", value, 1);
				if (_topCell != value)
				{
					_topCell = value;
					SetDirtyLocation();
				}
			}
		}

		internal void SetInitTopCell(int value)
		{
			if (value >= 1)
				_topCell = value;
		}

		[C1Category("Layout")]
		[C1Description("Tile.HorizontalSize", "Specifies the width of the tile, in cells.")]
		[DefaultValue(1)]
		public int HorizontalSize
		{
			get { return _horizontalSize; }
			set
			{
				// The span must lie in 1..1000; out-of-range values are passed to
				// Util.ConstraintGE or ConstraintLE.
				if (value < 1) Util.ConstraintGE("HorizontalSize", value, 1);
				if (value > 1000) Util.ConstraintLE("HorizontalSize", value, 1000);
				if (_horizontalSize != value)
				{
					_horizontalSize = value;
					// A size change goes through SetDirtySize, which also drops the cached
					// bitmaps, since they depend on _w and _h.
					SetDirtySize();
				}
			}
		}

		/// <summary>
		/// Accepts only 1..1000 and skips invalidation, like the other SetInit methods.
		/// </summary>
		internal void SetInitHorizontalSize(int value)
		{
			if (value >= 1 && value <= 1000)
				_horizontalSize = value;
		}

		[C1Category("Layout")]
		[C1Description("Tile.VerticalSize", "Specifies the height of the tile, in cells.")]
		[DefaultValue(1)]
		public int VerticalSize
		{
			get { return _verticalSize; }
			set
			{
				if (value < 1) Util.ConstraintGE("VerticalSize", value, 1);
				if (value > 1000) Util.ConstraintLE("VerticalSize", value, 1000);
				if (_verticalSize != value)
				{
					_verticalSize = value;
					SetDirtySize();
				}
			}
		}

		internal void SetInitVerticalSize(int value)
		{
			if (value >= 1 && value <= 1000)
				_verticalSize = value;
		}

		[C1Category("Behavior")]
		[C1Description("Tile.ShowSlides", "Indicates whether the tile can show slides.")]
		[DefaultValue(true)]
		public bool ShowSlides
		{
			// The flag starts set in the constructor, so slides are shown unless this is turned
			// off.
			get { return GetFlags(FLAG_ShowSlides); }
			set
			{
				// SetFlags returns true only on an actual change, so repeated assignments of the
				// same value do no work.
				if (SetFlags(FLAG_ShowSlides, value))
				{
					Template t = this.GetTemplate();
					// A template without slides renders the same either way, so the slide show is
					// reset and the tile redrawn only when slides exist.
					if (t != null && t.Slides.Count > 0)
					{
						ToPendingSlideShow();
						Invalidate();
					}
				}
			}
		}

		internal void SetInitShowSlides(bool value)
		{
			SetFlags(FLAG_ShowSlides, value);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SlideIndex
		{
			// Returns -1 unless a slide show is running, even though _slideIndex keeps its last
			// value.
			get { return InSlideShow ? _slideIndex : -1; }
		}

		[C1Category("Behavior")]
		[C1Description("Tile.Visible", "Indicates whether the tile is visible.")]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return GetFlags(FLAG_Visible); }
			set
			{
				// Runs only on an actual change of visibility.
				if (SetFlags(FLAG_Visible, value))
				{
					if (_group != null)
					{
						// Hiding or showing a checked tile makes the control clear its checked
						// tiles.
						if (Checked)
						{
							C1TileControl tc = _group.TileControl;
							if (tc != null)
								tc.ClearCheckedTiles();
						}
						// The group layout is marked dirty in both directions, because hidden
						// tiles change the layout of the rest.
						_group.SetDirty(true, false);
					}
					// A hidden tile drops its slide show and bitmap, and clears LayoutPassed so
					// Invalidate will not repaint the group for it until SetLocation runs again.
					if (!value)
					{
						ToPendingSlideShow();
						LayoutPassed = false;
						DisposeBitmap();
					}
				}
			}
		}

		/// <summary>
		/// Sets the bit directly, without the group and checked-state handling of the public
		/// setter.
		/// </summary>
		internal void SetInitVisible(bool value)
		{
			SetFlags(FLAG_Visible, value);
		}

		[C1Category("Behavior")]
		[C1Description("Tile.Checked", "Specifies whether the tile is checked.")]
		[DefaultValue(false)]
		public bool Checked
		{
			get { return GetFlags(FLAG_Checked); }
			set
			{
				// The order is redraw first, then events, so handlers observe a tile already
				// marked for repainting.
				if (SetFlags(FLAG_Checked, value))
				{
					Invalidate();
					RaiseCheckedChanged();
				}
			}
		}

		/// <summary>
		/// Initialization can only turn checking on; a new tile starts unchecked.
		/// </summary>
		internal void SetInitChecked()
		{
			SetFlags(FLAG_Checked, true);
		}

		/// <summary>
		/// Gets a value indicating whether the control can respond to user interaction.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Enabled
		{
			get
			{
				// The template's EnabledSelector decides which source gives the enabled state;
				// with no template the tile is always disabled.
				Template t = GetTemplate();
				if (t != null)
				{
					switch (t.EnabledSelector)
					{
						// Default reads the main IntValue; for example, IntValue 0 disables the
						// tile and any non-zero value enables it.
						case IntValueSelector.Default:
							return IntValue != 0;
						case IntValueSelector.Unbound:
							return t.Enabled;
						// Each IntValueN selector enables the tile when that slot is non-zero;
						// with IntValue2 selected and IntValue2 = 5, Enabled is true.
						case IntValueSelector.IntValue1:
							return IntValue1 != 0;
						case IntValueSelector.IntValue2:
							return IntValue2 != 0;
						case IntValueSelector.IntValue3:
							return IntValue3 != 0;
						case IntValueSelector.IntValue4:
							return IntValue4 != 0;
						case IntValueSelector.IntValue5:
							return IntValue5 != 0;
					}
				}
				// Reached with no template or with a selector value not listed above.
				return false;
			}
		}

		[C1Category("Appearance")]
		[C1Description("Tile.Text", "Specifies the text on the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				// Null is normalized to empty before comparing, so setting null on an empty Text
				// is not a change and causes no redraw.
				if (value == null)
					value = string.Empty;
				if (Text != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text);
					else
						_properties[TileProperty.Text] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The value must be non-null, since its Length is read; an empty string stores nothing.
		/// </summary>
		internal void SetInitText(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text] = value;
		}

		[C1Category("Appearance")]
		[C1Description("Tile.ToolTipText", "Specifies the tooltip text for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ToolTipText
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ToolTipText, out v))
					return (string)v;
				else
					return string.Empty;
			}
			// ToolTipText is not drawn on the tile bitmap, so changing it does not invalidate.
			set
			{
				if (string.IsNullOrEmpty(value))
					_properties.Remove(TileProperty.ToolTipText);
				else
					_properties[TileProperty.ToolTipText] = value;
			}
		}

		internal void SetInitToolTipText(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.ToolTipText] = value;
		}

		[C1Category("Appearance")]
		[C1Description("Tile.BackColor", "Specifies the background color for the tile.")]
		[Localizable(true)]
		public Color BackColor
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.BackColor, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				// Color.Empty means not set: it removes the entry, and GetBackColor then falls
				// back to control or theme colors.
				if (BackColor != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.BackColor);
					else
						_properties[TileProperty.BackColor] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Designer serialization hook: true exactly when a back color has been stored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			return _properties.ContainsKey(TileProperty.BackColor);
		}

		/// <summary>
		/// Goes through the setter, so a stored color is removed and the tile redrawn.
		/// </summary>
		public void ResetBackColor()
		{
			BackColor = Color.Empty;
		}

		/// <summary>
		/// Color.Empty is ignored here, matching the unset state.
		/// </summary>
		internal void SetInitBackColor(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.BackColor] = value;
		}

		[C1Category("Appearance")]
		[C1Description("Tile.ForeColor", "Specifies the foreground color for the tile.")]
		[Localizable(true)]
		public Color ForeColor
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ForeColor, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				// Same storage rule as BackColor: Color.Empty removes the entry and GetForeColor
				// falls back to the control's colors.
				if (ForeColor != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.ForeColor);
					else
						_properties[TileProperty.ForeColor] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor()
		{
			return _properties.ContainsKey(TileProperty.ForeColor);
		}

		public void ResetForeColor()
		{
			ForeColor = Color.Empty;
		}

		internal void SetInitForeColor(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.ForeColor] = value;
		}

		[C1Category("Appearance")]
		[C1Description("Tile.Image", "Specifies an image displayed on the tile.")]
		[DefaultValue((Image)null), RefreshProperties(RefreshProperties.Repaint)]
		public Image Image
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Image, out v))
					return (Image)v;
				else
					return null;
			}
			set
			{
				if (Image != value)
				{
					if (value == null)
						_properties.Remove(TileProperty.Image);
					else
						_properties[TileProperty.Image] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitImage(Image value)
		{
			if (value != null)
				_properties[TileProperty.Image] = value;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageList ImageList
		{
			get
			{
				C1TileControl t = this.TileControl;
				if (t == null)
					return null;
				else
					return t.ImageList;
			}
		}

		[C1Category("Appearance")]
		[C1Description("Tile.ImageIndex", "The index of an image in the C1TileControl.ImageList.")]
		[DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint), Localizable(true)]
		[RelatedImageList("ImageList"), TypeConverter(typeof(ImageIndexConverter)), Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		public int ImageIndex
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ImageIndex, out v))
					return (int)v;
				else
					return -1;
			}
			set
			{
				// A negative index clears the index; a valid one also removes ImageKey, so at most
				// one of the two is stored at a time.
				if (ImageIndex != value)
				{
					if (value < 0)
						_properties.Remove(TileProperty.ImageIndex);
					else
					{
						_properties.Remove(TileProperty.ImageKey);
						_properties[TileProperty.ImageIndex] = value;
					}
					Invalidate();
				}
			}
		}

		internal void SetInitImageIndex(int value)
		{
			if (value >= 0)
				_properties[TileProperty.ImageIndex] = value;
		}

		[C1Category("Appearance")]
		[C1Description("Tile.ImageKey", "The image key in the C1TileControl.ImageList.")]
		[DefaultValue(""), RefreshProperties(RefreshProperties.Repaint), Localizable(true)]
		[RelatedImageList("ImageList"), TypeConverter(typeof(ImageKeyConverter)), Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		public string ImageKey
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ImageKey, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				// A non-empty key removes ImageIndex; GetImage also prefers the key when both are
				// present, for example after the SetInit methods set both.
				if (value == null)
					value = string.Empty;
				if (ImageKey != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.ImageKey);
					else
					{
						_properties.Remove(TileProperty.ImageIndex);
						_properties[TileProperty.ImageKey] = value;
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Like the other SetInit methods, it does not clear ImageIndex.
		/// </summary>
		internal void SetInitImageKey(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.ImageKey] = value;
		}

		[C1Category("Appearance")]
		[C1Description("Tile.Symbol", "Specifies a symbol associated with the tile.")]
		[DefaultValue(TileSymbol.Power), Editor("C1.Win.Tile.Design.SymbolEditor, C1.Win.TileControl.6.Design", typeof(UITypeEditor))]
		public TileSymbol Symbol
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Symbol, out v))
					return (TileSymbol)v;
				else
					return TileSymbol.Power;
			}
			set
			{
				if (Symbol != value)
				{
					// Power is the default symbol, so assigning it removes the stored entry.
					if (value == TileSymbol.Power)
						_properties.Remove(TileProperty.Symbol);
					else
						_properties[TileProperty.Symbol] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitSymbol(TileSymbol value)
		{
			if (value != TileSymbol.Power)
				_properties[TileProperty.Symbol] = value;
		}

		[C1Category("Data")]
		[C1Description("Tile.IntValue", "Specifies an integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.IntValue, out v))
					return (int)v;
				else
					return 0;
			}
			set
			{
				// Zero is the default and is not stored; because Enabled may read this value, a
				// change also redraws the tile.
				if (IntValue != value)
				{
					if (value == 0)
						_properties.Remove(TileProperty.IntValue);
					else
						_properties[TileProperty.IntValue] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitIntValue(int value)
		{
			if (value != 0)
				_properties[TileProperty.IntValue] = value;
		}

		/// <summary>
		/// While set, the Group and Index setters ignore assignments.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool InCollectionEditor
		{
			get { return GetFlags(FLAG_InCollectionEditor); }
			set { SetFlags(FLAG_InCollectionEditor, value); }
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor1", "Specifies the first additional background color for the tile.")]
		[Localizable(true)]
		public Color BackColor1
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.BackColor1, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				// BackColor1 through BackColor5 and ForeColor1 through ForeColor5 follow the same
				// pattern: Empty removes the entry, any change invalidates, and ShouldSerialize
				// tests for the key.
				if (BackColor1 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.BackColor1);
					else
						_properties[TileProperty.BackColor1] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor1()
		{
			return _properties.ContainsKey(TileProperty.BackColor1);
		}

		public void ResetBackColor1()
		{
			BackColor1 = Color.Empty;
		}

		internal void SetInitBackColor1(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.BackColor1] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor2", "Specifies the second additional background color for the tile.")]
		[Localizable(true)]
		public Color BackColor2
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.BackColor2, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (BackColor2 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.BackColor2);
					else
						_properties[TileProperty.BackColor2] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor2()
		{
			return _properties.ContainsKey(TileProperty.BackColor2);
		}

		public void ResetBackColor2()
		{
			BackColor2 = Color.Empty;
		}

		internal void SetInitBackColor2(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.BackColor2] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor3", "Specifies the third additional background color for the tile.")]
		[Localizable(true)]
		public Color BackColor3
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.BackColor3, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (BackColor3 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.BackColor3);
					else
						_properties[TileProperty.BackColor3] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor3()
		{
			return _properties.ContainsKey(TileProperty.BackColor3);
		}

		public void ResetBackColor3()
		{
			BackColor3 = Color.Empty;
		}

		internal void SetInitBackColor3(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.BackColor3] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor4", "Specifies the fourth additional background color for the tile.")]
		[Localizable(true)]
		public Color BackColor4
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.BackColor4, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (BackColor4 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.BackColor4);
					else
						_properties[TileProperty.BackColor4] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor4()
		{
			return _properties.ContainsKey(TileProperty.BackColor4);
		}

		public void ResetBackColor4()
		{
			BackColor4 = Color.Empty;
		}

		internal void SetInitBackColor4(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.BackColor4] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor5", "Specifies the fifth additional background color for the tile.")]
		[Localizable(true)]
		public Color BackColor5
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.BackColor5, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (BackColor5 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.BackColor5);
					else
						_properties[TileProperty.BackColor5] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor5()
		{
			return _properties.ContainsKey(TileProperty.BackColor5);
		}

		public void ResetBackColor5()
		{
			BackColor5 = Color.Empty;
		}

		internal void SetInitBackColor5(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.BackColor5] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor1", "Specifies the first additional foreground color for the tile.")]
		[Localizable(true)]
		public Color ForeColor1
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ForeColor1, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (ForeColor1 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.ForeColor1);
					else
						_properties[TileProperty.ForeColor1] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor1()
		{
			return _properties.ContainsKey(TileProperty.ForeColor1);
		}

		public void ResetForeColor1()
		{
			ForeColor1 = Color.Empty;
		}

		internal void SetInitForeColor1(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.ForeColor1] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor2", "Specifies the second additional foreground color for the tile.")]
		[Localizable(true)]
		public Color ForeColor2
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ForeColor2, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (ForeColor2 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.ForeColor2);
					else
						_properties[TileProperty.ForeColor2] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor2()
		{
			return _properties.ContainsKey(TileProperty.ForeColor2);
		}

		public void ResetForeColor2()
		{
			ForeColor2 = Color.Empty;
		}

		internal void SetInitForeColor2(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.ForeColor2] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor3", "Specifies the third additional foreground color for the tile.")]
		[Localizable(true)]
		public Color ForeColor3
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ForeColor3, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (ForeColor3 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.ForeColor3);
					else
						_properties[TileProperty.ForeColor3] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor3()
		{
			return _properties.ContainsKey(TileProperty.ForeColor3);
		}

		public void ResetForeColor3()
		{
			ForeColor3 = Color.Empty;
		}

		internal void SetInitForeColor3(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.ForeColor3] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor4", "Specifies the fourth additional foreground color for the tile.")]
		[Localizable(true)]
		public Color ForeColor4
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ForeColor4, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (ForeColor4 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.ForeColor4);
					else
						_properties[TileProperty.ForeColor4] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor4()
		{
			return _properties.ContainsKey(TileProperty.ForeColor4);
		}

		public void ResetForeColor4()
		{
			ForeColor4 = Color.Empty;
		}

		internal void SetInitForeColor4(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.ForeColor4] = value;
		}

		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor5", "Specifies the fifth additional foreground color for the tile.")]
		[Localizable(true)]
		public Color ForeColor5
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.ForeColor5, out v))
					return (Color)v;
				else
					return Color.Empty;
			}
			set
			{
				if (ForeColor5 != value)
				{
					if (value.IsEmpty)
						_properties.Remove(TileProperty.ForeColor5);
					else
						_properties[TileProperty.ForeColor5] = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor5()
		{
			return _properties.ContainsKey(TileProperty.ForeColor5);
		}

		public void ResetForeColor5()
		{
			ForeColor5 = Color.Empty;
		}

		internal void SetInitForeColor5(Color value)
		{
			if (!value.IsEmpty)
				_properties[TileProperty.ForeColor5] = value;
		}

		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image1", "Specifies the first additional image that can be displayed on the tile.")]
		[DefaultValue((Image)null)]
		public Image Image1
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Image1, out v))
					return (Image)v;
				else
					return null;
			}
			set
			{
				// Image1 through Image5 compare by reference, so assigning an equal but distinct
				// Image object still counts as a change and redraws.
				if (Image1 != value)
				{
					if (value == null)
						_properties.Remove(TileProperty.Image1);
					else
						_properties[TileProperty.Image1] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitImage1(Image value)
		{
			if (value != null)
				_properties[TileProperty.Image1] = value;
		}

		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image2", "Specifies the second additional image that can be displayed on the tile.")]
		[DefaultValue((Image)null)]
		public Image Image2
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Image2, out v))
					return (Image)v;
				else
					return null;
			}
			set
			{
				if (Image2 != value)
				{
					if (value == null)
						_properties.Remove(TileProperty.Image2);
					else
						_properties[TileProperty.Image2] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitImage2(Image value)
		{
			if (value != null)
				_properties[TileProperty.Image2] = value;
		}

		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image3", "Specifies the third additional image that can be displayed on the tile.")]
		[DefaultValue((Image)null)]
		public Image Image3
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Image3, out v))
					return (Image)v;
				else
					return null;
			}
			set
			{
				if (Image3 != value)
				{
					if (value == null)
						_properties.Remove(TileProperty.Image3);
					else
						_properties[TileProperty.Image3] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitImage3(Image value)
		{
			if (value != null)
				_properties[TileProperty.Image3] = value;
		}

		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image4", "Specifies the fourth additional image that can be displayed on the tile.")]
		[DefaultValue((Image)null)]
		public Image Image4
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Image4, out v))
					return (Image)v;
				else
					return null;
			}
			set
			{
				if (Image4 != value)
				{
					if (value == null)
						_properties.Remove(TileProperty.Image4);
					else
						_properties[TileProperty.Image4] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitImage4(Image value)
		{
			if (value != null)
				_properties[TileProperty.Image4] = value;
		}

		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image5", "Specifies the fifth additional image that can be displayed on the tile.")]
		[DefaultValue((Image)null)]
		public Image Image5
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Image5, out v))
					return (Image)v;
				else
					return null;
			}
			set
			{
				if (Image5 != value)
				{
					if (value == null)
						_properties.Remove(TileProperty.Image5);
					else
						_properties[TileProperty.Image5] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitImage5(Image value)
		{
			if (value != null)
				_properties[TileProperty.Image5] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text1", "Specifies the first additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text1
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text1, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				// Text1 through Text9 store only non-empty strings and redraw on change, like
				// Text.
				if (value == null)
					value = string.Empty;
				if (Text1 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text1);
					else
						_properties[TileProperty.Text1] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText1(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text1] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text2", "Specifies the second additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text2
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text2, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text2 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text2);
					else
						_properties[TileProperty.Text2] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText2(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text2] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text3", "Specifies the third additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text3
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text3, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text3 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text3);
					else
						_properties[TileProperty.Text3] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText3(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text3] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text4", "Specifies the fourth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text4
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text4, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text4 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text4);
					else
						_properties[TileProperty.Text4] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText4(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text4] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text5", "Specifies the fifth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text5
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text5, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text5 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text5);
					else
						_properties[TileProperty.Text5] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText5(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text5] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text6", "Specifies the sixth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text6
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text6, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text6 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text6);
					else
						_properties[TileProperty.Text6] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText6(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text6] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text7", "Specifies the seventh additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text7
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text7, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text7 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text7);
					else
						_properties[TileProperty.Text7] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText7(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text7] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text8", "Specifies the eighth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text8
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text8, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text8 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text8);
					else
						_properties[TileProperty.Text8] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText8(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text8] = value;
		}

		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text9", "Specifies the ninth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text9
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.Text9, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text9 != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.Text9);
					else
						_properties[TileProperty.Text9] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitText9(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.Text9] = value;
		}

		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue1", "Specifies the first additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue1
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.IntValue1, out v))
					return (int)v;
				else
					return 0;
			}
			set
			{
				// IntValue1 through IntValue5 store only non-zero values; Enabled may read any of
				// them, depending on the template's selector.
				if (IntValue1 != value)
				{
					if (value == 0)
						_properties.Remove(TileProperty.IntValue1);
					else
						_properties[TileProperty.IntValue1] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitIntValue1(int value)
		{
			if (value != 0)
				_properties[TileProperty.IntValue1] = value;
		}

		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue2", "Specifies the second additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue2
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.IntValue2, out v))
					return (int)v;
				else
					return 0;
			}
			set
			{
				if (IntValue2 != value)
				{
					if (value == 0)
						_properties.Remove(TileProperty.IntValue2);
					else
						_properties[TileProperty.IntValue2] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitIntValue2(int value)
		{
			if (value != 0)
				_properties[TileProperty.IntValue2] = value;
		}

		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue3", "Specifies the third additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue3
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.IntValue3, out v))
					return (int)v;
				else
					return 0;
			}
			set
			{
				if (IntValue3 != value)
				{
					if (value == 0)
						_properties.Remove(TileProperty.IntValue3);
					else
						_properties[TileProperty.IntValue3] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitIntValue3(int value)
		{
			if (value != 0)
				_properties[TileProperty.IntValue3] = value;
		}

		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue4", "Specifies the fourth additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue4
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.IntValue4, out v))
					return (int)v;
				else
					return 0;
			}
			set
			{
				if (IntValue4 != value)
				{
					if (value == 0)
						_properties.Remove(TileProperty.IntValue4);
					else
						_properties[TileProperty.IntValue4] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitIntValue4(int value)
		{
			if (value != 0)
				_properties[TileProperty.IntValue4] = value;
		}

		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue5", "Specifies the fifth additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue5
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.IntValue5, out v))
					return (int)v;
				else
					return 0;
			}
			set
			{
				if (IntValue5 != value)
				{
					if (value == 0)
						_properties.Remove(TileProperty.IntValue5);
					else
						_properties[TileProperty.IntValue5] = value;
					Invalidate();
				}
			}
		}

		internal void SetInitIntValue5(int value)
		{
			if (value != 0)
				_properties[TileProperty.IntValue5] = value;
		}

		#region Accessible Properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string AccessibleDefaultActionDescription
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.AccessibleDefaultActionDescription, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				// The accessibility properties never invalidate, because they are not drawn.
				if (AccessibleDefaultActionDescription != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.AccessibleDefaultActionDescription);
					else
						_properties[TileProperty.AccessibleDefaultActionDescription] = value;
				}
			}
		}

		internal void SetInitAccessibleDefaultActionDescription(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.AccessibleDefaultActionDescription] = value;
		}

		[C1Category("Accessibility")]
		[C1Description("Tile.AccessibleDescription", "The description that will be reported to accessibility clients.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string AccessibleDescription
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.AccessibleDescription, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (AccessibleDescription != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.AccessibleDescription);
					else
						_properties[TileProperty.AccessibleDescription] = value;
				}
			}
		}

		internal void SetInitAccessibleDescription(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.AccessibleDescription] = value;
		}

		[C1Category("Accessibility")]
		[C1Description("Tile.AccessibleName", "The name that will be reported to accessibility clients.")]
		[DefaultValue("")]
		public string AccessibleName
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.AccessibleName, out v))
					return (string)v;
				else
					return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (AccessibleName != value)
				{
					if (value.Length == 0)
						_properties.Remove(TileProperty.AccessibleName);
					else
						_properties[TileProperty.AccessibleName] = value;
				}
			}
		}

		internal void SetInitAccessibleName(string value)
		{
			if (value.Length > 0)
				_properties[TileProperty.AccessibleName] = value;
		}

		[C1Category("Accessibility")]
		[C1Description("Tile.AccessibleRole", "The role that will be reported to accessibility clients.")]
		[DefaultValue(AccessibleRole.Default)]
		public AccessibleRole AccessibleRole
		{
			get
			{
				object v;
				if (_properties.TryGetValue(TileProperty.AccessibleRole, out v))
					return (AccessibleRole)v;
				else
					return AccessibleRole.Default;
			}
			set
			{
				// AccessibleRole.Default is not stored, which lets Save leave the attribute out.
				if (AccessibleRole != value)
				{
					if (value == AccessibleRole.Default)
						_properties.Remove(TileProperty.AccessibleRole);
					else
						_properties[TileProperty.AccessibleRole] = value;
				}
			}
		}

		internal void SetInitAccessibleRole(AccessibleRole value)
		{
			if (value != AccessibleRole.Default)
				_properties[TileProperty.AccessibleRole] = value;
		}

		#endregion

		#endregion

		#region Events

		/// <summary>
		/// Raised from CreateBitmap on the bitmap's Graphics after the template has rendered, so
		/// handlers paint in tile-local coordinates on top of it and under the border and check
		/// decorations.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Tile.Paint", "Occurs when the tile is redrawing, after painting the tile's template.")]
		public event PaintEventHandler Paint;

		/// <summary>
		/// Raises the <see cref="Paint"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="PaintEventArgs"/> that contains the event data.
		/// </param>
		protected virtual void OnPaint(PaintEventArgs e)
		{
			// The handler is called synchronously, so drawing in it becomes part of the cached
			// bitmap.
			if (Paint != null) Paint(this, e);
		}

		/// <summary>
		/// Occurs when the <see cref="Tile"/> is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("Tile.Click", "Occurs when the tile is clicked.")]
		public event EventHandler Click;

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null) Click(this, e);
		}

		/// <summary>
		/// The tile's own Click fires first, then the control-level TileClicked, unless the tile is
		/// disposed.
		/// </summary>
		internal void RaiseClick()
		{
			if (!IsDisposed)
			{
				OnClick(EventArgs.Empty);
				if (_group != null)
				{
					C1TileControl tc = _group.TileControl;
					if (tc != null)
						tc.RaiseTileClicked(this);
				}
			}
		}

		/// <summary>
		/// Occurs when the <see cref="Tile"/> is checked or unchecked.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("Tile.CheckedChanged", "Occurs when the tile is checked or unchecked.")]
		public event EventHandler CheckedChanged;

		/// <summary>
		/// Raises the <see cref="CheckedChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected virtual void OnCheckedChanged(EventArgs e)
		{
			if (CheckedChanged != null) CheckedChanged(this, e);
		}

		/// <summary>
		/// Raised from the Checked setter after the flag has changed, so Checked already reports
		/// the new state here.
		/// </summary>
		internal void RaiseCheckedChanged()
		{
			if (!IsDisposed)
			{
				C1TileControl tc = this.TileControl;
				// For a visible tile inside a control, ClearCheckedTiles runs before any handler
				// sees the change.
				if (Visible && tc != null)
					tc.ClearCheckedTiles();
				OnCheckedChanged(EventArgs.Empty);
				if (tc != null)
				{
					// The control-level event is chosen by the new state: TileChecked when now
					// checked, TileUnchecked otherwise.
					if (Checked)
						tc.RaiseTileChecked(this);
					else
						tc.RaiseTileUnchecked(this);
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Programmatically performs a tile click.
		/// </summary>
		public void PerformClick()
		{
			// A programmatic click fires only when the tile, its group and its control are all
			// visible and the tile and control are enabled; the tile's Enabled depends on the
			// template selector.
			if (Visible && Enabled && _group != null && _group.Visible)
			{
				C1TileControl t = _group.TileControl;
				if (t != null && t.Visible && t.Enabled)
					RaiseClick();
			}
		}

		/// <summary>
		/// Causes the tile to be redrawn.
		/// </summary>
		public void Invalidate()
		{
			// Hidden tiles are not repainted; their bitmap is already disposed when they are
			// hidden.
			if (Visible)
			{
				// ClearBitmap returns true only on a valid-to-invalid change, so repeated calls
				// between paints clear the slide bitmaps and repaint the group just once.
				if (ClearBitmap())
				{
					ClearSlideBmps(false);
					Group g = _group;
					// Until SetLocation has run there is no position to test, so only the cached
					// bitmap is dropped.
					if (g != null && LayoutPassed)
					{
						C1TileControl tc = g.TileControl;
						if (tc != null)
						{
							if (tc.Horizontal)
							{
								// The repaint is requested only if some part of the tile overlaps
								// the viewport along the scroll axis; for example, with group X 0,
								// _x 300, ScrollOffset -200, width 150 and ViewportWidth 400, x is
								// 100 and x + w is 250, so the group is invalidated.
								int x = g.X + _x + tc.ScrollOffset;
								if (x <= tc.ViewportWidth)
								{
									x += _w;
									if (x >= 0)
										g.Invalidate();
								}
							}
							else
							{
								int y = g.Y + _y + tc.ScrollOffset;
								if (y <= tc.ViewportHeight)
								{
									y += _h;
									if (y >= 0)
										g.Invalidate();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="Tile"/>'s background color.
		/// </summary>
		public Color GetBackColor()
		{
			// The color is resolved in this order: checked color, hot color, tile's own color,
			// then the control's default.
			Color result = BackColor;
			C1TileControl tc = TileControl;
			// Without a control, only the tile's own color or the theme default can apply.
			if (tc == null)
			{
				if (result.IsEmpty)
					result = Theme.DefaultTileBackColor;
				return result;
			}
			bool check = Checked;
			// While CheckedChanging is set, the colors of the opposite state are used.
			if (CheckedChanging) check = !check;
			if (check && !tc.CheckBackColor.IsEmpty)
			{
				// Checked and hovering picks HotCheckBackColor only if both HotBackColor and
				// HotCheckBackColor are set; otherwise it picks CheckBackColor.
				if (Hovering && !tc.HotBackColor.IsEmpty && !tc.HotCheckBackColor.IsEmpty)
					result = tc.HotCheckBackColor;
				else
					result = tc.CheckBackColor;
			}
			else if (Hovering && !tc.HotBackColor.IsEmpty)
				result = tc.HotBackColor;
			else
			{
				// An unchecked tile that is not hot uses its own BackColor, falling back to the
				// control's TileBackColor when none is stored.
				if (result.IsEmpty)
					result = tc.TileBackColor;
			}
			return result;
		}

		/// <summary>
		/// Gets the <see cref="Tile"/>'s foreground color.
		/// </summary>
		public Color GetForeColor()
		{
			// Resolved like GetBackColor, except that the checked branch is entered when
			// CheckBackColor is set, not CheckForeColor.
			Color result = ForeColor;
			C1TileControl tc = TileControl;
			if (tc == null)
			{
				if (result.IsEmpty)
					result = Theme.DefaultTileForeColor;
				return result;
			}
			bool check = Checked;
			if (CheckedChanging) check = !check;
			if (check && !tc.CheckBackColor.IsEmpty)
			{
				// In the checked branch the order is HotCheckForeColor (only when hovering and
				// HotBackColor is set), then CheckForeColor, then the tile's own color or
				// TileForeColor.
				if (Hovering && !tc.HotBackColor.IsEmpty && !tc.HotCheckForeColor.IsEmpty)
					result = tc.HotCheckForeColor;
				else if (!tc.CheckForeColor.IsEmpty)
					result = tc.CheckForeColor;
				else if (result.IsEmpty)
					result = tc.TileForeColor;
			}
			else if (Hovering && !tc.HotBackColor.IsEmpty && !tc.HotForeColor.IsEmpty)
				result = tc.HotForeColor;
			else
			{
				if (result.IsEmpty)
					result = tc.TileForeColor;
			}
			return result;
		}

		/// <summary>
		/// Gets the <see cref="Tile"/>'s image.
		/// </summary>
		public Image GetImage()
		{
			// An image list entry wins over the Image property; Image is used only when no list
			// entry is found.
			Image img = null;
			int nImageIndex = ImageIndex;
			string sImageKey = ImageKey;
			if (nImageIndex >= 0 || sImageKey.Length > 0)
			{
				ImageList imgList = null;
				C1TileControl tc = this.TileControl;
				if (tc != null)
					imgList = tc.ImageList;
				if (imgList != null)
				{
					// The key has priority over the index, and the index is bounds-checked; for
					// example, index 5 in a list of 3 images falls through to Image.
					if (sImageKey.Length > 0)
						img = imgList.Images[sImageKey];
					else if (nImageIndex >= 0 && nImageIndex < imgList.Images.Count)
						img = imgList.Images[nImageIndex];
				}
			}
			if (img == null)
				img = Image;
			return img;
		}

		/// <summary>
		/// Sets appropriate value indicating that the <see cref="Tile"/> is selected within a control under design.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SetDesignerSelected(bool value, bool sizable)
		{
			// The non-short-circuit | makes both SetFlags calls run; the result is true if either
			// flag changed.
			return SetFlags(FLAG_DesignerSelected, value) | SetFlags(FLAG_DesignerSizable, sizable);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns the composited bitmap for the caller's own use; afterwards the slide show is put
		/// back into the pending state, so the next CreateBitmap restarts it at the current slide.
		/// </summary>
		internal Bitmap GetBitmap(long tick)
		{
			if (InTransition)
			{
				ClearBitmap();
				// The bitmap is cleared and tick is pushed forward by 10,000,000,000 units; in
				// CreateBitmap this makes deltaMS 1,000,000 ms larger, so any shorter transition
				// is treated as finished and the tile is captured on a settled slide.
				tick += 10000L * 1000000L;
			}
			if (!ValidBitmap)
				CreateBitmap(TileControl, tick);
			ToPendingSlideShow();
			return _bmp;
		}

		/// <summary>
		/// Paints the tile onto the control's Graphics at its scrolled, padded and possibly
		/// mirrored position, rebuilding the cached bitmap first when needed, then adds the hover,
		/// focus and designer adornments.
		/// </summary>
		internal void Draw(Graphics g, C1TileControl tc, long tick)
		{
			// A tile being moved is not drawn here.
			if (Moving)
				return;
			Padding pad = tc.Padding;
			int w = _w;
			int h = _h;
			int x = _group.X + _x;
			int y = _group.Y + _y;
			bool rtl = tc.Rtl;
			// check image
			if (_checkDelta != 0 && !Checked && tc.AllowChecking)
			{
				// Theme images are accessed under Theme.LockObj, and sizes are scaled through
				// Util.Scale, as in CreateBitmap.
				lock (Theme.LockObj)
				{
					Image img = CheckedChanging ? tc.GetCheckMarkImage() : tc.GetCheckWaitingImage();
					int wImg = Util.Scale(img.Width);
					int hImg = Util.Scale(img.Height);
					int offs = Util.Scale(4);
					int imgX = pad.Left + x + w - wImg - offs;
					int imgY = pad.Top + y + offs;
					if (tc.Horizontal)
						imgX += tc.ScrollOffset;
					else
						imgY += tc.ScrollOffset;
					if (rtl)
						imgX = tc.MirrorX(imgX, wImg);
					g.DrawImage(img, imgX, imgY, wImg, hImg);
				}
			}
			// The control's MovingDelta overrides the tile's own _infDelta; a non-zero value grows
			// the rectangle by that amount on each side.
			int inf = tc.MovingDelta;
			if (inf == 0) inf = _infDelta;
			if (inf != 0)
			{
				inf = Util.Scale(inf);
				x -= inf;
				y -= inf;
				w += inf + inf;
				h += inf + inf;
				// A negative inflation can shrink the rectangle to nothing; for example, a width
				// of 10 with an inflation of -6 gives -2, and the tile is skipped.
				if (w <= 0 || h <= 0)
					return;
			}
			// Scrolling applies along one axis and _checkDelta across it, then tiles wholly
			// outside the viewport are culled before any bitmap work.
			if (tc.Horizontal)
			{
				x += tc.ScrollOffset;
				y += _checkDelta;
				if (x > tc.ViewportWidth || x + w < 0)
					return;
			}
			else
			{
				y += tc.ScrollOffset;
				x += _checkDelta;
				if (y > tc.ViewportHeight || y + h < 0)
					return;
			}
			// The bitmap is built lazily; if CreateBitmap cannot build one, for example without a
			// template, nothing is drawn.
			if (!ValidBitmap)
			{
				CreateBitmap(tc, tick);
				if (_bmp == null)
					return;
			}
			x += pad.Left;
			y += pad.Top;
			// In right-to-left mode the left and right padding are swapped on this copy of the
			// Padding and x is mirrored across the control.
			if (rtl)
			{
				int leftPad = pad.Left;
				pad.Left = pad.Right;
				pad.Right = leftPad;
				x = tc.MirrorX(x, w);
			}
			// The edge rectangle extends 2 scaled pixels past the tile on every side and is used
			// for the hover, focus and designer outlines.
			int edgeRectInf = Util.Scale(2);
			Rectangle edgeRc = new Rectangle(x - edgeRectInf, y - edgeRectInf, w + edgeRectInf + edgeRectInf, h + edgeRectInf + edgeRectInf);
			Rectangle clientRc = tc.ClientRectangle;
			clientRc.X += pad.Left;
			clientRc.Y += pad.Top;
			clientRc.Width -= pad.Horizontal;
			clientRc.Height -= pad.Vertical;
			// An inflated tile is drawn scaled from the full bitmap and is not clipped to the
			// padded client area.
			if (inf != 0)
			{
				g.DrawImage(_bmp, new Rectangle(x, y, w, h), new Rectangle(0, 0, _w, _h), GraphicsUnit.Pixel);
			}
			else
			{
				// Otherwise the source rectangle is cropped to the padded client area; for
				// example, with clientRc.X 10, x 4 and w 100, dx is 6, so drawing starts at source
				// x 6 and destination x 10 with width 94.
				int sx = 0, sy = 0;
				if (x < clientRc.X)
				{
					int dx = clientRc.X - x;
					sx += dx;
					x += dx;
					w -= dx;
				}
				if (x + w > clientRc.Right)
					w = clientRc.Right - x;
				if (y < clientRc.Y)
				{
					int dy = clientRc.Y - y;
					sy += dy;
					y += dy;
					h -= dy;
				}
				if (y + h > clientRc.Bottom)
					h = clientRc.Bottom - y;
				if (w > 0 && h > 0)
					g.DrawImage(_bmp, x, y, new Rectangle(sx, sy, w, h), GraphicsUnit.Pixel);
			}
			// The thick hover border is used only when no HotBackColor is set, because that color
			// already marks hover through GetBackColor.
			if (Hovering && tc.HotBackColor.IsEmpty)
				Util.DrawThickRect(g, edgeRc, tc.HotBorderColor, Util.Scale(4));
			// The focus outline is inset by half the edge margin and drawn thinner than the hover
			// border.
			if (Focused)
				Util.DrawThickRect(g, new Rectangle(edgeRc.X + edgeRectInf / 2, edgeRc.Y + edgeRectInf / 2, edgeRc.Width - edgeRectInf, edgeRc.Height - edgeRectInf),
					tc.FocusedBorderColor, Util.Scale(2));
			if (DesignerSelected)
			{
				Util.DrawSelectionRect(g, edgeRc, Theme.DesignSelectedColor1, Theme.DesignSelectedColor2);
				// A sizable selection also draws the control's ResizingRect, offset into the same
				// group, padding and scroll coordinates as the tile, as a dashed preview.
				if (DesignerSizable)
				{
					Util.DrawResizingAdornment(g, edgeRc);
					clientRc = tc.ResizingRect;
					if (clientRc.Width > 0 && clientRc.Height > 0)
					{
						pad = tc.Padding;
						clientRc.X += _group.X + pad.Left;
						clientRc.Y += _group.Y + pad.Top;
						if (tc.Horizontal)
							clientRc.X += tc.ScrollOffset;
						else
							clientRc.Y += tc.ScrollOffset;
						// The preview rectangle is grown by 2 pixels on the top and left and by 1
						// pixel on the bottom and right.
						clientRc.X -= 2;
						clientRc.Y -= 2;
						clientRc.Width += 3;
						clientRc.Height += 3;
						if (rtl)
							clientRc.X = tc.MirrorX(clientRc.X, clientRc.Width);
						Pen p = new Pen(Theme.ResizingRectColor);
						p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						g.DrawRectangle(p, clientRc);
						p.Dispose();
					}
				}
				else
				{
					Util.DrawSelectionAdornment(g, edgeRc);
				}
			}
			else if (DesignerHot)
			{
				Util.DrawHotRect(g, edgeRc, Theme.DesignHotTileColor1, Theme.DesignHotTileColor2);
			}
		}

		/// <summary>
		/// NextTick is set from the caller's tick plus the slide interval and a random variance;
		/// for example, 3000 ms plus a delta of 200 gives 3200 ms, stored as 32,000,000 units added
		/// to tick, and a negative interval counts as 0.
		/// </summary>
		private void UpdateNextTick(C1TileControl tc, Slide slide, long tick)
		{
			int interval = slide.AdvanceSlideAfter;
			interval += tc.GetRandomDelta(slide.AdvanceVariance); // variance in milliseconds
			NextTick = 10000L * Math.Max(0, interval) + tick; // interval in milliseconds; tick in 100-ns
		}

		/// <summary>
		/// Renders _bmp for the given tick: starts a pending slide show, moves to the next slide
		/// when NextTick has passed (with an optional timed transition), renders missing slide
		/// bitmaps, composites through one of the template's three render paths, raises Paint and
		/// draws the check decorations.
		/// </summary>
		private void CreateBitmap(C1TileControl tc, long tick)
		{
			Template t = GetTemplate();
			// Without a template nothing is rendered, and ValidBitmap and _bmp keep their previous
			// values.
			if (t == null)
				return;
			int numSlides = t.Slides.Count;
			// PendingState -- update slide index
			if (PendingState)
			{
				PendingState = false;
				if (numSlides > 0 && ShowSlides)
				{
					if (_slideIndex >= numSlides)
						_slideIndex = 0;
					InSlideShow = true;
					Slide slide = t.Slides[_slideIndex];
					UpdateNextTick(tc, slide, tick); // next tick
					tc.AddTransition(this);
				}
			}
			// check slide
			double opacity = 0;
			SlideTransition transition = SlideTransition.None;
			int oldSlide = _slideIndex;
			Bitmap[] slideBmps = _slideBmps;
			if (InSlideShow)
			{
				// The slot array is sized to the slide count when the show starts or after
				// ClearSlideBmps released it.
				if (slideBmps == null)
					_slideBmps = slideBmps = new Bitmap[numSlides];
				// Despite its name, oldSlide becomes the index of the upcoming slide; it wraps, so
				// with 3 slides the index after 2 is 0.
				if (tick > NextTick)
				{
					// goto next slide
					oldSlide++;
					if (oldSlide == numSlides)
						oldSlide = 0;
					Slide nextSlide = t.Slides[oldSlide];
					if (slideBmps[oldSlide] == null)
					{
						var newBmp = new Bitmap(_w, _h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
						using (Graphics g = Graphics.FromImage(newBmp))
							t.RenderSlide(g, this, nextSlide);
						slideBmps[oldSlide] = newBmp;
					}
					transition = nextSlide.Transition;
					if (transition != SlideTransition.None)
					{
						// The transition's elapsed fraction x is shaped by the acceleration a as 1
						// - (1 - x^a)^(1/a); a = 1 gives opacity equal to x, while a = 2 at x =
						// 0.5 gives about 0.134, a slow start.
						int durationMS = nextSlide.TransitionDuration; // in milliseconds
						int deltaMS = (int)((tick - NextTick) / 10000L);
						double acceleration = nextSlide.TransitionAcceleration;
						// A transition that has run past its duration, or has an acceleration near
						// zero, counts as finished, and the slide change completes on this call.
						if (deltaMS < durationMS && acceleration > 0.0001)
						{
							double x = deltaMS / (double)durationMS;
							opacity = 1 - Math.Pow(1 - Math.Pow(x, acceleration), 1 / acceleration);
							InTransition = true;
						}
						else
							transition = SlideTransition.None;
					}
					// Once the change completes, the previous slide's bitmap is disposed only with
					// more than 2 slides: with 1 slide it is the current bitmap, and with 2 slides
					// it is the next one shown.
					if (transition == SlideTransition.None)
					{
						// clear the prev slide bmp
						if (numSlides > 2)
						{
							var prevSlideImg = slideBmps[_slideIndex];
							if (prevSlideImg != null)
							{
								slideBmps[_slideIndex] = null;
								prevSlideImg.Dispose();
							}
						}
						// The current index advances and the timer restarts from this tick, not
						// from the old NextTick, so a late paint does not pile up slide changes.
						_slideIndex = oldSlide;
						UpdateNextTick(tc, nextSlide, tick); // next tick
						InTransition = false;
					}
				}
				// create current slide bmp
				if (slideBmps[_slideIndex] == null)
				{
					var newBmp = new Bitmap(_w, _h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
					using (Graphics g = Graphics.FromImage(newBmp))
						t.RenderSlide(g, this, t.Slides[_slideIndex]);
					slideBmps[_slideIndex] = newBmp;
				}
			}
			// create final bmp
			if (_bmp != null)
			{
				// The final bitmap is reused across renders and reallocated only when the tile
				// size has changed since its creation.
				if (_bmpWidth != _w || _bmpHeight != _h)
				{
					_bmp.Dispose();
					_bmp = null;
				}
			}
			if (_bmp == null)
			{
				_bmp = new Bitmap(_w, _h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				_bmpWidth = _w;
				_bmpHeight = _h;
			}
			// The bitmap is marked valid before drawing, so an Invalidate raised during rendering,
			// such as from a Paint handler, clears it again.
			ValidBitmap = true;
			using (Graphics g = Graphics.FromImage(_bmp))
			{
				// Selects the template render path: a single static render, the current slide, or
				// a blend of the current and upcoming slides using transition and opacity.
				if (!InSlideShow)
					// NoSlideShow
					t.RenderBitmap0(g, this);
				else if (!InTransition)
					// SlideShow
					t.RenderBitmap1(g, this, slideBmps[_slideIndex]);
				else
					// InTransition
					t.RenderBitmap2(g, this, slideBmps[_slideIndex], slideBmps[oldSlide], transition, opacity);
				// paint event
				PaintEventArgs e = new PaintEventArgs(g, new Rectangle(0, 0, _w, _h));
				OnPaint(e);
				// border and check mark
				bool check = !tc.CheckBackColor.IsEmpty;
				bool chck = Checked;
				if (CheckedChanging) chck = !chck;
				if (check || !chck)
				{
					Pen p = new Pen(tc.TileBorderColor);
					g.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
					p.Dispose();
				}
				if (chck)
				{
					if (!check)
					{
						int thk = Util.Scale(4);
						Pen p = new Pen(tc.CheckBorderColor, thk);
						g.DrawRectangle(p, thk / 2, thk / 2, Width - thk, Height - thk);
						p.Dispose();
					}
					// The check mark is left out while CheckedChanging is set, so it appears only
					// once the change has settled.
					if (!CheckedChanging)
					{
						lock (Theme.LockObj)
						{
							Image img;
							int wImg, hImg;
							bool rtl = tc.Rtl;
							if (!check)
							{
								img = tc.GetCheckCornerImage();
								wImg = Util.Scale(img.Width);
								hImg = Util.Scale(img.Height);
								if (!rtl)
									g.DrawImage(img, Width - wImg, 0, wImg, hImg);
								else
									g.DrawImage(img, 0, 0, wImg, hImg);
							}
							img = tc.GetCheckMarkImage();
							wImg = Util.Scale(img.Width);
							hImg = Util.Scale(img.Height);
							int offs = Util.Scale(4);
							// In right-to-left mode the corner image and check mark are drawn at
							// the left edge instead of the right.
							if (!rtl)
								g.DrawImage(img, Width - wImg - offs, offs, wImg, hImg);
							else
								g.DrawImage(img, offs, offs, wImg, hImg);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only marks the bitmap stale and keeps it for reuse; it returns whether it was valid,
		/// which Invalidate uses to avoid duplicate group repaints.
		/// </summary>
		internal bool ClearBitmap()
		{
			if (ValidBitmap)
			{
				ValidBitmap = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Releases the bitmap memory, as Visible and Dispose need; CreateBitmap will then allocate
		/// a new bitmap.
		/// </summary>
		internal void DisposeBitmap()
		{
			if (_bmp != null)
			{
				ValidBitmap = false;
				_bmp.Dispose();
				_bmp = null;
			}
		}

		/// <summary>
		/// Drops the reference without disposing it, so the bitmap object stays usable by any other
		/// holder and the tile builds a new one next time.
		/// </summary>
		internal void DetachBitmap()
		{
			ValidBitmap = false;
			_bmp = null;
		}

		/// <summary>
		/// Stops a running slide show (disposes slide bitmaps and leaves the transition list) and
		/// always sets PendingState, so the next CreateBitmap restarts it from _slideIndex.
		/// </summary>
		internal void ToPendingSlideShow()
		{
			if (InSlideShow)
			{
				InSlideShow = false;
				InTransition = false;
				ClearSlideBmps(true);
				C1TileControl tc = this.TileControl;
				if (tc != null)
					tc.RemoveTransition(this);
			}
			PendingState = true;
		}

		/// <summary>
		/// Disposes every cached slide bitmap; releaseArray also drops the array itself, which is
		/// wanted when the slide count may change.
		/// </summary>
		internal void ClearSlideBmps(bool releaseArray)
		{
			Bitmap[] slideBmps = _slideBmps;
			if (slideBmps != null)
			{
				for (int i = 0; i < slideBmps.Length; i++)
				{
					Bitmap bmp = slideBmps[i];
					if (bmp != null)
					{
						slideBmps[i] = null;
						bmp.Dispose();
					}
				}
				if (releaseArray)
					_slideBmps = null;
			}
		}

		/// <summary>
		/// Only assigns the reference; membership in the group's collection is managed by that
		/// collection.
		/// </summary>
		internal void SetGroup(Group group)
		{
			_group = group;
		}

		/// <summary>
		/// A size change invalidates all cached bitmaps and marks the group layout dirty; hidden
		/// tiles are skipped, since hiding already disposed their bitmaps.
		/// </summary>
		internal void SetDirtySize()
		{
			if (Visible)
			{
				ClearSlideBmps(false);
				ClearBitmap();
				if (_group != null)
					_group.SetDirty(true, false);
			}
		}

		/// <summary>
		/// A cell change dirties the group only when the control's AutomaticLayout is off.
		/// </summary>
		internal void SetDirtyLocation()
		{
			if (Visible && _group != null)
			{
				C1TileControl tc = _group.TileControl;
				if (tc != null && !tc.AutomaticLayout)
					_group.SetDirty(true, false);
			}
		}

		/// <summary>
		/// Setting the location also marks that layout has run, which enables group repaints in
		/// Invalidate.
		/// </summary>
		internal void SetLocation(int x, int y)
		{
			_x = x;
			_y = y;
			LayoutPassed = true;
		}

		/// <summary>
		/// Only stores the size; callers that change it must also invalidate, because _bmp is
		/// resized only when CreateBitmap runs.
		/// </summary>
		internal void SetSize(int w, int h)
		{
			_w = w;
			_h = h;
		}

		/// <summary>
		/// Hit-tests a control-client point against the tile's resize handles and body, using the
		/// same padding, scroll and RTL mapping as Draw; points outside the padded viewport give
		/// None.
		/// </summary>
		internal ResizingDirection GetResizingDirection(Point pt)
		{
			C1TileControl tc = _group.TileControl;
			Padding pad = Util.AdjustRtl(tc.Padding, tc.Rtl);
			Rectangle viewportRect = tc.ClientRectangle;
			viewportRect.X += pad.Left;
			viewportRect.Y += pad.Top;
			viewportRect.Width -= pad.Horizontal;
			viewportRect.Height -= pad.Vertical;
			if (viewportRect.Contains(pt))
			{
				pt.X -= pad.Left;
				pt.Y -= pad.Top;
				int w = _w;
				int h = _h;
				int x = _group.X + _x;
				int y = _group.Y + _y;
				if (tc.Horizontal)
					x += tc.ScrollOffset;
				else
					y += tc.ScrollOffset;
				if (tc.Rtl)
					x = tc.MirrorViewportX(x, w);
				// The tile box is enlarged to the handle frame; for example, a tile at (100,50) of
				// size 80x60 becomes a box at (95,45) of size 84x64, so the top-left handle covers
				// x 95..101.
				w += 4;
				h += 4;
				x -= 5;
				y -= 5;
				// Resize handles exist only with manual layout; they are tested before the body,
				// so a point on a handle wins over Moving.
				if (!tc.AutomaticLayout)
				{
					int w2 = w / 2;
					int h2 = h / 2;
					Rectangle rc = new Rectangle(x, y, 7, 7);
					if (rc.Contains(pt))
						return ResizingDirection.TopLeft;
					// Handles are 7x7 squares at the corners and edge midpoints; in the example
					// above the top-middle handle starts at x 137 and the top-right at x 179.
					rc.X = x + w2;
					if (rc.Contains(pt))
						return ResizingDirection.TopUp;
					rc.X = x + w;
					if (rc.Contains(pt))
						return ResizingDirection.TopRight;
					rc.X = x;
					rc.Y = y + h2;
					if (rc.Contains(pt))
						return ResizingDirection.MiddleLeft;
					rc.X = x + w;
					if (rc.Contains(pt))
						return ResizingDirection.MiddleRight;
					rc.X = x;
					rc.Y = y + h;
					if (rc.Contains(pt))
						return ResizingDirection.BottomLeft;
					rc.X = x + w2;
					if (rc.Contains(pt))
						return ResizingDirection.BottomDown;
					rc.X = x + w;
					if (rc.Contains(pt))
						return ResizingDirection.BottomRight;
				}
				// Undoing the enlargement recovers the tile's own rectangle, (100,50,80,60) in the
				// example, which reports Moving.
				viewportRect = new Rectangle(x + 5, y + 5, w - 4, h - 4);
				if (viewportRect.Contains(pt))
					return ResizingDirection.Moving;
			}
			return ResizingDirection.None;
		}

		/// <summary>
		/// Resolves the template used for rendering: an explicitly assigned disposed template
		/// yields null instead of falling back, while an unassigned one falls back to the default
		/// template of a non-disposed control.
		/// </summary>
		internal Template GetTemplate()
		{
			Template t = _template;
			if (t == null)
			{
				C1TileControl tc = TileControl;
				if (tc != null && !tc.IsDisposed)
					t = tc.DefaultTemplate;
			}
			else if (t.IsDisposed)
				t = null;
			return t;
		}

		/// <summary>
		/// A detached tile is treated as left-to-right.
		/// </summary>
		internal bool Rtl
		{
			get { return _group != null ? _group.Rtl : false; }
		}

		#endregion

		#region State

		/// <summary>
		/// Set by CreateBitmap and cleared by ClearBitmap, DisposeBitmap and DetachBitmap; Draw and
		/// GetBitmap rebuild the bitmap whenever it is false.
		/// </summary>
		private bool ValidBitmap
		{
			get { return GetFlags(FLAG_ValidBitmap); }
			set { SetFlags(FLAG_ValidBitmap, value); }
		}

		/// <summary>
		/// The designer flags change only outline adornments drawn by Draw, not the cached bitmap,
		/// so their setters do not invalidate.
		/// </summary>
		internal bool DesignerHot
		{
			get { return GetFlags(FLAG_DesignerHot); }
			set { SetFlags(FLAG_DesignerHot, value); }
		}

		internal bool DesignerSelected
		{
			get { return GetFlags(FLAG_DesignerSelected); }
		}

		internal bool DesignerSizable
		{
			get { return GetFlags(FLAG_DesignerSizable); }
		}

		/// <summary>
		/// Hover state is set externally and affects both the colors used in the bitmap and the
		/// outline in Draw.
		/// </summary>
		internal bool Hovering
		{
			get { return GetFlags(FLAG_Hovering); }
			set { SetFlags(FLAG_Hovering, value); }
		}

		internal bool Moving
		{
			get { return GetFlags(FLAG_Moving); }
			set { SetFlags(FLAG_Moving, value); }
		}

		internal bool Focused
		{
			get { return GetFlags(FLAG_Focused); }
			set { SetFlags(FLAG_Focused, value); }
		}

		/// <summary>
		/// This is the only state property whose setter invalidates, because the flag inverts the
		/// colors and hides the check mark inside the cached bitmap.
		/// </summary>
		internal bool CheckedChanging
		{
			get { return GetFlags(FLAG_CheckedChanging); }
			set
			{
				if (SetFlags(FLAG_CheckedChanging, value))
					Invalidate();
			}
		}

		/// <summary>
		/// Set by the constructor and ToPendingSlideShow, and consumed once by CreateBitmap to
		/// start the slide show.
		/// </summary>
		internal bool PendingState
		{
			get { return GetFlags(FLAG_PendingState); }
			set { SetFlags(FLAG_PendingState, value); }
		}

		internal bool InSlideShow
		{
			get { return GetFlags(FLAG_InSlideShow); }
			set { SetFlags(FLAG_InSlideShow, value); }
		}

		/// <summary>
		/// True only while CreateBitmap blends two slides; GetBitmap checks it to force the
		/// transition to finish.
		/// </summary>
		internal bool InTransition
		{
			get { return GetFlags(FLAG_InTransition); }
			set { SetFlags(FLAG_InTransition, value); }
		}

		/// <summary>
		/// Inflation changes only where Draw places the bitmap, so the setter repaints the group
		/// without clearing the cached bitmap.
		/// </summary>
		internal int InfDelta
		{
			get { return _infDelta; }
			set
			{
				if (_infDelta != value)
				{
					_infDelta = value;
					if (_group != null)
						_group.Invalidate();
				}
			}
		}

		/// <summary>
		/// The check offset affects placement and the waiting image in Draw only, so, like
		/// InfDelta, it repaints the group and keeps the bitmap.
		/// </summary>
		internal int CheckDelta
		{
			get { return _checkDelta; }
			set
			{
				if (_checkDelta != value)
				{
					_checkDelta = value;
					if (_group != null)
						_group.Invalidate();
				}
			}
		}

		/// <summary>
		/// Cleared when the tile is hidden and set by SetLocation.
		/// </summary>
		private bool LayoutPassed
		{
			get { return GetFlags(FLAG_LayoutPassed); }
			set { SetFlags(FLAG_LayoutPassed, value); }
		}

		/// <summary>
		/// Stored here for other code to read and write; nothing in this class changes it.
		/// </summary>
		internal bool TextCutOff
		{
			get { return GetFlags(FLAG_TextCutOff); }
			set { SetFlags(FLAG_TextCutOff, value); }
		}

		/// <summary>
		/// All bits in the mask must be set; with a single-bit mask this is a plain bit test.
		/// </summary>
		private bool GetFlags(uint flags)
		{
			return (_flags & flags) == flags;
		}

		/// <summary>
		/// Returns true only when the bits actually changed, which lets setters skip redundant
		/// redraws; for example, setting an already-set flag returns false.
		/// </summary>
		private bool SetFlags(uint flags, bool value)
		{
			if (value)
			{
				if ((_flags & flags) != flags)
				{
					_flags |= flags;
					return true;
				}
			}
			else
			{
				if ((_flags & flags) != 0)
				{
					_flags &= ~flags;
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
