/*
 * These are property-grid drop-down editors built on UITypeEditor. HatchStyleEditor lists every
 * C1GaugeHatchStyle name beside a hatch swatch. The abstract ItemNameEditor lists names that each
 * subclass collects from the edited object through FillItemNames. Both follow the same flow:
 * EditValue obtains IWindowsFormsEditorService, preselects the current value, sizes an owner-drawn
 * list box and blocks in DropDownControl. A click on an item closes the drop-down, and Escape sets
 * a cancel flag so the incoming value is returned unchanged. Each editor keeps one list box and
 * reuses it for every edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using C1.Win.Gauge;

#region HatchStyleEditor

namespace C1.Win.Gauge.Design
{
	using System.Reflection;
	using SmartAssembly.Attributes;

    /// <summary>
    /// List positions line up with the enum value array _arr, so a list index doubles as an index
    /// into _arr.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    class HatchStyleEditor : UITypeEditor
	{
		/// <summary>
		/// This holds a value only while EditValue runs and is cleared afterwards;
		/// listBox_MouseClick relies on it being set while the drop-down is open.
		/// </summary>
		private IWindowsFormsEditorService _edSvc;
		private ListBox _listBox;
		/// <summary>
		/// Escape sets this during the drop-down, and it is reset before every DropDownControl
		/// call.
		/// </summary>
		bool _cancel;

		static StringFormat _sf;
		/// <summary>
		/// Enum.GetValues and the Enum.GetNames call that fills the list both order entries by
		/// underlying value, so indexes match.
		/// </summary>
		static Array _arr;

		static HatchStyleEditor()
		{
			// A clone is taken so the shared GenericDefault instance is not modified; text is
			// centred vertically and kept on one line.
			StringFormat sf = (StringFormat)StringFormat.GenericDefault.Clone();
			sf.LineAlignment = StringAlignment.Center;
			sf.FormatFlags |= StringFormatFlags.NoWrap;
			_sf = sf;

			_arr = Enum.GetValues(typeof(C1GaugeHatchStyle));
		}

		private class MyListBox : System.Windows.Forms.ListBox
		{
			private HatchStyleEditor _editor;

			// constructor
			internal MyListBox(HatchStyleEditor editor)
			{
				_editor = editor;
			}

			/// <summary>
			/// Escape is noticed here before the list box handles it, so the editor knows the
			/// drop-down was dismissed without a choice.
			/// </summary>
			protected override bool IsInputKey(Keys keyData)
			{
				if (keyData == Keys.Escape)
				{
					_editor.SetCancel();
				}
				return base.IsInputKey(keyData);
			}
		}

		internal void SetCancel()
		{
			_cancel = true;
		}

		public HatchStyleEditor()
		{
			_listBox = new MyListBox(this);
			_listBox.BorderStyle = BorderStyle.None;
			_listBox.IntegralHeight = false;
			_listBox.ItemHeight = 18;
			_listBox.DrawMode = DrawMode.OwnerDrawFixed;
			_listBox.DrawItem += new DrawItemEventHandler(this.listBox_DrawItem);
			_listBox.MouseClick += new MouseEventHandler(this.listBox_MouseClick);

			// items are added one by one: a problem might happen when OnDemand serialization
            // is on and user clicks Cancel button in the Visual Studio Tools Options dialog
			string[] names = Enum.GetNames(typeof(C1GaugeHatchStyle));
			IList list = _listBox.Items;
			for (int i = 0; i < names.Length; i++)
			{
				list.Add(names[i]);
			}
		}

		private void listBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();

			ListBox.ObjectCollection items = _listBox.Items;
			if ((e.Index >= 0) && (e.Index < items.Count))
			{
				Rectangle rc1 = e.Bounds;
				Rectangle rc2 = e.Bounds;

				// The left 20 pixels hold the swatch, shrunk by 1 on each side to 18×16 in an
				// 18-pixel row; the name is drawn in the remaining width starting 20 pixels in.
				rc1.Width = 20;
				rc1.Inflate(-1, -1);
				rc2.X += 20;
				rc2.Width -= 20;

				// The C1GaugeHatchStyle value at the row index is cast to the GDI+ HatchStyle for
				// the brush.
				HatchStyle hs = (HatchStyle)_arr.GetValue(e.Index);
				Brush hb = new HatchBrush(hs, e.ForeColor, e.BackColor);
				e.Graphics.FillRectangle(hb, rc1);
				hb.Dispose();

				Brush tb = SystemBrushes.WindowText;
				// Selected rows draw their text in the window colour so it stays readable on the
				// highlight.
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					tb = SystemBrushes.Window;
				}

				e.Graphics.DrawString((string)items[e.Index],
					e.Font, tb, rc2, _sf);
			}
		}

		private void listBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// IndexFromPoint returns -1 over empty space below the last item, so only a click on
			// an item closes the drop-down.
			if (((ListBox)sender).IndexFromPoint(e.X, e.Y) != -1)
			{
				_edSvc.CloseDropDown();
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool IsDropDownResizable
		{
			get { return true; }
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// This is the preview swatch the property grid shows next to the value, drawn in
			// window-text colour on the window colour.
			HatchStyle hs = (HatchStyle)e.Value;
			Brush hb = new HatchBrush(hs, SystemColors.WindowText, SystemColors.Window);
			e.Graphics.FillRectangle(hb, e.Bounds);
			hb.Dispose();
		}

		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			_edSvc = null;
			// Without a context, a provider or the editor service, no drop-down is shown and the
			// value comes back unchanged.
			if ((context != null) && (provider != null))
			{
				_edSvc = (IWindowsFormsEditorService)
					provider.GetService(typeof(IWindowsFormsEditorService));
			}

			if (_edSvc != null)
			{
				// This clears the previous selection; if no entry matches the value, nothing is
				// preselected and closing without a choice keeps the value.
				_listBox.SelectedIndex = -1;
				int max = _arr.GetLength(0);
				for (int i = 0; i < max; i++)
				{
					if (_arr.GetValue(i).Equals(value))
					{
						_listBox.SelectedIndex = i;
						break;
					}
				}

				// At most 10 rows are shown, so 25 entries give a height of 10*18+4 = 184 pixels,
				// and 6 entries give 6*18+4 = 112.
				if (max > 10)
				{
					max = 10;
				}
				_listBox.Height = (max * 18) + 4;

				_cancel = false;
				// This call blocks until the drop-down closes.
				_edSvc.DropDownControl(_listBox);

				max = _listBox.SelectedIndex;
				// Arrow keys can move SelectedIndex before Escape, so the cancel flag is what
				// stops the highlighted item from being committed.
				if (!_cancel && (max >= 0))
				{
					value = _arr.GetValue(max);
				}

				_edSvc = null;
			}
			return value;
		}
	}
}
#endregion HatchStyleEditor

#region ItemNameEditor

namespace C1.Win.Gauge.Design
{
	using System.Reflection;
	using SmartAssembly.Attributes;

    /// <summary>
    /// This follows the same drop-down flow as HatchStyleEditor but draws text only, and the
    /// derived class supplies item names for the object being edited.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    abstract class ItemNameEditor : UITypeEditor
	{
		private IWindowsFormsEditorService _edSvc;
		private ListBox _listBox;
		bool _cancel;

		static StringFormat _sf;

		private class MyListBox : System.Windows.Forms.ListBox
		{
			private ItemNameEditor _editor;

			// constructor
			internal MyListBox(ItemNameEditor editor)
			{
				_editor = editor;
			}

			protected override bool IsInputKey(Keys keyData)
			{
				if (keyData == Keys.Escape)
				{
					_editor.SetCancel();
				}
				return base.IsInputKey(keyData);
			}
		}

		internal void SetCancel()
		{
			_cancel = true;
		}

		/// <summary>
		/// Implementations append names for the instance to list, which is the list box's own item
		/// collection; an instance type an implementation does not recognise leaves the list as it
		/// was.
		/// </summary>
		abstract internal void FillItemNames(object instance, IList list);

		static ItemNameEditor()
		{
			StringFormat sf = (StringFormat)StringFormat.GenericDefault.Clone();
			sf.LineAlignment = StringAlignment.Center;
			sf.FormatFlags |= StringFormatFlags.NoWrap;
			_sf = sf;
		}

		public ItemNameEditor()
		{
			_listBox = new MyListBox(this);
			_listBox.BorderStyle = BorderStyle.None;
			_listBox.IntegralHeight = false;
			_listBox.ItemHeight = 18;
			_listBox.DrawMode = DrawMode.OwnerDrawFixed;
			_listBox.DrawItem += new DrawItemEventHandler(this.listBox_DrawItem);
			_listBox.MouseClick += new MouseEventHandler(this.listBox_MouseClick);
		}

		private void listBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();

			ListBox.ObjectCollection items = _listBox.Items;
			if ((e.Index >= 0) && (e.Index < items.Count))
			{
				Brush tb = SystemBrushes.WindowText;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					tb = SystemBrushes.Window;
				}

				e.Graphics.DrawString((string)items[e.Index],
					e.Font, tb, e.Bounds, _sf);
			}
		}

		private void listBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (((ListBox)sender).IndexFromPoint(e.X, e.Y) != -1)
			{
				_edSvc.CloseDropDown();
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			_edSvc = null;
			if ((context != null) && (provider != null))
			{
				_edSvc = (IWindowsFormsEditorService)
					provider.GetService(typeof(IWindowsFormsEditorService));
			}

			if (_edSvc != null)
			{
				IList items = _listBox.Items;
				// context is non-null here because the service is fetched only when context is
				// non-null, and the appended strings become the list box items.
				FillItemNames(context.Instance, items);
				int max = items.Count;

				_listBox.SelectedIndex = -1;
				// The value is treated as a string name, and an empty name skips the search so
				// nothing is preselected.
				string sel = (string)value;
				if (sel.Length > 0)
				{
					for (int i = 0; i < max; i++)
					{
						if (sel.Equals(items[i]))
						{
							_listBox.SelectedIndex = i;
							break;
						}
					}
				}

				// Up to 12 rows are visible, so 5 names give 5*18+4 = 94 pixels and 30 names give
				// 12*18+4 = 220.
				if (max > 12)
				{
					max = 12;
				}
				_listBox.Height = (max * 18) + 4;

				_cancel = false;
				_edSvc.DropDownControl(_listBox);

				max = _listBox.SelectedIndex;
				if (!_cancel && (max >= 0))
				{
					// The chosen list item, a string added by FillItemNames, replaces the value.
					value = items[max];
				}

				_edSvc = null;
			}
			return value;
		}
	}
}
#endregion ItemNameEditor

#region GaugeShapeNameEditor

namespace C1.Win.Gauge.Design
{
	using System.Reflection;
	using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    class GaugeShapeNameEditor : ItemNameEditor
	{
		/// <summary>
		/// Shape names are listed only when the edited object is a C1GaugeClipping.
		/// </summary>
		internal override void FillItemNames(object instance, IList list)
		{
			if (instance is C1GaugeClipping)
			{
				((C1GaugeClipping)instance).FillShapeNames(list);
			}
		}
	}
}
#endregion GaugeShapeNameEditor

#region CommonFontNameEditor

namespace C1.Win.Gauge.Design
{
	using System.Reflection;
	using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    class CommonFontNameEditor : ItemNameEditor
	{
		internal override void FillItemNames(object instance, IList list)
		{
			// Decorators and captions each supply their own common font names, and other objects
			// get none.
			if (instance is C1GaugeDecorator)
			{
				((C1GaugeDecorator)instance).FillCommonFontNames(list);
			}
			else if (instance is C1GaugeCaption)
			{
				((C1GaugeCaption)instance).FillCommonFontNames(list);
			}
		}
	}
}
#endregion CommonFontNameEditor

#region CommonImageNameEditor

namespace C1.Win.Gauge.Design
{
	using System.Reflection;
	using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    class CommonImageNameEditor : ItemNameEditor
	{
		internal override void FillItemNames(object instance, IList list)
		{
			// Image names are listed only for a C1GaugeImage.
			if (instance is C1GaugeImage)
			{
				((C1GaugeImage)instance).FillCommonImageNames(list);
			}
		}
	}
}
#endregion CommonImageNameEditor

#region ColorMapNameEditor

namespace C1.Win.Gauge.Design
{
	using System.Reflection;
	using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    class ColorMapNameEditor : ItemNameEditor
	{
		internal override void FillItemNames(object instance, IList list)
		{
			// Color map names are listed only for a C1GaugeDecorator.
			if (instance is C1GaugeDecorator)
			{
				((C1GaugeDecorator)instance).FillColorMapNames(list);
			}
		}
	}
}
#endregion ColorMapNameEditor

#region ImageMapNameEditor

namespace C1.Win.Gauge.Design
{
	using System.Reflection;
	using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    class ImageMapNameEditor : ItemNameEditor
	{
		internal override void FillItemNames(object instance, IList list)
		{
			// Image map names are listed only for a C1GaugeDecorator.
			if (instance is C1GaugeDecorator)
			{
				((C1GaugeDecorator)instance).FillImageMapNames(list);
			}
		}
	}
}
#endregion ImageMapNameEditor
