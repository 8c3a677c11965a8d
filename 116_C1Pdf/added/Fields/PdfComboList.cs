// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs) and the form export's
// (062's PdfExportUtils): the choice fields, combo box and list box. No part holds them.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Pdf
{
    /// <summary>
    /// The base of the fields that choose their text from a list of items.
    /// </summary>
    public abstract class PdfComboListBase : PdfFieldBase
    {
        readonly List<string> _items = new List<string>();

        internal PdfComboListBase()
        {
        }

        /// <summary>
        /// Gets the items to choose from; the text is the chosen one.
        /// </summary>
        public List<string> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The export value of an item: its position in the items, counted from 1 (0 when it is none).
        /// </summary>
        internal int GetValueForText(string text)
        {
            return _items.IndexOf(text) + 1;
        }
    }

    /// <summary>
    /// A combo box form field: a drop-down list of items.
    /// </summary>
    public class PdfComboBox : PdfComboListBase
    {
        /// <summary>
        /// Initializes a new combo box without items.
        /// </summary>
        public PdfComboBox()
        {
            _options |= PdfAcrofieldFlags.Combo;
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.Combo; }
        }
    }

    /// <summary>
    /// A list box form field: a list of items that shows as many as fit.
    /// </summary>
    public class PdfListBox : PdfComboListBase
    {
        Color _selectedColor = SystemColors.Highlight;

        /// <summary>
        /// Initializes a new list box without items.
        /// </summary>
        public PdfListBox()
        {
        }

        /// <summary>
        /// Gets or sets the background color of the chosen item.
        /// </summary>
        public Color SelectedColor
        {
            get { return _selectedColor; }
            set { _selectedColor = value; }
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.List; }
        }

        /// <summary>
        /// The first item a list of the height shows so that the chosen item is in view.
        /// </summary>
        internal int GetFirstIndex(C1PdfDocument doc, float height)
        {
            int selectedIndex;
            float rowHeight;
            return GetFirstIndex(doc, height, out selectedIndex, out rowHeight);
        }

        /// <summary>
        /// The first item a list of the height shows so that the chosen item is in view; also the
        /// chosen item's index (-1 for none) and the height of a row (a line of the font).
        /// </summary>
        internal int GetFirstIndex(C1PdfDocument doc, float height, out int selectedIndex, out float rowHeight)
        {
            rowHeight = doc.GetLineSpacing(Font);
            selectedIndex = Items.IndexOf(Text);
            int visible = Math.Max(1, (int)(height / rowHeight));
            return selectedIndex >= visible ? selectedIndex - visible + 1 : 0;
        }
    }
}
