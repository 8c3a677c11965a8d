/*
 * A render object that can name two of its own children as headers, one vertical and one
 * horizontal. Each setter accepts only an object with no parent or with this area as its parent,
 * and adds a parentless object to Children. The headers are serialized as references and restored
 * through reference callbacks. AssignFrom maps the source's headers to this area's children by
 * their position. Its defaults make it split in both directions when needed and take its parent's
 * width.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
namespace C1.TalreNex
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class RenderArea : RenderObject
	{
		[XmlAttribute("HeaderVert")]
		[Serialization.C1Reference]
		private RenderObject _headerVert;

		[XmlAttribute("HeaderHorz")]
		[Serialization.C1Reference]
		private RenderObject _headerHorz;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		private const int c_pidHeaderVert = 1001;

		private const int c_pidHeaderHorz = 1002;

		public RenderObject HeaderVert
		{
			get
			{
				return _headerVert;
			}
			// Assigning the current value does nothing. Any other object that already has a
			// different parent throws ArgumentException. A parentless object is added to Children,
			// so after assignment the header is a child of this area. Replacing a header does not
			// remove the old one from Children.
			set
			{
				if (_headerVert == value)
				{
					return;
				}
				if (value != null && value.Parent != null && value.Parent != this)
				{
					throw new ArgumentException("Only child object of RenderArea can be specified as its header.");
				}
				_headerVert = value;
				if (_headerVert != null && _headerVert.Parent != this)
				{
					base.Children.Add(_headerVert);
				}
			}
		}

		public RenderObject HeaderHorz
		{
			get
			{
				return _headerHorz;
			}
			set
			{
				if (_headerHorz == value)
				{
					return;
				}
				if (value != null && value.Parent != null && value.Parent != this)
				{
					throw new ArgumentException("Only child object of RenderArea can be specified as its header.");
				}
				_headerHorz = value;
				if (_headerHorz != null && _headerHorz.Parent != this)
				{
					base.Children.Add(_headerHorz);
				}
			}
		}

		public RenderArea()
			: this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderArea(C1PrintDocument document)
			: base(document)
		{
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// Stored as references, not copies, because the header objects are serialized with
			// Children.
			writer.WriteRefProp(1001, _headerVert);
			writer.WriteRefProp(1002, _headerHorz);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
			case 1001:
				// The field is assigned inside the callback rather than through HeaderVert, so the
				// parent check and Children.Add are skipped during loading.
				reader.ReadRef(delegate(object v)
				{
					_headerVert = (RenderObject)v;
				});
				break;
			case 1002:
				reader.ReadRef(delegate(object v)
				{
					_headerHorz = (RenderObject)v;
				});
				break;
			default:
				base.NS_DeserializeProp(reader);
				break;
			}
		}

		/// <summary>
		/// The header is chosen by index. If sourceHeader is the source's child number 2, this area
		/// takes its own child number 2 when it has at least 3 children, and null otherwise. A null
		/// source header, or an area without children, gives null.
		/// </summary>
		private void AssignHeader(RenderArea source, RenderObject sourceHeader, out RenderObject header)
		{
			if (sourceHeader == null || !HasChildren)
			{
				header = null;
				return;
			}
			int num = source.Children.IndexOf(sourceHeader);
			if (num >= 0 && num < base.Children.Count)
			{
				header = base.Children[num];
			}
			else
			{
				header = null;
			}
		}

		protected override RenderObject CreateSame()
		{
			return new RenderArea(base.Document);
		}

		protected override int GetDefaultFlags()
		{
			return base.GetDefaultFlags() | 2 | 1;
		}

		protected override SplitBehaviorEnum GetDefaultSplitHorzBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		protected override Unit GetDefaultWidth()
		{
			return new Unit(LengthRef.Predefined.ParentWidth);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			if (source is RenderArea)
			{
				RenderArea renderArea = (RenderArea)source;
				// Runs after base.AssignFrom, which presumably sets up Children first, and writes
				// the fields directly without using the setters.
				AssignHeader(renderArea, renderArea.HeaderVert, out _headerVert);
				AssignHeader(renderArea, renderArea.HeaderHorz, out _headerHorz);
			}
		}
	}
}
