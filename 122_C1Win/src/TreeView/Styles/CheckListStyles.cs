/*
 * Builds the full set of check-list styles on top of CheckListItemStyles from a TreeViewStyles,
 * adding a column header style and the checkbox color. HeaderStyle wraps the tree view's own
 * header style type, passing font, alignment and word wrap straight through. It finds that type's
 * ShouldSerializeX/Reset methods by name through reflection, instance and public or non-public,
 * and invokes them. When such a method is absent, ShouldSerialize answers false and Reset does
 * nothing, so the designer then treats the value as default.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;
using C1.Win.TreeView.Localization;
using System.Reflection;

namespace C1.Win.TreeView.Styles 
{
	///<summary>
	/// Represents the collection of styles used by a check list.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CheckListStyles : CheckListItemStyles
	{
		#region Fields

		/// <summary>
		/// Kept with its own TreeViewStyles type so that ColumnHeader and CheckBoxColor, which the
		/// base's TreeNodeCellStyles field cannot reach, are available here.
		/// </summary>
		TreeViewStyles _styles;
		#endregion

		#region Constructor

		internal CheckListStyles(TreeViewStyles styles) : base(styles)
		{
			_styles = styles;
			// The wrapper is built once from the ColumnHeader object present at construction time.
			Header = new HeaderStyle(_styles.ColumnHeader);
		}

		#endregion

		#region Properties

		#region Header
		
		/// <summary>
		/// Gets the styles of header.
		/// </summary>
		[C1Description("CheckListStyles.Header", "Gets the styles of header.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HeaderStyle Header { get; private set; }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHeader()
		{
			// Routes to HeaderStyle.ShouldSerialize, the reflection-based override further down,
			// not to ItemStyle's own logic.
			return Header.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHeader()
		{
			Header.Reset();
		}

		#endregion

		#region Checkbox color

		/// <summary>
		/// The checkbox color.
		/// </summary>
		[C1Description("CheckListStyles.CheckBoxColor", "The checkbox color.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color CheckBoxColor
		{
			// The color lives on TreeViewStyles; this property only forwards reads and writes.
			get { return _styles.CheckBoxColor; }
			set { _styles.CheckBoxColor = value; }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeCheckBoxColor()
		{
			// Delegates to TreeViewStyles so the serialized check matches that object's own
			// default for CheckBoxColor.
			return _styles.ShouldSerializeCheckBoxColor();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetCheckBoxColor()
		{
			_styles.ResetCheckBoxColor();
		}
		#endregion

		#endregion
	}

	/// <summary>
	/// Shares its simple name with C1.Win.TreeView.HeaderStyle, which is why the field below uses
	/// the fully qualified name to refer to the wrapped type.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class HeaderStyle : ItemStyle
	{
		C1.Win.TreeView.HeaderStyle _style;

		/// <summary>
		/// The same object goes to the ItemStyle base and into _style, so both layers read and
		/// write one header style.
		/// </summary>
		internal HeaderStyle(C1.Win.TreeView.HeaderStyle style) : base(style) { _style = style; }

		#region Font

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		[C1Description("Style.Font", "Gets or sets the font.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return _style.Font; }
			set { _style.Font = value; }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeFont()
		{
			// Looks up the method on the runtime type of _style. If several methods of that name
			// exist, GetMethod throws AmbiguousMatchException. Invoke with null arguments needs a
			// parameterless method, and the cast requires it to return bool.
			MethodInfo method = _style.GetType().GetMethod("ShouldSerializeFont", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			// Short-circuits on a missing method, so the answer is false and the designer writes
			// no Font for the header. Exceptions thrown inside the invoked method arrive wrapped
			// in TargetInvocationException.
			return method != null && (bool)method.Invoke(_style, null);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetFont()
		{
			MethodInfo method = _style.GetType().GetMethod("ResetFont", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			// A missing method makes Reset a silent no-op, and the current font stays as it is.
			if (method != null)
				method.Invoke(_style, null);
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
			// Same reflection lookup as for Font; only the method name differs. The vertical
			// alignment and word-wrap helpers below repeat the pattern.
			MethodInfo method = _style.GetType().GetMethod("ShouldSerializeHorizontalAlign", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			return method != null && (bool)method.Invoke(_style, null);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHorizontalAlign()
		{
			MethodInfo method = _style.GetType().GetMethod("ResetHorizontalAlign", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (method != null)
				method.Invoke(_style, null);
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
			MethodInfo method = _style.GetType().GetMethod("ShouldSerializeVerticalAlign", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			return method != null && (bool)method.Invoke(_style, null);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetVerticalAlign()
		{
			MethodInfo method = _style.GetType().GetMethod("ResetVerticalAlign", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (method != null)
				method.Invoke(_style, null);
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
			MethodInfo method = _style.GetType().GetMethod("ShouldSerializeWordWrap", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			return method != null && (bool)method.Invoke(_style, null);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetWordWrap()
		{
			MethodInfo method = _style.GetType().GetMethod("ResetWordWrap", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (method != null)
				method.Invoke(_style, null);
		}

		/// <summary>
		/// Overrides the ItemStyle version, so a whole-header check coming from
		/// CheckListStyles.ShouldSerializeHeader ends up in the wrapped header's own
		/// ShouldSerialize.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal override bool ShouldSerialize()
		{
			MethodInfo method = _style.GetType().GetMethod("ShouldSerialize", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			return method != null && (bool)method.Invoke(_style, null);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal override void Reset()
		{
			// Resets the entire wrapped header through its own Reset. When no method of that name
			// is found, nothing changes.
			MethodInfo method = _style.GetType().GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (method != null)
				method.Invoke(_style, null);
		}
		#endregion
	}
}
