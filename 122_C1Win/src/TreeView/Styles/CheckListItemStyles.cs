/*
 * Exposes a TreeNodeCellStyles to the designer as a set of check-list item styles. Six state
 * styles (default, selected, hot, hot selected, unfocused selected, disabled) are wrapped as
 * ItemStyle objects built from the matching sub-styles when the object is constructed. Font, both
 * alignments and word wrap are passed straight through to the wrapped object, which is the only
 * place their values live. Each exposed property has a ShouldSerializeX/ResetX pair, which the
 * designer finds by name to decide whether to write the value into generated code and to enable
 * Reset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.TreeView.Localization;
using System.Reflection;

namespace C1.Win.TreeView.Styles
{
	///<summary>
	/// Represents the collection of styles used by check list items.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CheckListItemStyles
	{
		#region Fields

		/// <summary>
		/// All shared values (font, alignment, word wrap) are read and written here. Any other
		/// holder of the same TreeNodeCellStyles instance sees changes made through this wrapper.
		/// </summary>
		TreeNodeCellStyles _style;
		
		#endregion

		#region Constructor

		/// <summary>
		/// The argument must not be null, because all six sub-styles are read from it immediately.
		/// The ItemStyle wrappers are created once here and never rebuilt.
		/// </summary>
		internal CheckListItemStyles(TreeNodeCellStyles style)
		{
			_style = style;
			Default = new ItemStyle(_style.Default);
			Selected = new ItemStyle(_style.Selected);
			Hot = new ItemStyle(_style.Hot);
			HotSelected = new ItemStyle(_style.HotSelected);
			UnfocusedSelected = new ItemStyle(_style.UnfocusedSelected);
			Disabled = new ItemStyle(_style.Disabled);
		}

		#endregion

		#region Properties

		#region Default style
		
		/// <summary>
		/// Gets the default styles.
		/// </summary>
		[C1Description("CheckListItemStyles.Default", "Gets the default styles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemStyle Default { get; private set; }

		/// <summary>
		/// The designer calls this by name for Default. Because the property is marked
		/// DesignerSerializationVisibility.Content, the answer decides whether the nested style's
		/// members are written into generated code at all.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeDefault()
		{
			// Delegates the decision to the ItemStyle. This wrapper adds no state of its own to
			// compare against a default.
			return Default.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetDefault()
		{
			// Resets the contents of the existing ItemStyle rather than replacing it, which
			// matters because the Default setter is private.
			Default.Reset();
		}

		#endregion

		#region Selected style

		/// <summary>
		/// Gets the selected styles.
		/// </summary>
		[C1Description("CheckListItemStyles.Selected", "Gets the selected styles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemStyle Selected  { get; internal set; }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeSelected()
		{
			// Same delegation as for Default. The Selected, Hot, HotSelected, UnfocusedSelected
			// and Disabled pairs below all follow this shape.
			return Selected.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetSelected()
		{
			Selected.Reset();
		}

		#endregion

		#region HOT Style

		/// <summary>
		/// Gets the hot styles.
		/// </summary>
		[C1Description("CheckListItemStyles.Hot", "Gets the hot styles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemStyle Hot { get; internal set; }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHot()
		{
			return Hot.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHot()
		{
			Hot.Reset();
		}

		#endregion

		#region HOT Selected Style

		/// <summary>
		/// Gets the hot selected styles.
		/// </summary>
		[C1Description("CheckListItemStyles.HotSelected", "Gets the hot selected styles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemStyle HotSelected { get; internal set; }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHotSelected()
		{
			return HotSelected.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHotSelected()
		{
			// Resets only the hot selected sub-style; the other state styles and the shared
			// properties are left untouched.
			HotSelected.Reset();
		}

		#endregion

		#region UnfocusedSelected Style

		/// <summary>
		/// Gets the unfocused selected styles.
		/// </summary>
		[C1Description("CheckListItemStyles.UnfocusedSelected", "Gets the unfocused selected styles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemStyle UnfocusedSelected { get; internal set; }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeUnfocusedSelected()
		{
			return UnfocusedSelected.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetUnfocusedSelected()
		{
			UnfocusedSelected.Reset();
		}

		#endregion

		#region Disabled Style

		/// <summary>
		/// Gets the disabled styles.
		/// </summary>
		[C1Description("CheckListItemStyles.Disabled", "Gets the disabled styles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemStyle Disabled { get; internal set; }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeDisabled()
		{
			return Disabled.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetDisabled()
		{
			Disabled.Reset();
		}

		#endregion

		#region Common properties

		#region Font

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		[C1Description("Style.Font", "Gets or sets the font.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			// Reads the font from the wrapped TreeNodeCellStyles on each call, so no copy is kept
			// here.
			get { return _style.Font; }
			// The assignment goes straight into the shared TreeNodeCellStyles, so it affects
			// everything drawn from that object, not only check-list items.
			set { _style.Font = value; }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeFont()
		{
			// Forwards to the wrapped object so that the designer's notion of "changed" matches
			// the one TreeNodeCellStyles uses for its own Font.
			return _style.ShouldSerializeFont();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetFont()
		{
			// After this call, the getter above returns whatever TreeNodeCellStyles treats as its
			// default font.
			_style.ResetFont();
		}
		#endregion

		#region Horizontal align

		/// <summary>
		/// Gets or sets the horizontal alignment.
		/// </summary>
		[C1Description("Style.HorizontalAlign", "Gets or sets the horizontal alignment.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public HorizontalAlignment HorizontalAlign
		{
			get { return _style.HorizontalAlign; }
			set { _style.HorizontalAlign = value; }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHorizontalAlign()
		{
			// Same pass-through pattern as Font. VerticalAlign and WordWrap below are forwarded
			// the same way.
			return _style.ShouldSerializeHorizontalAlign();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHorizontalAlign()
		{
			_style.ResetHorizontalAlign();
		}
		#endregion

		#region Vertical align

		/// <summary>
		/// Gets or sets the vertical alignment.
		/// </summary>
		[C1Description("Style.VerticalAlign", "Gets or sets the vertical alignment.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public VerticalAlignment VerticalAlign
		{
			get { return _style.VerticalAlign; }
			set { _style.VerticalAlign = value; }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeVerticalAlign()
		{
			return _style.ShouldSerializeVerticalAlign();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetVerticalAlign()
		{
			_style.ResetVerticalAlign();
		}
		#endregion

		#region Word wrap

		/// <summary>
		/// Gets or sets whether text should be allowed to wrap.
		/// </summary>
		[C1Description("Style.WordWrap", "Gets or sets whether text should be allowed to wrap.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool WordWrap
		{
			get { return _style.WordWrap; }
			set { _style.WordWrap = value; }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeWordWrap()
		{
			// Returns true only when the wrapped style reports a non-default word-wrap setting.
			return _style.ShouldSerializeWordWrap();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetWordWrap()
		{
			// Restores the word-wrap default on the shared style, so the change is visible to
			// every user of that TreeNodeCellStyles.
			_style.ResetWordWrap();
		}

		#endregion

		#endregion

		#endregion
	}
}
