// The input fields 217's NativeSerializer (src/FenleVel/NativeSerialization/NativeSerializer.cs) registers and no part
// held: a check box, a radio button, a text box and a combo box with its items, on 217's RenderInputBase
// like its RenderInputButton. Each keeps its value (checked state, text, items), serializes it in the native form,
// measures itself by its scalable control's auto size and names its PDF form field's type.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
	/// <summary>Represents an input check box.</summary>
	public class RenderInputCheckBox : RenderInputBase
	{
		private const int c_pidText = c_pidFirst + 1000;
		private const int c_pidChecked = c_pidFirst + 1001;

		private string _text;
		private bool _checked;

		public RenderInputCheckBox() : this((C1PrintDocument)null)
		{
		}

		public RenderInputCheckBox(string text) : this((C1PrintDocument)null)
		{
			Text = text;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputCheckBox(C1PrintDocument document) : base(document)
		{
		}

		/// <summary>Gets or sets the text shown beside the box.</summary>
		public string Text
		{
			get { return _text != null ? _text : string.Empty; }
			set { _text = value; }
		}

		/// <summary>Gets or sets whether the box is checked.</summary>
		public bool Checked
		{
			get { return _checked; }
			set { _checked = value; }
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
			writer.WriteBoolProp(c_pidChecked, _checked, false);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidText:
					_text = reader.ReadString();
					break;
				case c_pidChecked:
					_checked = reader.ReadBool();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		protected override RenderObject CreateSame()
		{
			return new RenderInputCheckBox(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderInputCheckBox sourceReal = source as RenderInputCheckBox;
			if (sourceReal != null)
			{
				_text = sourceReal._text;
				_checked = sourceReal._checked;
			}
		}

		protected override object GetValue()
		{
			return _checked;
		}

		protected override void SetValue(object value)
		{
			_checked = value is bool && (bool)value;
		}

		protected override Type GetControlType()
		{
			return typeof(ScalableCheckBox);
		}

		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			using (Style.FontRef font = Style.GetFont(context))
			{
				Size size = ScalableCheckBox.GetAutoSize(Text, (Font)font, ContentAlignment.MiddleLeft, ContentAlignment.MiddleLeft);
				width = size.Width; height = size.Height;
			}
		}

		internal override C1PdfAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return C1PdfAcrofieldType.CheckBox;
		}

		internal override string AcrofieldInfoGetValue(RenderFragment rf)
		{
			return _checked ? bool.TrueString : bool.FalseString;
		}

		internal override string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			return _text;
		}
	}

	/// <summary>Represents an input radio button: checked, it unchecks the other buttons of its group.</summary>
	public class RenderInputRadioButton : RenderInputCheckBox
	{
		private const int c_pidGroupIndex = c_pidFirst + 1002;

		private int _groupIndex = -1;

		public RenderInputRadioButton() : this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputRadioButton(C1PrintDocument document) : base(document)
		{
		}

		/// <summary>Gets or sets the group of buttons of which one is checked (-1: the buttons of the same parent).</summary>
		public int GroupIndex
		{
			get { return _groupIndex; }
			set { _groupIndex = value; }
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteIntProp(c_pidGroupIndex, _groupIndex, -1);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidGroupIndex)
				_groupIndex = reader.ReadInt();
			else
				base.NS_DeserializeProp(reader);
		}

		protected override RenderObject CreateSame()
		{
			return new RenderInputRadioButton(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderInputRadioButton sourceReal = source as RenderInputRadioButton;
			if (sourceReal != null)
				_groupIndex = sourceReal._groupIndex;
		}

		protected override Type GetControlType()
		{
			return typeof(ScalableRadioButton);
		}

		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			using (Style.FontRef font = Style.GetFont(context))
			{
				Size size = ScalableRadioButton.GetAutoSize(Text, (Font)font, ContentAlignment.MiddleLeft, ContentAlignment.MiddleLeft);
				width = size.Width; height = size.Height;
			}
		}

		internal override C1PdfAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return C1PdfAcrofieldType.RadioButton;
		}

		internal override int AcrofieldInfoGetGroupIndex(RenderFragment rf)
		{
			return _groupIndex;
		}
	}

	/// <summary>Represents an input text box.</summary>
	public class RenderInputText : RenderInputBase
	{
		private const int c_pidText = c_pidFirst + 1000;

		private string _text;

		public RenderInputText() : this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputText(C1PrintDocument document) : base(document)
		{
		}

		/// <summary>Gets or sets the text entered.</summary>
		public string Text
		{
			get { return _text != null ? _text : string.Empty; }
			set { _text = value; }
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidText)
				_text = reader.ReadString();
			else
				base.NS_DeserializeProp(reader);
		}

		protected override RenderObject CreateSame()
		{
			return new RenderInputText(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderInputText sourceReal = source as RenderInputText;
			if (sourceReal != null)
				_text = sourceReal._text;
		}

		protected override object GetValue()
		{
			return Text;
		}

		protected override void SetValue(object value)
		{
			_text = value == null ? null : value.ToString();
		}

		protected override Type GetControlType()
		{
			return typeof(ScalableTextBox);
		}

		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			using (Style.FontRef font = Style.GetFont(context))
			{
				Size size = ScalableTextBox.GetAutoSize(Text, (Font)font, true);
				width = size.Width; height = size.Height;
			}
		}

		internal override string AcrofieldInfoGetValue(RenderFragment rf)
		{
			return Text;
		}
	}

	/// <summary>An item of an input combo box.</summary>
	public class RenderInputComboBoxItem : IC1NativeSerializable
	{
		private const int c_pidText = 1;

		private string _text;

		public RenderInputComboBoxItem()
		{
		}

		public RenderInputComboBoxItem(string text)
		{
			_text = text;
		}

		/// <summary>Gets or sets the item's text.</summary>
		public string Text
		{
			get { return _text != null ? _text : string.Empty; }
			set { _text = value; }
		}

		public override string ToString()
		{
			return Text;
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				if (reader.PropId == c_pidText)
					_text = reader.ReadString();
			}
		}
	}

	/// <summary>The items of an input combo box.</summary>
	public class RenderInputComboBoxItemCollection : Collection<RenderInputComboBoxItem>
	{
		/// <summary>Adds an item with <paramref name="text"/>.</summary>
		public RenderInputComboBoxItem Add(string text)
		{
			RenderInputComboBoxItem item = new RenderInputComboBoxItem(text);
			Add(item);
			return item;
		}
	}

	/// <summary>Represents an input combo box: a text box with a list of items to pick from.</summary>
	public class RenderInputComboBox : RenderInputText
	{
		private const int c_pidItems = c_pidFirst + 1001;

		private RenderInputComboBoxItemCollection _items;

		public RenderInputComboBox() : this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputComboBox(C1PrintDocument document) : base(document)
		{
		}

		/// <summary>Gets the items of the list.</summary>
		public RenderInputComboBoxItemCollection Items
		{
			get
			{
				if (_items == null)
					_items = new RenderInputComboBoxItemCollection();
				return _items;
			}
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteListPropIfNotEmpty(c_pidItems, _items, ListItemsNoReferencedSerializer.Instance, false);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidItems)
				_items = (RenderInputComboBoxItemCollection)reader.ReadObject(_items, ListItemsNoReferencedSerializer.Instance, typeof(RenderInputComboBoxItemCollection));
			else
				base.NS_DeserializeProp(reader);
		}

		protected override RenderObject CreateSame()
		{
			return new RenderInputComboBox(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderInputComboBox sourceReal = source as RenderInputComboBox;
			if (sourceReal != null && sourceReal._items != null)
			{
				_items = new RenderInputComboBoxItemCollection();
				foreach (RenderInputComboBoxItem item in sourceReal._items)
					_items.Add(item.Text);
			}
		}

		protected override Type GetControlType()
		{
			return typeof(ScalableComboBox);
		}

		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			using (Style.FontRef font = Style.GetFont(context))
			{
				Size size = ScalableComboBox.GetAutoSize(Text, (Font)font, true);
				width = size.Width; height = size.Height;
			}
		}

		internal override C1PdfAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return C1PdfAcrofieldType.Combo;
		}
	}
}
