/*
 * A RenderObject container in which one child can be marked as a header repeated when the area
 * splits by height and another as a header repeated when it splits by width. The headers are
 * stored as references to children, serialized as references under ids 1001 and 1002, and mapped
 * by child position whenever the area is copied through AssignFrom or data binding. The defaults
 * make the area in-flow, splittable in both directions and as wide as its parent.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a group of objects with optional headers, that can be rendered as a part of report.
	/// </summary>
	public class RenderArea : RenderObject
	{
		#region ** fields

		/// <summary>
		/// Each header field references an object that is also in Children, never a separate
		/// object.
		/// </summary>
		[XmlAttribute("HeaderVert"), C1Reference]
		private RenderObject _headerVert;
		[XmlAttribute("HeaderHorz"), C1Reference]
		private RenderObject _headerHorz;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		private const int c_pidHeaderVert = c_pidFirst;
		private const int c_pidHeaderHorz = c_pidFirst + 1;

		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="T:C1.FenleVel.RenderArea"/> class.
		/// </summary>
		public RenderArea()
			: this(null)
		{ }

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderArea(C1PrintDocument document)
			: base(document)
		{ }
		
		#endregion

		#region ** serialization

		/// <exclude/>
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteRefProp(c_pidHeaderVert, _headerVert);
			writer.WriteRefProp(c_pidHeaderHorz, _headerHorz);
		}

		/// <exclude/>
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidHeaderVert:
					// ReadRef hands the referenced object to a callback, which assigns the field.
					reader.ReadRef(v => { _headerVert = (RenderObject)v; });
					break;
				case c_pidHeaderHorz:
					reader.ReadRef(v => { _headerHorz = (RenderObject)v; });
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		
		#endregion

		#region ** object model

		/// <summary>
		/// Maps a header by position: it finds the source header's index among the source's
		/// children and takes this object's child at the same index. Example: a source header at
		/// index 0 with three children here gives Children[0]. The result is null if the source
		/// header is null, this area has no children, or the index is out of range.
		/// </summary>
		private void AssignHeader(RenderArea source, RenderObject sourceHeader, out RenderObject header)
		{
			if (sourceHeader == null || !HasChildren)
			{
				header = null;
				return;
			}
			var idx = source.Children.IndexOf(sourceHeader);
			if (idx >= 0 && idx < Children.Count)
			{
				header = Children[idx];
				return;
			}
			header = null;
		}

		/// <exclude/>
		protected override RenderObject CreateSame()
		{
			return new RenderArea(Document);
		}

		/// <exclude/>
		protected override int GetDefaultFlags()
		{
			return base.GetDefaultFlags()
				| Quality_InFlow | Quality_Splittable;
		}

		/// <exclude/>
		protected override SplitBehaviorEnum GetDefaultSplitHorzBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		/// <exclude/>
		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		/// <exclude/>
		protected override Unit GetDefaultWidth()
		{
			return new Unit(LengthRef.Predefined.ParentWidth);
		}

		/// <exclude/>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			// The base copy runs first so that Children already holds the copied objects that
			// AssignHeader indexes into; when no children are copied, both headers end up null.
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			var a = source as RenderArea;
			if (a != null)
			{
				AssignHeader(a, a.HeaderVert, out _headerVert);
				AssignHeader(a, a.HeaderHorz, out _headerHorz);
			}
		}

		/// <summary>
		/// Gets or sets RenderObject used as header, repeated when <see cref="RenderArea"/> is split by its height.
		/// </summary>
		public RenderObject HeaderVert
		{
			get { return _headerVert; }
			set
			{
				// Assigning the current value does nothing, and an object owned by another parent
				// is rejected. A parentless object is added to Children, while clearing the header
				// with null leaves the old header in Children.
				if (_headerVert == value) return;
				if (value != null && value.Parent != null && value.Parent != this)
					throw new ArgumentException(Strings.RenderArea.Errors.OnlyChildCanBeHeader);
				_headerVert = value;
				if (_headerVert != null && _headerVert.Parent != this)
					Children.Add(_headerVert);
			}
		}

		/// <summary>
		/// Gets or sets RenderObject used as header, repeated when <see cref="RenderArea"/> is split by its width.
		/// </summary>
		public RenderObject HeaderHorz
		{
			get { return _headerHorz; }
			set
			{
				if (_headerHorz == value) return;
				if (value != null && value.Parent != null && value.Parent != this)
					throw new ArgumentException(Strings.RenderArea.Errors.OnlyChildCanBeHeader);
				_headerHorz = value;
				if (_headerHorz != null && _headerHorz.Parent != this)
					Children.Add(_headerHorz);
			}
		}

		#endregion

		#region **fragment

		/// <exclude/>
		internal override RenderFragment InternalBuildFragment()
		{
			RenderFragment rv = new RenderAreaFragment(this);
			BuildMainFragmentProcessChildren(rv);
			return rv;
		}

		#endregion

		#region ** resolved info

		/// <exclude/>
		internal override FragmentResolvedInfo CreateResolvedInfo()
		{
			return new AreaResolvedInfo(this);
		}

		#endregion

		#region ** data binding

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void ResolveChildrenDataBinding(RenderObject copiesParent, OutlineNode parentOutline)
		{
			// The base call first creates the child copies under copiesParent, and then the copy's
			// headers are mapped by position from this object's headers.
			base.ResolveChildrenDataBinding(copiesParent, parentOutline);
			var a = copiesParent as RenderArea;
			if (a != null)
			{
				a.AssignHeader(this, HeaderVert, out a._headerVert);
				a.AssignHeader(this, HeaderHorz, out a._headerHorz);
			}
		}

		#endregion

		#region ** internals

		/// <exclude/>
		internal new AreaResolvedInfo ResolvedInfo => (AreaResolvedInfo)base.ResolvedInfo;

		#endregion
	}
}
