/*
 * Defines a ribbon container whose Items list accepts only toggle buttons and whose state lives in
 * a shared item. Its buttons report the group's AllowAllButtonsUp as their CanDepress and treat
 * every toggle button in Items as a mutually exclusive peer. RibbonToggleButton's Pressed setter
 * calls RaisePressedButtonChanged here once per change.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml;

using C1.Framework;
using C1.Win.C1Ribbon.Localization;
namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a group of toggle buttons.
	/// </summary>
	/// <remarks>
	/// The toggle buttons in a toggle group are mutually exclusive.
	/// </remarks>
	public class RibbonToggleGroup : RibbonItemContainer
	{
		#region ** constructors
		public RibbonToggleGroup()
		{
		}
		#endregion

		#region ** IRibbonItem methods
		internal override void CreateElement()
		{
			_xElement = new XRibbonToggleGroup(this);
		}

		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedToggleGroup(this.XRibbonToggleGroup);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ToggleGroup;
		}

		/// <summary>
		/// The item editor offers only toggle buttons, and only for the Items list.
		/// </summary>
		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			if (listType == ItemListType.Items)
				return new Type[] { typeof(RibbonToggleButton) };
			return null;
		}

		/// <summary>
		/// Rejects everything except toggle buttons in Items, which keeps the container limited to
		/// toggle buttons.
		/// </summary>
		internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			if (listType == ItemListType.Items && item.TypeCode == RibbonItemTypeCode.ToggleButton)
				return true;
			return false;
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			if (listType == ItemListType.Items)
				return Strings.MiscStrings.ToggleGroupItemsCE;
			return null;
		}

		/// <summary>
		/// A missing attribute loads as true, the same default Save uses.
		/// </summary>
		internal override void LoadContainerProperties(XmlNode node)
		{
			this.AllowAllButtonsUp = Framework.XmlUtil.Read(node, "allowAllButtonsUp", true);
		}

		/// <summary>
		/// Wraps the base container serialization in a "toggleGroup" element.
		/// </summary>
		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("toggleGroup");

			base.Save(writer);

			writer.WriteEndElement();
		}

		internal override void SaveContainerProperties(XmlWriter writer)
		{
			Framework.XmlUtil.Write(writer, "allowAllButtonsUp", this.AllowAllButtonsUp, true);
		}
		#endregion

		#region ** AllowAllButtonsUp
		[C1Category("Behavior")]
		[C1Description("RibbonToggleGroup.AllowAllButtonsUp", "Gets or sets whether the second click will depress the button in this toggle group.")]
		[DefaultValue(true)]
		public bool AllowAllButtonsUp
		{
			// Member buttons read this through their CanDepress getter and ignore their own flag
			// while they are hosted here.
			get { return this.SharedToggleGroup.AllowAllButtonsUp; }
			set
			{
				this.SharedToggleGroup.AllowAllButtonsUp = value;
			}
		}
		#endregion

		#region ** hidden properties
		/// <summary>
		/// Gets or sets the currently pressed button or none if the value is null.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonToggleButton PressedButton
		{
			// Scans Items in order and returns the first pressed toggle button, or null when none
			// is pressed.
			get
			{
				foreach (RibbonItem item in Items)
				{
					RibbonToggleButton tb = item as RibbonToggleButton;
					if (tb != null && tb.Pressed)
						return tb;
				}
				return null;
			}
			set
			{
				// Pressing through the button's setter releases the group's other buttons; null
				// releases the currently pressed one.
				if (value != null)
					value.Pressed = true;
				else
				{
					RibbonToggleButton tb = PressedButton;
					if (tb != null) tb.Pressed = false;
				}
			}
		}
		#endregion

		#region ** Items
		/// <summary>
		/// Gets the collection of child items of this <see cref="RibbonToggleGroup"/>.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonToggleGroup.Items", "Gets the collection of child items of this RibbonToggleGroup.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection Items
		{
			get { return _items; }
		}

		/// <summary>
		/// An empty collection is not serialized.
		/// </summary>
		protected bool ShouldSerializeItems()
		{
			return _items.Count > 0;
		}
		#endregion

		#region ** events
		/// <summary>
		/// Occurs when the <see cref="RibbonToggleButton.Pressed"/> property is changed for some button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonToggleGroup.PressedButtonChanged", "Occurs when the Pressed property is changed for some button.")]
		public event EventHandler PressedButtonChanged
		{
			add { this.SharedToggleGroup.PressedButtonChanged += value; }
			remove
			{
				if (SharedToggleGroup != null)
					this.SharedToggleGroup.PressedButtonChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="PressedButtonChanged" /> event.
		/// </summary>
		protected virtual void OnPressedButtonChanged(EventArgs e)
		{
			EventHandler pressedButtonChangedHandler = this.SharedToggleGroup.GetPressedButtonChangedHandler();
			if (pressedButtonChangedHandler != null)
				pressedButtonChangedHandler(this, e);
		}

		/// <summary>
		/// Disposed groups raise nothing; otherwise both the .NET event and the ribbon-level event
		/// fire.
		/// </summary>
		internal void RaisePressedButtonChanged()
		{
			if (!IsDisposed)
			{
				this.OnPressedButtonChanged(EventArgs.Empty);
				this.RaiseRibbonEvent(RibbonEventType.PressedButtonChanged);
			}
		}
		#endregion

		#region ** private methods
		private XRibbonToggleGroup XRibbonToggleGroup
		{
			get { return (XRibbonToggleGroup)_xElement; }
		}

		private SharedToggleGroup SharedToggleGroup
		{
			get { return (SharedToggleGroup)_sharedItem; }
		}
		#endregion
	}
}
