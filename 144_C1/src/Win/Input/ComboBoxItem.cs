namespace C1.Win.Input
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Framework;
	using C1.Win.Input.Localization;

	/// <summary>
	/// Represents an item in the <see cref="IComboBox"/> control.
	/// </summary>
	public class ComboBoxItem
	{
		/// <summary>
		/// Null until the item is placed in a collection or built by one; while null, ImageList is
		/// null and the item never counts as bound.
		/// </summary>
		private IComboBox? _owner;
		private C1Icon? _icon;
		private object? _value;
		private string _displayText = string.Empty;
		private int _imageIndex = -1;
		private string _imageKey = string.Empty;

		/// <summary>
		/// Initializes new instance of the <see cref="ComboBoxItem"/> class.
		/// </summary>
		public ComboBoxItem()
		{
		}

		/// <summary>
		/// Items built this way carry their owner from the start, so the bound-mode check in Value
		/// already applies inside their object initializer.
		/// </summary>
		internal ComboBoxItem(IComboBox owner) => _owner = owner;

		internal void SetOwner(IComboBox? owner) => _owner = owner;

		internal bool HasOwner => _owner is not null;

		/// <summary>
		/// Gets or sets the value of combobox item.
		/// </summary>
		/// <value>
		/// The object related to this item.
		/// </value>
		/// <remarks>
		/// A value is used to operate elements without owns text.
		/// </remarks>
		[C1Category("Appearance"),
		C1Description("ComboBoxItem.Value", "The value of combobox item."),
		TypeConverter(typeof(StringConverter)),
		DefaultValue(null)]
		public object? Value
		{
			get => _value;
			set
			{
				// The owner's collection decides bound mode; an item with no owner can always be
				// changed.
				if (IsBoundMode)
					throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItem);
				_value = value;
			}
		}

		//This object used when collection works in bound mode.
		internal object? BoundItem { get; set; } = null;

		/// <summary>
		/// Gets or sets the text associated with this item.
		/// </summary>
		/// <value>The string associated with this item.</value>
		[C1Category("Appearance"),
		C1Description("ComboBoxItem.DisplayText", "The text that is displayed on an item.")]
		public string? DisplayText
		{
			// An empty or null display text falls back to the value's ToString, so an item holding
			// only the value 5 shows "5".
			get => string.IsNullOrEmpty(_displayText) ? Value?.ToString() : _displayText;
			// Null is stored as given; the getter treats it the same as empty and falls back to
			// Value.
			set => _displayText = value!;
		}

		/// <summary>
		/// Gets whether the <see cref="DisplayText"/> property should be serialized.
		/// </summary>
		protected bool ShouldSerializeDisplayText() => !string.IsNullOrEmpty(_displayText);

		/// <summary>
		/// Resets the <see cref="DisplayText"/> property.
		/// </summary>
		protected void ResetDisplayText() => _displayText = string.Empty;

		/// <summary>
		/// Gets or sets the <see cref="C1.Framework.C1Icon"/> that is displayed on a item.
		/// </summary>
		[C1Category("Appearance"),
		C1Description("ComboBoxItem.Icon", "The C1Icon that is displayed on an item."),
		DefaultValue(null)]
		public C1Icon? Icon
		{
			get => _icon;
			set
			{
				// Assigning the same icon again keeps the image index and key; only a different
				// reference clears them.
				if (!ReferenceEquals(_icon, value))
				{
					_icon = value;

					//try to set undefined properties
					_imageIndex = -1;
					_imageKey = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image displayed on a item.
		/// </summary>
		[C1Category("Appearance"),
		C1Description("ComboBoxItem.ImageIndex", "The image list index value of the image displayed on an item."),
		DefaultValue(-1),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(ImageIndexConverter))]
		public int ImageIndex
		{
			get => _imageIndex;
			set
			{
				if (_imageIndex != value)
				{
					_imageIndex = value;

					//try to set undefined property
					_icon = null;
					_imageKey = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list key accessor for the image displayed on a item.
		/// </summary>
		[C1Category("Appearance"),
		C1Description("C1ButtonBase.ImageKey", "The key accessor for the image in the ImageList property."),
		DefaultValue(""),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(ImageKeyConverter))]
		public string ImageKey
		{
			get => _imageKey;
			set
			{
				if (_imageKey != value)
				{
					_imageKey = value;

					//try to set undefined property
					_icon = null;
					_imageIndex = -1;
				}
			}
		}

		/// <summary>
		/// Gets the image list associated with the <see cref="ImageKey"/> or <see cref="ImageIndex"/> property.
		/// </summary>
		/// <value>
		/// A <see cref="ImageList"/> that contains the image associated with this item.
		/// </value>
		[Browsable(false)]
		public ImageList? ImageList => _owner?.ItemsImageList;

		/// <summary>
		/// Reads the flag on the owner's Items collection, not on the collection that holds this
		/// item.
		/// </summary>
		private bool IsBoundMode => _owner?.Items.IsBoundMode ?? false;
	}
}
