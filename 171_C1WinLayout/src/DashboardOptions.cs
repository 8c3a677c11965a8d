using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms.Design;

using C1.Win.Layout.Localization;

namespace C1.Win.Layout
{
	/// <summary>
	/// The options that are related to C1DashboardLayout control.
	/// </summary>
	/// <exclude/>
	public class DashboardOptions
	{
		/// <summary>
		/// These defaults replace a backing size that is Size.Empty (0×0). The ShouldSerialize
		/// methods compare against the same values.
		/// </summary>
		private readonly Size DefMinimumItemContainerSize = new Size(50, 50);
		private readonly Size DefMaximumItemContainerSize = new Size(600, 400);
		private readonly Size DefSpan = new Size(1, 1);
		private Collection<Control> _headerElements;
		private bool _globalDrag;

		private Size _minimumItemContainerSize = Size.Empty;
		private Size _maximumItemContainerSize = Size.Empty;
		private Size _span = Size.Empty;

		internal DashboardOptions(C1DashboardLayout dl)
		{
			this.DashboardLayout = dl;
		}

		/// <summary>
		/// Gets or sets whether it is allowed to use cues while dragging ItemContainers.
		/// </summary>
		[C1Description("DashboardOptions.Cues", "Allows to use cues while dragging ItemContainers.")]
		[DefaultValue(CuesType.LiveCues)]
		public CuesType Cues { get; set; } = CuesType.LiveCues;

		/// <summary>
		/// Allows to drag and drop ItemContainers.
		/// </summary>
		[C1Description("DashboardOptions.AllowDrag", "Allows to drag and drop ItemContainers.")]
		[DefaultValue(true)]
		public bool AllowDrag { get; set; } = true;

		/// <summary>
		/// Allows to resize ItemContainers.
		/// </summary>
		[C1Description("DashboardOptions.AllowResize", "Allows to resize ItemContainers.")]
		[DefaultValue(true)]
		public bool AllowResize { get; set; } = true;

		/// <summary>
		/// Gets or sets the header appearance.
		/// </summary>
		[C1Description("DashboardOptions.HeaderAppearance", "Defines the header appearance.")]
		[DefaultValue(HeaderAppearance.MaximizeButton | HeaderAppearance.ToolIconButton)]
		public HeaderAppearance HeaderAppearance { get; set; } = HeaderAppearance.MaximizeButton | HeaderAppearance.ToolIconButton;

		/// <summary>
		/// Gets or sets location of tool icon if Caption property is not defined for ItemContainer.
		/// </summary>
		[C1Description("DashboardOptions.ToolIconAppearance", "Gets or sets location of tool icon if Caption property is not defined for ItemContainer.")]
		[DefaultValue(ToolIconAppearance.None)]
		public ToolIconAppearance ToolIconAppearance { get; set; }

		/// <summary>
		/// Minimum ItemContainer instance size. 
		/// When the size of parent container decreases the child ItemContainer instances decrease
		/// accordingly proportionally till the ItemContainer instance size reaches MinimumSize.
		/// In discrete system MinimumSize is a minimal size of child grid cell.
		/// </summary>
		[C1Description("DashboardOptions.MinimumItemContainerSize", "Minimum ItemContainer instance size. When the size of parent container decreases the child ItemContainer instances decrease accordingly proportionally till the ItemContainer instance size reaches MinimumSize. In discrete system MinimumSize is a minimal size of child grid cell.")]
		public Size MinimumItemContainerSize
		{
			get
			{
				// Size.IsEmpty is true only when both dimensions are zero. So 0×0 reads back as
				// 50×50, while 0×10 is kept.
				if (_minimumItemContainerSize.IsEmpty)
				{
					_minimumItemContainerSize = DefMinimumItemContainerSize;
				}
				return _minimumItemContainerSize;
			}
			set { _minimumItemContainerSize = value; }
		}

		/// <summary>
		/// Maximum ItemContainer instance size. 
		/// When the size of parent container increases the child ItemContainer instances increase
		/// accordingly proportionally till the ItemContainer instance size reaches MamimumSize.
		/// In discrete system MaximumSize is a maximal size of child grid cell.
		/// </summary>
		[C1Description("DashboardOptions.MaximumItemContainerSize", "Maximum ItemContainer instance size. When the size of parent container increases the child ItemContainer instances increase accordingly proportionally till the ItemContainer instance size reaches MamimumSize.In discrete system MaximumSize is a maximal size of child grid cell.")]
		public Size MaximumItemContainerSize
		{
			get
			{
				if (_maximumItemContainerSize.IsEmpty)
				{
					_maximumItemContainerSize = DefMaximumItemContainerSize;
				}
				return _maximumItemContainerSize;
			}
			set { _maximumItemContainerSize = value; }

		}

		/// <summary>
		/// Gets or sets the ContextMenuStrip to use on ItemContainer instances.
		/// </summary>
		[C1Description("DashboardOptions.ContextMenuStrip", "ContextMenuStrip to use on ItemContainer instances.")]
		[DefaultValue(null)]
		public ContextMenuStrip ContextMenuStrip { get; set; }

		/// <summary>
		/// Discrete size multiplier. This can be used for discrete resizing of ItemContainer.
		/// </summary>
		[C1Description("DashboardOptions.Span", "Discrete size multiplier. This can be used for discrete resizing of ItemContainer.")]
		public Size Span
		{
			get
			{
				// A 0×0 span reads back as 1×1, while a span with only one zero dimension is kept.
				if (_span.IsEmpty)
				{
					_span = DefSpan;
				}
				return _span;
			}
			set { _span = value; }
		}

		/// <summary>
		/// Gets a list of the ItemContainer header additional elements.
		/// </summary>
		[C1Description("DashboardOptions.HeaderElements", "Gets a list of the ItemContainer header additional elements.")]
		[
			DefaultValue(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			Editor("C1.Win.Layout.Design.CustomElementsEditor, C1.Win.DashboardLayout.4.Design, Version=4.8.20223.584, Culture=neutral, PublicKeyToken=79882d576c6336da", typeof(UITypeEditor))
		]
		public Collection<Control> HeaderElements
		{
			get
			{
				// The collection is created on first access and bound to the owning layout, so
				// each change calls the owner's UseOptions.
				return _headerElements ?? (_headerElements = new HeaderElementsCollection(this.DashboardLayout));
			}
		}

		/// <summary>
		/// Defines whether the item containers can be dragged from this C1DashboardLayout control to others
		/// where this global dragging also allowed.
		/// </summary>
		[C1Description("DashboardOptions.GlobalDrag", "Defines whether the item containers can be dragged from this C1DashboardLayout control to others where this global dragging also allowed.")]
		[DefaultValue(false)]
		public bool GlobalDrag
		{
			get
			{
				return _globalDrag;
			}
			set
			{
				// CreateUtilVars runs only when the value actually changes. Assigning the same
				// value again does nothing.
				if (_globalDrag != value)
				{
					_globalDrag = value;
					this.DashboardLayout.CreateUtilVars();
				}
			}
		}

		/// <summary>
		/// Gets or sets the C1DashboardLayout that this DashboardOptions instance belongs.
		/// </summary>
		protected C1DashboardLayout DashboardLayout { get; set; }


		/// <summary>
		/// The WinForms designer finds ShouldSerialize methods by name through reflection, so they
		/// must keep these names.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeMinimumItemContainerSize()
		{
			// Reading the property swaps in the default first, so a value that was never set
			// compares equal and is not serialized.
			return !this.MinimumItemContainerSize.Equals(DefMinimumItemContainerSize);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeMaximumItemContainerSize()
		{
			return !this.MaximumItemContainerSize.Equals(DefMaximumItemContainerSize);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeSpan()
		{
			return !this.Span.Equals(DefSpan);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHeaderElements()
		{
			return this.HeaderElements.Count > 0;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHeaderAppearance()
		{
			return this.HeaderAppearance != (HeaderAppearance.MaximizeButton | HeaderAppearance.ToolIconButton);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeGlobalDrag()
		{
			return this.GlobalDrag;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// This is true when any option differs from its default. Keep the list in step with
			// the properties, or a changed option would be left out when the owner decides whether
			// to serialize Options.
			return ShouldSerializeMaximumItemContainerSize() || ShouldSerializeMinimumItemContainerSize() || ShouldSerializeSpan() ||
				   ContextMenuStrip != null || ToolIconAppearance != ToolIconAppearance.None || !AllowDrag || !AllowResize ||
				   Cues != CuesType.LiveCues || ShouldSerializeHeaderElements() || ShouldSerializeHeaderAppearance() || ShouldSerializeGlobalDrag();
		}
	}

	/// <summary>
	/// Every change to this list calls the owner's UseOptions after the list itself has been
	/// updated.
	/// </summary>
	internal class HeaderElementsCollection : Collection<Control>
	{
		C1DashboardLayout _owner;
		
		internal HeaderElementsCollection(C1DashboardLayout owner)
		{
			_owner = owner;
		}

		protected override void ClearItems()
		{
			// In design mode these controls are children of DesignerCaptionPanel, which clears
			// this list and refills it from its own Controls. Detaching them there would pull them
			// out of that panel.
			if (!_owner.IsDesignMode)
			{
				foreach (Control item in this)
				{
					item.Parent = null;
				}
			}

			base.ClearItems();
			_owner.UseOptions();
		}

		protected override void InsertItem(int index, Control item)
		{
			// A control that is already present is ignored, so Count stays the same and UseOptions
			// is not called.
			if (this.Contains(item))
				return;

			base.InsertItem(index, item);
			_owner.UseOptions();
		}

		protected override void RemoveItem(int index)
		{
			// Null entries are skipped when detaching.
			if (!_owner.IsDesignMode && this[index] != null)
			{
				this[index].Parent = null;
			}

			base.RemoveItem(index);
			_owner.UseOptions();
		}

		protected override void SetItem(int index, Control item)
		{
			// The incoming control is detached from any parent, in design mode too. The replaced
			// control is left as is, and a null item throws.
			item.Parent = null;
			base.SetItem(index, item);
			_owner.UseOptions();
		}
	}
}
