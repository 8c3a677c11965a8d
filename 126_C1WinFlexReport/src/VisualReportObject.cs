/*
 * Holds the appearance settings (border, background brush, border split modes) and navigation
 * settings (outline label, outline parent, bookmark) shared by visual report objects, and turns
 * edits to them into change notifications. The border and background are observed through their
 * PropertyChanged events, and each setter that swaps one moves the subscription to the new
 * instance, so edits in place and replacements both reach ResetStyle and OnPropertyChanged.
 * Rendering is bracketed: BeforeRender builds a StyleCache from the parent report's render
 * document styles, and AfterRender drops it and deinitializes the script values, so ResetStyle
 * only has work to do during a render. The nested PropsTable registers a writer and reader
 * delegate for each property name, writing non-default values and reading straight into the
 * fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using C1.Win.C1Document;
using C1.Win.Interop;
using C1.Win.Localization;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// The base class for all visual elements in a report definition: text labels, images, tables, charts and calculated fields, etc.
	/// </summary>
	public abstract class VisualReportObject : ReportObject, IScriptContextProvider
	{
		/// <summary>
		/// Used by the DefaultValue attribute on BackColor, which turns this name into a Color; it
		/// must name the same color as c_DefBackColor or the designer will misjudge which values
		/// are default.
		/// </summary>
		internal const string c_DefBackColorStr   = "Transparent"; // c_DefBackColor can't be const
		internal static readonly Color c_DefBackColor = C1Colors.Transparent;
		/// <summary>
		/// The split-mode defaults the serializer writes against; they match the DefaultValue
		/// attributes on the two split-mode properties.
		/// </summary>
		private const C1.Win.C1Document.BordersSplitMode c_DefBordersSplitVertMode = C1.Win.C1Document.BordersSplitMode.Clone;
		private const C1.Win.C1Document.BordersSplitMode c_DefBordersSplitHorzMode = C1.Win.C1Document.BordersSplitMode.Clone;
		
		private C1.Win.C1Document.BordersSplitMode _bordersSplitVertMode;
		private C1.Win.C1Document.BordersSplitMode _bordersSplitHorzMode;
		private C1.Win.C1Document.C1Brush _background;
		private C1.Win.C1Document.Border _border;
		private ScriptStringValue _outlineLabel;
		private string _outlineParent;
		private ScriptStringValue _bookmark;

		/// <summary>
		/// Non-null only between BeforeRender and AfterRender; ResetStyle checks it before use.
		/// </summary>
		internal StyleCache m_StyleCache;

		///<summary>
		///	Initializes a new instance of the <see cref="VisualReportObject"/> class.
		///</summary>
		public VisualReportObject() 
			: base()
		{
			// Both handlers are attached at construction so that changing a property inside the
			// border or brush clears cached style and raises this object's change notification,
			// just as replacing the whole instance does.
			_border = new C1.Win.C1Document.Border();
			_border.PropertyChanged += new PropertyChangedEventHandler(BorderPropertyChanged);
			// A transparent solid brush is the state ShouldSerializeBackground treats as default,
			// so a new object writes no background.
			_background = new C1.Win.C1Document.C1SolidBrush(c_DefBackColor); 
			_background.PropertyChanged += new PropertyChangedEventHandler(BackgroundPropertyChanged);
			// Both script values are owned by this object, which as IScriptContextProvider
			// supplies the report's script context and forwards their OnChanged to
			// OnPropertyChanged.
			_outlineLabel = new ScriptStringValue() { Owner = this };
			_bookmark = new ScriptStringValue() { Owner = this };
		}

		/// <summary>
		/// ShouldSerialize/Reset pairs follow the System.ComponentModel naming convention that
		/// designers find by reflection; the border pair hands both questions to the Border itself.
		/// </summary>
		[Obfuscation(Exclude=true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeBorder()
		{ 
			return _border.ShouldSerialize(); 
		}

		[Obfuscation(Exclude=true)]
		[DoNotObfuscate]
		internal void ResetBorder()
		{ 
			_border.Reset(); 
		}

		/// <summary>
		/// A null brush is never written, a non-solid brush (such as a gradient) is always written,
		/// and a solid brush only when its color is not transparent; for example solid red is
		/// written, solid transparent is not.
		/// </summary>
		[Obfuscation(Exclude=true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeBackground()
		{ 
			if (_background==null)
				return false;
			C1.Win.C1Document.C1SolidBrush bs= _background as C1.Win.C1Document.C1SolidBrush;
			if (bs==null)
				return true;
			return !C1Colors.IsTransparent(bs.Color); 
		}
		
		[Obfuscation(Exclude=true)]
		[DoNotObfuscate]
		internal void ResetBackground()
		{ 
			// Goes through the Background setter so the change handler moves to the new brush and
			// cached style is cleared.
			Background = new C1.Win.C1Document.C1SolidBrush(C1.Win.Interop.C1Colors.Transparent); 
		}

		[Obfuscation(Exclude=true)]
		[DoNotObfuscate]
		private bool ShouldSerializeBookmark()
		{ 
			// The null script context matches the test the Bookmark writer in PropsTable uses.
			return _bookmark.ShouldSerialize(null); 
		}
		
		[Obfuscation(Exclude=true)]
		[DoNotObfuscate]
		private void ResetBookmark()
		{ 
			_bookmark.Clear(); 
		}

		private void BorderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ResetStyle();
			OnPropertyChanged();
		}

		private void BackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ResetStyle();
			OnPropertyChanged();
		}

		internal virtual void BeforeRender()
		{
			// Needs ParentReport and its RenderDocument to be set; overrides should call this so
			// m_StyleCache exists before rendering uses it.
			m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
		}

		internal virtual void AfterRender()
		{
			m_StyleCache = null;
			// Clearing the cache makes later ResetStyle calls no-ops until the next BeforeRender.
			_outlineLabel.Deinit();
			_bookmark.Deinit();
		}

		internal virtual void ResetStyle()
		{
			if (m_StyleCache != null)
				m_StyleCache.ResetStyle();
		}

		///<summary>
		///Copies properties values from another object to the current object
		///</summary>
		///<param name="source">Source object</param>
		///<param name="assignName">True to copy the Name property value</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom (source, assignName);

			// When the source is not a VisualReportObject only the base properties are copied.
			VisualReportObject sourceVisual = source as VisualReportObject;
			if (sourceVisual!=null)
			{
				_bordersSplitHorzMode = sourceVisual._bordersSplitHorzMode;
				_bordersSplitVertMode = sourceVisual._bordersSplitVertMode;
				_outlineLabel.AssignFrom(sourceVisual._outlineLabel);
				_outlineParent = sourceVisual._outlineParent;
				// The border is copied into the existing instance so its change subscription stays
				// in place, while the background is cloned so the two objects never share one
				// brush, then assigned through the setter to move the handler.
				_border.AssignFrom((C1.Win.C1Document.IBorder)sourceVisual._border);
				_bookmark.AssignFrom(sourceVisual._bookmark);
				Background = (C1.Win.C1Document.C1Brush)sourceVisual.Background.Clone();
			}
		}

		/// <summary>
		/// Determines the border around the object.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("VisualReportObject.Border", "Determines the border around the object.")]
		public C1.Win.C1Document.Border Border
		{
			get { return _border; }
			set 
			{
				// Null is rejected so the border field and its subscription always refer to a real
				// object; assigning the same instance returns without a notification.
				if (value == null)
					throw new ArgumentException();
				if (_border == value)
					return;
				// Unhooking the old border stops its later edits from affecting this object.
				_border.PropertyChanged -= new PropertyChangedEventHandler(BorderPropertyChanged);
				_border = value; 
				_border.PropertyChanged += new PropertyChangedEventHandler(BorderPropertyChanged);
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Determines how borders are drawn if the object is too high and is split between pages.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("VisualReportObject.BordersSplitVertMode", "Determines how borders are drawn if the object is too high and is split between pages.")]
		[DefaultValue(C1.Win.C1Document.BordersSplitMode.Clone)]
		public C1.Win.C1Document.BordersSplitMode BordersSplitVertMode
		{
			get { return _bordersSplitVertMode; }
			set 
			{ 
				// Split modes are not part of the cached style, so only a change notification is
				// raised.
				if (_bordersSplitVertMode == value)
					return;
				_bordersSplitVertMode = value; 
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Determines how borders are drawn if the object is too wide and is split between pages.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("VisualReportObject.BordersSplitHorzMode", "Determines how borders are drawn if the object is too wide and is split between pages.")]
		[DefaultValue(C1.Win.C1Document.BordersSplitMode.Clone)]
		public C1.Win.C1Document.BordersSplitMode BordersSplitHorzMode
		{
			get { return _bordersSplitHorzMode; }
			set
			{
				if (_bordersSplitHorzMode == value)
					return;
				_bordersSplitHorzMode = value; 
				OnPropertyChanged();
			}
		}
      
		/// <summary>
		/// The object's background (solid or gradient).
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("VisualReportObject.Background", "The object's background (solid or gradient).")]
		public C1.Win.C1Document.C1Brush Background
		{
			get { return _background; }
			set 
			{
				if (value == null)
					throw new ArgumentException();
				if (_background == value)
					return;
				_background.PropertyChanged -= new PropertyChangedEventHandler(BackgroundPropertyChanged);
				_background = value; 
				_background.PropertyChanged += new PropertyChangedEventHandler(BackgroundPropertyChanged);
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Default compatibility for the BackColor (see <see cref="Background"/>).
		/// </summary>
		[DefaultValue(typeof(Color), VisualReportObject.c_DefBackColorStr)]
		[C1Category("Appearance")]
		[C1Description("VisualReportObject.BackColor", "Specifies the background color of the object.")]
		public Color BackColor
		{
			get 
			{ 
				// A gradient or other non-solid brush has no single color, so the getter reports
				// the transparent default instead.
				C1.Win.C1Document.C1SolidBrush solidBrush = Background as C1.Win.C1Document.C1SolidBrush;
				if ( solidBrush != null )
					return solidBrush.Color;
				return c_DefBackColor;
			}
			set 
			{ 
				// Setting a color on a non-solid background replaces it with a solid brush and
				// discards the gradient; a solid brush is recolored in place and keeps its
				// instance.
				C1.Win.C1Document.C1SolidBrush solidBrush = Background as C1.Win.C1Document.C1SolidBrush;
				if ( solidBrush == null )
				{
					Background = new C1.Win.C1Document.C1SolidBrush(value);
				}
				else
				{
					solidBrush.Color = value;
				}
			}
		}
		

		/// <summary>
		/// Text or expression yielding the label associated with the object in the outline tree. 
		/// </summary>
		[C1Category("Navigation")]
		[C1Description("VisualReportObject.OutlineLabel", "Text or expression yielding the label associated with the object in the outline tree.")]
		public ScriptStringValue OutlineLabel
		{
			get { return _outlineLabel; }
			set
			{
				// SetProp's result decides whether a change notification is raised, so assigning
				// an equal value stays silent.
				if (_outlineLabel.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// The name of the object to use as the parent of the current object in the outline tree. 
		/// Clear to use the report hierarchy to determine the parent.
		/// </summary>
		[C1Category("Navigation")]
		[C1Description("VisualReportObject.OutlineParent", "The name of the object to use as the parent of the current object in the outline tree. Clear to use the report hierarchy to determine the parent.")]
		public string OutlineParent
		{
			get { return _outlineParent; }
			set
			{
				// Null and empty compare unequal here, so switching between them raises a
				// notification even though the writer skips both.
				if (_outlineParent == value)
					return;
				_outlineParent = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Text or expression yielding the bookmark associated with the current object. 
		/// </summary>
		[C1Category("Navigation")]
		[C1Description("VisualReportObject.Bookmark", "Text or expression yielding the bookmark associated with the current object.")]
		public ScriptStringValue Bookmark
		{
			get 
			{ 
				return _bookmark; 
			}
			set
			{
				if (_bookmark.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// Implemented explicitly, so it is reached only through the interface; it needs
		/// ParentReport to be set.
		/// </summary>
		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get { return ParentReport.ScriptContext; }
		}

		void IScriptContextProvider.OnChanged(Object sender)
		{
			OnPropertyChanged();
		}

		#region For XmlSerializer

		/// <summary>
		/// Generic over T so tables for derived classes can inherit these entries; each constant is
		/// the name its property is registered under.
		/// </summary>
		internal class PropsTable<T> : ReportObject.PropsTable<T>
			where T : VisualReportObject
		{
			private const string c_BordersSplitVertMode = "BordersSplitVertMode";
			private const string c_BordersSplitHorzMode = "BordersSplitHorzMode";
			private const string c_Border = "Border";
			private const string c_Background = "Background";
			private const string c_OutlineLabel = "OutlineLabel";
			private const string c_OutlineParent = "OutlineParent";
			private const string c_Bookmark = "Bookmark";
			
			public PropsTable()
			{
				RegisterProp(c_BordersSplitVertMode, 
					delegate(C1WriterBase w, T o)
					{
						// The default is passed along so the writer can compare the value against
						// it.
						w.WriteEnum(c_BordersSplitVertMode, o._bordersSplitVertMode, c_DefBordersSplitVertMode);
					},
					delegate(C1ReaderBase r, T o)
					{
						// Readers assign fields directly, bypassing the setters, so loading raises
						// no change notifications.
						o._bordersSplitVertMode = r.ReadEnum<C1.Win.C1Document.BordersSplitMode>();
					}
				);
				RegisterProp(c_BordersSplitHorzMode, 
					delegate(C1WriterBase w, T o)
					{
						w.WriteEnum(c_BordersSplitHorzMode, o._bordersSplitHorzMode, c_DefBordersSplitHorzMode);
					},
					delegate(C1ReaderBase r, T o)
					{
						o._bordersSplitHorzMode = r.ReadEnum<C1.Win.C1Document.BordersSplitMode>();
					}
				);
				RegisterProp(c_Border, 
					delegate(C1WriterBase w, T o)
					{
						// The border is written only when it differs from its default, and read
						// back into the existing instance so its subscription survives.
						if (o._border.ShouldSerialize())
							w.WriteObject(c_Border, o._border);
					},
					delegate(C1ReaderBase r, T o)
					{
						r.ReadObject(o._border);
					}
				);
				RegisterProp(c_Background, 
					delegate(C1WriterBase w, T o)
					{
						// The transparent default is passed along so the writer can compare the
						// brush against it.
						w.WriteBrush(c_Background, o._background, c_DefBackColor);
					},
					delegate(C1ReaderBase r, T o)
					{
						// The field is passed by reference together with the background handler,
						// since reading may yield a different brush instance that must be observed
						// like one set through the setter.
						r.ReadBrush(ref o._background, new PropertyChangedEventHandler(o.BackgroundPropertyChanged));
					}
				);
				RegisterProp(c_OutlineLabel, 
					delegate(C1WriterBase w, T o)
					{
						// Same null-context test as the Bookmark entry, but written with three
						// extra flags that the Bookmark entry leaves at their defaults.
						if (o._outlineLabel.ShouldSerialize((ReportScriptContextBase)null))
							w.WriteObject(c_OutlineLabel, o._outlineLabel, false, false, true);
					},
					delegate(C1ReaderBase r, T o)
					{
						r.ReadObject(o._outlineLabel);
					}
				);
				RegisterProp(c_OutlineParent, 
					delegate(C1WriterBase w, T o)
					{
						// Null or empty outline parents are left out; the reader stores the string
						// without notification.
						w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent);
					},
					delegate(C1ReaderBase r, T o)
					{
						o._outlineParent = r.ReadString();
					}
				);
				RegisterProp(c_Bookmark, 
					delegate(C1WriterBase w, T o)
					{
						// Uses the same test the designer uses for Bookmark, so file output and
						// designer defaults agree.
						if (o.ShouldSerializeBookmark())
							w.WriteObject(c_Bookmark, o._bookmark);
					},
					delegate(C1ReaderBase r, T o)
					{
						r.ReadObject(o._bookmark);
					}
				);
			}
		}
		#endregion
	}
}
