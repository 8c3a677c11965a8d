/*
 * Base for items hosted by a paragraph field, holding a background brush and a hyperlink.
 * Properties are saved through nested tables: the full PropsTable adds Background on top of
 * DataPropsTable, which registers Hyperlink. DataSerializer runs only the data table, which lets
 * an item's data be written to an XML string and read back. During rendering, BeforeRender creates
 * a style cache, BuildParagraphObject builds the subclass's object and attaches the hyperlink, and
 * AfterRender discards the cache. Changes to the brush or to script-driven values raise
 * property-change notifications.
 */
using System;
using System.Text;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.Win.Interop;
using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using C1.Win.C1Document.Serialization;
using DesignerSerializationVisibility = System.ComponentModel.DesignerSerializationVisibility;
using DefaultValueAttribute = System.ComponentModel.DefaultValueAttribute;
using Color = System.Drawing.Color;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Serves as a base class for items hosted by the <see cref="ParagraphField"/> class
	/// and represented at run time by <see cref="RenderParagraphObject"/>.
	/// </summary>
	public abstract class ParagraphItem : ReportObject, IScriptContextProvider
	{
		internal const string c_DefBackColorStr = "Transparent";
		internal static readonly Color c_DefBackColor = C1Colors.Transparent;

		/// <summary>
		/// Inherits the Hyperlink registration from DataPropsTable and adds Background to it.
		/// </summary>
		internal class PropsTable<T> : DataPropsTable<T> where T : ParagraphItem
		{
			private const string c_Background = "Background";

			public PropsTable()
			{
				RegisterProp(c_Background, delegate(C1WriterBase w, T o)
				{
					w.WriteBrush(c_Background, o._background, c_DefBackColor);
				},
				delegate(C1ReaderBase r, T o)
				{
					// The field is passed by ref together with the change handler, so the reader
					// can replace the brush and keep it wired to the item.
					r.ReadBrush(ref o._background, o.BackgroundPropertyChanged);
				});
			}
		}

		internal class DataPropsTable<T> : ReportObject.PropsTable<T> where T : ParagraphItem
		{
			private const string c_Hyperlink = "Hyperlink";

			public DataPropsTable()
			{
				RegisterProp(c_Hyperlink, delegate(C1WriterBase w, T o)
				{
					if (o.ShouldSerializeHyperlink()) w.WriteObject(c_Hyperlink, o._hyperlink);
				},
				delegate(C1ReaderBase r, T o)
				{
					// The hyperlink is read into the existing instance, which the constructor
					// always creates.
					r.ReadObject(o._hyperlink, null);
				});
			}
		}

		internal class StyleKey : StyleKeyBase
		{
			public C1Brush Background;
			public override int GetHashCode()
			{
				// Only the brush feeds the hash, to match Equals, which compares only the brush.
				return Background.GetHashCodeInt();
			}
			public override bool Equals(object obj)
			{
				var sk = obj as StyleKey;
				if (sk == null) return false;
				return VisualPrimitive.Compare(Background, sk.Background);
			}
			public override void BuildStyle(Style style)
			{
				// The key takes its own copy of the brush, so it no longer shares the item's brush
				// instance. A solid brush becomes a plain BackColor, and any other brush is set as
				// Brush.
				Background = (C1Brush)Background.Clone();
				var sb = Background as C1SolidBrush;
				if (sb != null) style.BackColor = sb.Color;
				else style.Brush = Background;
			}
		}
		/// <summary>
		/// Adapts the item to the serializer so that only the data property table is written or
		/// read.
		/// </summary>
		private class DataSerializer : IC1Serializable
		{
			public ParagraphItem Item;
			public void Serialize(C1WriterBase writer)
			{
				Item.GetDataPropsTable().Serialize(writer, Item);
			}
			public void Deserialize(C1ReaderBase reader)
			{
				Item.GetDataPropsTable().Deserialize(reader, Item);
			}
			public void ReadProp(C1ReaderBase reader)
			{
			}
		}

		private ParagraphField _owner;
		private C1Brush _background;
		private ReportHyperlink _hyperlink;

		internal StyleCache m_StyleCache;

		/// <exclude/>
		public ParagraphItem()
		{
			// The default is a transparent solid brush, and the handler lets edits made inside the
			// brush reset the style and notify.
			_background = new C1SolidBrush(c_DefBackColor);
			_background.PropertyChanged += BackgroundPropertyChanged;
			_hyperlink = new ReportHyperlink() { Owner = this };
		}

		internal abstract IC1PropsTable GetDataPropsTable();

		#region Serialization
		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeHyperlink()
		{
			return _hyperlink.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetHyperlink()
		{
			_hyperlink.Reset();
		}

		/// <exclude/>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			var item = source as ParagraphItem;
			if (item != null)
			{
				_hyperlink.AssignFrom(item._hyperlink);
				// Cloning keeps the two items from sharing one brush. Going through the property
				// setter also rewires the change handler.
				Background = (C1Brush)item.Background.Clone();
			}
		}
		#endregion

		private void BackgroundPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			ResetStyle();
			OnPropertyChanged();
		}

		internal virtual void OnDataPropertyChanged()
		{
		}
		internal virtual void BeforeRender()
		{
			// A new cache is created for each render, with its styles parented to the render
			// document's child styles.
			m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
		}
		internal virtual void AfterRender()
		{
			// Once the cache is dropped, ResetStyle does nothing until the next BeforeRender.
			m_StyleCache = null;
			_hyperlink.AfterRender();
		}
		internal virtual void ResetStyle()
		{
			if (m_StyleCache != null) m_StyleCache.ResetStyle();
		}
		internal virtual void ResetState()
		{
			_hyperlink.ResetValue();
		}
		internal virtual void BuildStyleKey(StyleKey sk)
		{
			sk.Background = Background;
		}
		internal RenderParagraphObject BuildParagraphObject(RenderParagraphFragment rpf)
		{
			var po = InternalBuildParagraphObject(rpf);

			// hyperlink
			po.Hyperlink = _hyperlink.Build();

			return po;
		}
		internal abstract string GetText();
		internal abstract C1TextFormat? GetTextFormat();
		internal abstract RenderParagraphObject InternalBuildParagraphObject(RenderParagraphFragment rpf);
		internal abstract void RefreshParagraphObject(RenderParagraphObject po);

		/// <summary>
		/// Writes only the data properties under the "PI" name, using the report's base path.
		/// ReadFromString reads such data back into this item.
		/// </summary>
		internal string WriteDataToString()
		{
			var sb = new StringBuilder();
			using (var w = XmlWriter.Create(sb))
			{
				var sr = new C1.Win.FlexReport.Serialization.C1ReportSerializer();
				sr.BasePath = C1FlexReport.GetActualBasePath(ParentReport);
				sr.Serialize(w, new DataSerializer() { Item = this }, "PI");
			}
			return sb.ToString();
		}
		internal void ReadFromString(string data)
		{
			var xd = XDocumentWrapper.FromString(data);
			var sr = new C1.Win.FlexReport.Serialization.C1ReportSerializer();
			sr.BasePath = C1FlexReport.GetActualBasePath(ParentReport);
			sr.Deserialize(xd.Root.GetFirstChild(), new DataSerializer() { Item = this });
		}

		#region Object model
		/// <summary>
		/// Gets or sets the owner of the item.
		/// </summary>
		[Browsable(false)]
		public virtual ParagraphField Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}
		/// <summary>
		/// Gets the owner report.
		/// </summary>
		public override C1FlexReport ParentReport
		{
			get { return _owner == null ? null : _owner.ParentReport; }
			// The parent report always comes from the owner field, so setting it directly throws.
			internal set { throw new InvalidOperationException(); }
		}
		/// <summary>
		/// Specifies the background of the item.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("ParagraphItem.Background", "Specifies the background of the paragraph item.")
		]
		public C1Brush Background
		{
			get { return _background; }
			set
			{
				// A null brush is rejected. The old brush is unsubscribed so its later edits no
				// longer affect this item.
				if (value == null) throw new ArgumentException();
				if (_background == value) return;
				_background.PropertyChanged -= BackgroundPropertyChanged;
				_background = value;
				_background.PropertyChanged += BackgroundPropertyChanged;
				ResetStyle();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Specifies the background color of the item.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("ParagraphItem.BackColor", "Specifies the background color of the paragraph item."),
		DefaultValue(typeof(Color), c_DefBackColorStr)
		]
		public Color BackColor
		{
			// Any brush that is not solid reports Transparent here.
			get
			{
				var sb = Background as C1SolidBrush;
				if (sb != null) return sb.Color;
				else return c_DefBackColor;
			}
			set
			{
				var sb = Background as C1SolidBrush;
				// A brush that is not solid is replaced by a new solid one. A solid brush is
				// changed in place, and its change event then resets the style.
				if (sb == null) Background = new C1SolidBrush(value);
				else sb.Color = value;
			}
		}
		/// <summary>
		/// Specifies the hyperlink associated with the current item.
		/// </summary>
		[
		C1Category("Navigation"),
		C1Description("ParagraphItem.Hyperlink", "Specifies the hyperlink associated with the current item.")
		]
		public ReportHyperlink Hyperlink
		{
			get { return _hyperlink; }
		}
		#endregion

		#region IScriptContextProvider Members
		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get { return ParentReport.ScriptContext; }
		}
		/// <summary>
		/// Script-driven changes raise both the general notification and the data-change hook.
		/// </summary>
		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
			OnDataPropertyChanged();
		}
		#endregion
	}
}
