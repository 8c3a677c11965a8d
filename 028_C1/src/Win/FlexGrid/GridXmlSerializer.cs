/*
 * Writes a grid's properties, columns, rows, cell contents, styles, images, maps and merged ranges
 * to XML, and reads them back into a grid. Saving first collects the distinct styles, images and
 * maps into shared lists. Every later reference to one of those objects is then written as its
 * position in the list. Loading rebuilds those lists before anything that points into them.
 * Properties are found by reflection, filtered by exclude lists, persistability and DefaultValue,
 * and turned into invariant strings by each property type's TypeConverter. The shared lists exist
 * only during one Save or Load call and are reset to null at its end.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Summary description for GridXmlSerializer.
	/// </summary>
	internal partial class GridXmlSerializer
	{
		/// <summary>
		/// Grid being saved or loaded; every method reads and writes this one instance.
		/// </summary>
		C1FlexGridBase _flex;
		/// <summary>
		/// List that keeps each non-null object once, in the order it was first added, so an
		/// object's position can stand for it in the XML.
		/// </summary>
		class UniqueElementList : ArrayList
		{
			/// <summary>
			/// Returns the new index, or -1 when obj is null or already present by Equals; a
			/// repeated object keeps its first index.
			/// </summary>
			public int AddUnique(object obj)
			{
				if (obj != null && !this.Contains(obj))
					return base.Add(obj);
					return -1;
			}
		}

		/// <summary>
		/// Index tables shared by saving and loading: an Image, CellStyle or IDictionary value is
		/// written and read as its position in one of these lists, so writer and reader must see
		/// the same order.
		/// </summary>
		UniqueElementList _images, _styles, _maps, _customGlyphs;
		/// <summary>
		/// Per-PropertyInfo caches kept for the serializer's lifetime: _piDefVal holds a property's
		/// DefaultValue (null when it has none), _piExclude marks properties that failed
		/// IsPersistable, so attribute lookups run once per property.
		/// </summary>
		Hashtable _piDefVal, _piExclude;
		/// <summary>
		/// Empty index argument for PropertyInfo.SetValue on non-indexed properties.
		/// </summary>
		static object[] _noIndex = new object[0];

		// control props to exclude
		static string[] _plxGrid = new string[]{
			"Styles", "ComboBoxEditor",
			"StyleInfo", "ColumnInfo",
			"DataSource",
			"Anchor", "Dock", "Location", "Name", "Size", "TabIndex", "TabStop",
			"Enabled", "Visible"};

		// tree props to exclude
		static string[] _plxTree = new string[]{
			"NodeImageCollapsed", "NodeImageExpanded"};

		// row/col props to exclude
		static string[] _plxRowCol = new string[]{
			"WidthDisplay", "HeightDisplay",
			"TextAlign", "TextAlignFixed",
			"ImageAlign", "ImageAlignFixed", "ImageAndText",
			"DataMap", "ImageMap",
			"Caption",
			"DataType", "Format", "EditMask",
			"Editor"};

		// node props to exclude
		static string[] _pliNode = new string[]{
			"Level", "Collapsed"};

		#region ** ctor

		/// <summary>
		/// Only the caches are created here; the shared lists stay null until Save or Load fills
		/// them.
		/// </summary>
		internal GridXmlSerializer(C1FlexGridBase flex)
		{
			_flex = flex;
			_piDefVal = new Hashtable();
			_piExclude = new Hashtable();
		}

		#endregion

		#region ** saving

		/// <summary>
		/// Step order matters: _styles is built before images and maps because BuildImageList and
		/// BuildMapList walk it. Cell, column, row and style elements then write plain indices into
		/// the prebuilt lists.
		/// </summary>
		internal void Save(XmlTextWriter w)
		{
			// clear unused styles
			_flex.Styles.ClearUnused();

			// build lists
			_styles = BuildStyleList();
			// Images reached through style backgrounds and image maps are gathered from _styles,
			// which must already be filled.
			_images = BuildImageList();
			_maps = BuildMapList();

			// save grid background and properties
			w.WriteStartElement("C1FlexGrid");
			// LoadInternal rejects a document whose root element lacks this attribute.
			w.WriteAttributeString("version", _flex.GetType().Assembly.GetName().Version.ToString());
			// saveEmpty is true, so a Control element is written even when every grid property is
			// at its default.
			SaveObject("Control", _flex, w, true, _plxGrid, null, null);

			// save tree collections
			SaveObject("Tree", _flex.Tree, w, false, _plxTree, null, null);

			// save stuff
			SaveObject("PrintParameters", _flex.PrintParameters, w);

			// save custom glyphs
			if (_customGlyphs.Count > 0)
			{
				w.WriteStartElement("Glyphs");
				w.WriteEndElement();
			}

			// save columns
			SaveObject("ColumnInfo", _flex.Cols, w);
			w.WriteStartElement("Columns");
			// The index attribute lets LoadInternal apply the saved properties back to
			// _flex.Cols[index].
			foreach (Column c in _flex.Cols)
				SaveObject("Column", c, w, false, _plxRowCol, null, new string[] { "index", c.Index.ToString() });
			w.WriteEndElement();

			// save rows (turning off allow add new row to avoid the flag being set to false when the last row is saved)
			bool allowAddNew = _flex.AllowAddNew;
			// The finally block restores the original value even if writing throws.
			_flex.AllowAddNew = false;
			try
			{
				SaveObject("RowInfo", _flex.Rows, w);
				w.WriteStartElement("Rows");
				// A Node element carries the same index as its Row and only holds the names in
				// _pliNode, Level and Collapsed.
				foreach (Row r in _flex.Rows)
				{
					// save row info
					SaveObject("Row", r, w, false, _plxRowCol, null, new string[] { "index", r.Index.ToString() });

                    // save node info
                    if (r.IsNode)
						SaveObject("Node", r.Node, w, false, null, _pliNode, new string[] { "index", r.Index.ToString() });
				}
				w.WriteEndElement();

				// save cell contents/styles
				w.WriteStartElement("Cells");

				// cells (save first, so styles will be defined)
				for (int r = 0; r < _flex.Rows.Count; r++)
				{
					// Every cell is visited, e.g. a 3 x 4 grid makes 12 SaveCell calls; SaveCell
					// writes nothing for a cell with no content.
					for (int c = 0; c < _flex.Cols.Count; c++)
					{
						SaveCell(r, c, w);
					}
				}
				w.WriteEndElement();
			}
			finally { _flex.AllowAddNew = allowAddNew; }

			// save styles
			w.WriteStartElement("Styles");
			// Style indices already written by SaveCell and SaveObjectProps refer to this order,
			// so _styles must not change between building and writing.
			foreach (CellStyle cs in _styles)
			{
				// saveEmpty is true so every style gets an element and the loader's positional
				// list lines up with the written indices.
				SaveObject("Style", new StyleProxy(cs), w, true);
			}
			w.WriteEndElement();

			// save images
			if (_images.Count > 0)
			{
				w.WriteStartElement("Images");
				// Written in list order so that the loader's positional _images list matches the
				// indices written earlier.
				foreach (System.Drawing.Image img in _images)
				{
					w.WriteStartElement("Image");
					C1.Win.Util.BinarySerializer.SaveImage(w, img);
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}

			// save binary maps
			if (_maps.Count > 0)
			{
				w.WriteStartElement("Maps");
				// Maps are written in list order, matching the DataMap and ImageMap indices
				// written for styles.
				foreach (IDictionary map in _maps)
				{
					w.WriteStartElement("Map");
					SaveBinaryObject(map, w);
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}

			// merged ranges
			C1FlexGrid c1flex = _flex as C1FlexGrid;
			// Only a C1FlexGrid carries merged ranges; other C1FlexGridBase grids write no
			// MergedRanges section.
			if (c1flex != null && c1flex._mergedRanges != null && c1flex._mergedRanges.Count > 0)
			{
				w.WriteStartElement("MergedRanges");
				foreach (CellRange cr in c1flex._mergedRanges)
				{
					w.WriteStartElement("Range");
					// Each range is stored as its top-left (r1, c1) and bottom-right (r2, c2) row
					// and column numbers.
					w.WriteAttributeString("r1", cr.r1.ToString());
					w.WriteAttributeString("c1", cr.c1.ToString());
					w.WriteAttributeString("r2", cr.r2.ToString());
					w.WriteAttributeString("c2", cr.c2.ToString());
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}

			// done: write footer, discard lists
			w.WriteEndElement();
			// Lists are released so they are not held after saving; _customGlyphs is left as it
			// is.
			_images = null;
			_styles = null;
			_maps = null;
		}

		/// <summary>
		/// Writes a Cell element only when the cell has data, its own style, an image, a check
		/// state or user data. Its index attribute is "row,col", e.g. "2,5", which LoadInternal
		/// splits at the comma.
		/// </summary>
		private void SaveCell(int row, int col, XmlTextWriter w)
		{
			CellRange cr = _flex.GetCellRange(row, col);
			object data = _flex.GetData(row, col);
			object userdata = _flex.GetUserData(row, col);
			CellStyle cs = _flex.GetCellStyle(row, col);
			CheckEnum ce = _flex.GetCellCheck(row, col);
			System.Drawing.Image img = _flex.GetCellImage(row, col);

			// save cell info
			if (data != null || cs != null || img != null || ce != CheckEnum.None || userdata != null)
			{
				w.WriteStartElement("Cell");
				w.WriteAttributeString("index", string.Format("{0},{1}", row, col));

				if (cs != null)
				{
					// BuildStyleList added every cell style to _styles, so this index points into
					// the Styles section.
					int si = _styles.IndexOf(cs);
					w.WriteElementString("Style", si.ToString());
				}

				if (data != null)
				{
					// A type attribute is written only when the value's type differs from the
					// display DataType, e.g. a double 1.5 in an int column is saved with
					// type="System.Double", while an int in an int column is saved bare.
					bool saveType = _flex.GetCellStyleDisplay(row, col).DataType != data.GetType();
					SaveTypedObject("Data", data, w, saveType);
				}

				if (img != null)
				{
					// The image is stored as its index in _images, e.g. "0" for the first listed
					// image.
					int ii = _images.IndexOf(img);
					w.WriteElementString("Image", ii.ToString());
				}

				if (ce != CheckEnum.None)
				{
					// The enum member name is written as text and parsed back by the enum's
					// TypeConverter on load.
					w.WriteElementString("Checkbox", ce.ToString());
				}

				if (userdata != null)
				{
					// User data always goes through the typed path, so its runtime type can be
					// restored on load unless it is a string.
					SaveTypedObject("UserData", userdata, w);
				}

				w.WriteEndElement();
			}
		}

		private void SaveObject(string name, object obj, XmlTextWriter w, bool saveEmpty)
		{
			SaveObject(name, obj, w, saveEmpty, null, null, null);
		}

		private void SaveObject(string name, object obj, XmlTextWriter w)
		{
			SaveObject(name, obj, w, false, null, null, null);
		}

		/// <summary>
		/// atts holds name/value pairs in a flat array, e.g. { "index", "3" } writes index="3". The
		/// element is omitted when no property qualifies and saveEmpty is false.
		/// </summary>
		private void SaveObject(string name, object obj, XmlTextWriter w,
			bool saveEmpty, IList exclude, IList include, string[] atts)
		{
			IList props = GetSaveProps(obj, exclude, include);
			if (props.Count > 0 || saveEmpty)
			{
                w.WriteStartElement(name);
				if (atts != null)
				{
					for (int i = 0; i < atts.Length; i += 2)
                        w.WriteAttributeString(atts[i], atts[i + 1]);
				}
                SaveObjectProps(obj, props, w);
				w.WriteEndElement();
			}
		}

		/// <summary>
		/// Returns the properties worth saving: names allowed by include, when include is given,
		/// and not listed in exclude. A property must also pass IsPersistable, have a non-null
		/// value that differs from its DefaultValue, and be either an Image, CellStyle or
		/// IDictionary (saved as a list index) or convertible to a non-empty invariant string.
		/// </summary>
		private IList GetSaveProps(object obj, IList exclude, IList include)
		{
			ArrayList ret = new ArrayList();
			foreach (PropertyInfo pi in obj.GetType().GetProperties())
			{
				if (include == null || include.Contains(pi.Name))
	            {
					if (exclude == null || !exclude.Contains(pi.Name))
					{
						// Properties that fail IsPersistable are remembered here, so their
						// attributes are only checked once.
						if (!_piExclude.Contains(pi))
						{
							if (!IsPersistable(pi))
							{
								_piExclude[pi] = true;
								continue;
							}

							object value = pi.GetValue(obj, null);
							if (value != null)
							{
								if (!_piDefVal.ContainsKey(pi))
								{
									object[] attr = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
									_piDefVal[pi] = attr.Length > 0 ? ((DefaultValueAttribute)attr[0]).Value : null;
								}
								// object.Equals compares boxed values by value, so e.g. an int
								// property whose value equals DefaultValue(0) is left out.
								if (!object.Equals(_piDefVal[pi], value))
								{
									// These are exact type checks; a property declared as a
									// subclass such as Bitmap goes to the converter branch
									// instead.
									if (pi.PropertyType == typeof(Image) || pi.PropertyType == typeof(CellStyle) ||
										pi.PropertyType == typeof(IDictionary))
									{
										ret.Add(pi);
									}
									else
									{
										TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
										if (tc != null && tc.CanConvertTo(typeof(string)))
										{
											try
											{
												// Values that convert to an empty string are
												// skipped, and a converter that throws simply leaves
												// the property out rather than failing the save.
												if (tc.ConvertToInvariantString(value).Length == 0)
													continue;
												ret.Add(pi);
											}
											catch { }
										}
									}
								}
							}
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Writes one child element per property, named after the property, which is how LoadObject
		/// finds the property again.
		/// </summary>
		private void SaveObjectProps(object obj, IList props, XmlTextWriter w)
		{
			foreach (PropertyInfo pi in props)
			{
				object value = pi.GetValue(obj, null);
				if (pi.PropertyType == typeof(Image))
				{
					// Reference types are written as list positions, e.g.
					// <BackgroundImage>0</BackgroundImage> for the first image in _images.
					int i = _images.IndexOf(value);
					w.WriteElementString(pi.Name, i.ToString());
				}
				else if (pi.PropertyType == typeof(CellStyle))
				{
					int i = _styles.IndexOf(value);
					w.WriteElementString(pi.Name, i.ToString());
				}
				else if (pi.PropertyType == typeof(IDictionary))
				{
					int i = _maps.IndexOf(value);
					w.WriteElementString(pi.Name, i.ToString());
				}
				else if (pi.PropertyType == typeof(object))
				{
					// Properties typed as object get a type attribute so GetValue can rebuild the
					// runtime type.
					SaveTypedObject(pi.Name, value, w);
				}
				else
				{
					TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
					string json = tc.ConvertToInvariantString(value);
					w.WriteElementString(pi.Name, json);
				}
			}
		}

		private void SaveTypedObject(string name, object value, XmlTextWriter w)
		{
			SaveTypedObject(name, value, w, true);
		}

		/// <summary>
		/// Converts value with the converter of its runtime type. Strings never get a type
		/// attribute, because GetValue returns InnerText as a string when no type is given.
		/// </summary>
		private void SaveTypedObject(string name, object value, XmlTextWriter w, bool saveType)
		{
			// value must not be null; every caller checks for null before calling.
			Type t = value.GetType();
			TypeConverter cnv = TypeDescriptor.GetConverter(t);
			string json = cnv.ConvertToInvariantString(value);

			w.WriteStartElement(name);
			if (saveType && t != typeof(string))
				w.WriteAttributeString("type", t.FullName);
			w.WriteString(json);
			w.WriteEndElement();
		}

		/// <summary>
		/// Collects named styles first, then column and row styles, then per-cell styles; AddUnique
		/// drops nulls and repeats, so a style shared by many cells is listed once.
		/// </summary>
		private UniqueElementList BuildStyleList()
		{
			UniqueElementList list = new UniqueElementList();
			foreach (CellStyle cs in _flex.Styles)
				list.AddUnique(cs);
			foreach (Column c in _flex.Cols)
			{
				list.AddUnique(c.Style);
				list.AddUnique(c.StyleFixed);
			}
			foreach (Row r in _flex.Rows)
			{
				list.AddUnique(r.Style);
				list.AddUnique(r.StyleFixed);
			}
			for (int r = 0; r < _flex.Rows.Count; r++)
			{
				for (int c = 0; c < _flex.Cols.Count; c++)
				{
					list.AddUnique(_flex.GetCellStyle(r, c));
				}
			}
			return list;
		}

		private UniqueElementList BuildImageList()
		{
			UniqueElementList list = new UniqueElementList();
			list.AddUnique(_flex.BackgroundImage);
			list.AddUnique(_flex.CellButtonImage);
			//Add only custom glyphs.
			_customGlyphs = GetCustomGlyphs();
			foreach (GlyphEnum ge in _customGlyphs)
				list.AddUnique(_flex.Glyphs[ge]);

			// Relies on _styles, so BuildStyleList must run first.
			foreach (CellStyle cs in _styles)
			{
				if (cs.ImageMap != null)
				{
					foreach (Image img in cs.ImageMap.Values)
						list.AddUnique(img);
				}
				list.AddUnique(cs.BackgroundImage);
			}
			for (int r = 0; r < _flex.Rows.Count; r++)
			{
				for (int c = 0; c < _flex.Cols.Count; c++)
				{
					list.AddUnique(_flex.GetCellImage(r, c));
					CellStyle cs = _flex.GetCellStyle(r, c);
					if (cs != null) list.AddUnique(cs.BackgroundImage);
				}
			}
			foreach (Column c in _flex.Cols)
			{
				if (c.Style != null) list.AddUnique(c.Style.BackgroundImage);
				if (c.StyleFixed != null) list.AddUnique(c.StyleFixed.BackgroundImage);
			}
			foreach (Row r in _flex.Rows)
			{
				if (r.Style != null) list.AddUnique(r.Style.BackgroundImage);
				if (r.StyleFixed != null) list.AddUnique(r.StyleFixed.BackgroundImage);
			}
			return list;
		}

		private UniqueElementList GetCustomGlyphs()
		{
			UniqueElementList glyphs = new UniqueElementList();
			return glyphs;
		}

		/// <summary>
		/// Only maps held by listed styles are collected; AddUnique drops styles without a map and
		/// maps shared by several styles.
		/// </summary>
		private UniqueElementList BuildMapList()
		{
			UniqueElementList list = new UniqueElementList();
			foreach (CellStyle cs in _styles)
			{
				list.AddUnique(cs.DataMap);
				list.AddUnique(cs.ImageMap);
			}
			return list;
		}

		/// <summary>
		/// A property is saved only if it can be both read and written, takes no index, and is not
		/// marked DesignerSerializationVisibility.Hidden; only the first such attribute found is
		/// examined.
		/// </summary>
		private bool IsPersistable(PropertyInfo pi)
		{
			if (!pi.CanRead || !pi.CanWrite)
				return false;
			if (pi.GetIndexParameters().Length > 0)
				return false;
			object[] attrs = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			if (attrs.Length > 0 && ((DesignerSerializationVisibilityAttribute)attrs[0]).Visibility == DesignerSerializationVisibility.Hidden)
				return false;
			return true;
		}

		#endregion

		#region ** loading

		/// <summary>
		/// EndUpdate sits in the finally block so it runs even when LoadInternal throws, matching
		/// the BeginUpdate call.
		/// </summary>
		internal void Load(XmlNode doc)
		{
			try
			{
				_flex.BeginUpdate();
				LoadInternal(doc);
			}
			finally { _flex.EndUpdate(); }
		}

		/// <summary>
		/// Reads sections in dependency order: images and maps first, since styles refer to them by
		/// index, then control properties, styles, tree, print settings, columns, rows, nodes,
		/// cells and merged ranges. Index attributes must be present and in range, or int.Parse or
		/// the collection indexer throws.
		/// </summary>
		private void LoadInternal(XmlNode doc)
		{
			// verify this is a C1FlexGrid file
			XmlNode root = doc.SelectSingleNode("C1FlexGrid");
			// A root element without a version attribute is rejected just like a missing root.
			if (root == null || root.Attributes["version"] == null)
			{
				throw new FileLoadException(RuntimeStrings.Errors.NoFlexGridInXml);
			}
			// Save omits values equal to their defaults, so the grid is reset first to make those
			// omitted properties come out at their defaults.
			ResetControl();

			// load images
			_images = new UniqueElementList();
			// Add is used rather than AddUnique so duplicates keep their slots and positions match
			// the indices written on save.
			XmlNodeList nodes = doc.SelectNodes("C1FlexGrid/Images/Image");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					Image img = C1.Win.Util.BinarySerializer.LoadImage(node);
					_images.Add(img);
				}
			}

			// load binary maps
			_maps = new UniqueElementList();
			nodes = doc.SelectNodes("C1FlexGrid/Maps/Map");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					IDictionary map = (IDictionary)LoadBinaryObject(node);
					_maps.Add(map);
				}
			}

			// read grid background/properties
			root = doc.SelectSingleNode("C1FlexGrid/Control");
			if (root != null) LoadObject(root.ChildNodes, _flex);

			// don't allow adding new rows during loading
			bool allowAddNew = _flex.AllowAddNew;
			// Kept off while styles, columns and RowInfo are applied, and restored right after
			// RowInfo, before per-row properties.
			_flex.AllowAddNew = false;

			// load styles
			_styles = new UniqueElementList();
			nodes = doc.SelectNodes("C1FlexGrid/Styles/Style");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					// StyleProxy.Load reuses a style that already exists with the same name, so
					// such styles are updated in place rather than added again.
					CellStyle cs = StyleProxy.Load(_flex, _maps, _images, node);
					_styles.Add(cs);
				}
			}

			// load glyphs
			nodes = doc.SelectNodes("C1FlexGrid/Glyphs/Glyph");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					GlyphProxy gp = new GlyphProxy();
					LoadObject(node.ChildNodes, gp);
				}
			}

			// load tree collections
			root = doc.SelectSingleNode("C1FlexGrid/Tree");
			if (root != null) LoadObject(root.ChildNodes, _flex.Tree);
			_flex.Tree.Update(true);

			// load stuff
			root = doc.SelectSingleNode("C1FlexGrid/PrintParameters");
			if (root != null) LoadObject(root.ChildNodes, _flex.PrintParameters);

			// load columns info/content
			root = doc.SelectSingleNode("C1FlexGrid/ColumnInfo");
			if (root != null) LoadObject(root.ChildNodes, _flex.Cols);
			nodes = doc.SelectNodes("C1FlexGrid/Columns/Column");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					// The index attribute written by Save selects the column that receives these
					// properties.
					int ic = int.Parse(node.Attributes["index"].Value);
					LoadObject(node.ChildNodes, _flex.Cols[ic]);
				}
			}

			// load rows info/content
			root = doc.SelectSingleNode("C1FlexGrid/RowInfo");
			if (root != null) LoadObject(root.ChildNodes, _flex.Rows);
			_flex.AllowAddNew = allowAddNew;    // restore allow add new rows
			nodes = doc.SelectNodes("C1FlexGrid/Rows/Row");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					int ir = int.Parse(node.Attributes["index"].Value);
					// Rows are addressed by the saved index, which assumes RowInfo has already
					// restored the row count.
					LoadObject(node.ChildNodes, _flex.Rows[ir]);
				}
			}
			nodes = doc.SelectNodes("C1FlexGrid/Rows/Node");
			if (nodes != null)
			{
				// node properties depend on the Row's IsNode flag,
				// so we have to run through this twice (the first time
				// sets the flag, but doesn't append the node info).
				for (int pass = 0; pass < 2; pass++)
				{
					foreach (XmlNode node in nodes)
					{
						int ir = int.Parse(node.Attributes["index"].Value);
						_flex.Rows[ir].IsNode = true;
						LoadObject(node.ChildNodes, _flex.Rows[ir].Node);
					}
				}
			}

			// load cell contents
			nodes = doc.SelectNodes("C1FlexGrid/Cells/Cell");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					// The attribute has the form "row,col", e.g. "2,5" gives r = 2 and c = 5.
					// LoadObject then applies each child element to the CellRange property of the
					// same name.
					string[] indices = node.Attributes["index"].Value.Split(',');
					int r = int.Parse(indices[0]), c = int.Parse(indices[1]);
					CellRange rng = _flex.GetCellRange(r, c);
					LoadObject(node.ChildNodes, rng);
				}
			}

			C1FlexGrid c1flex = _flex as C1FlexGrid;

			// merged ranges
			nodes = doc.SelectNodes("C1FlexGrid/MergedRanges/Range");
			if (nodes != null && c1flex != null)
			{
				foreach (XmlNode node in nodes)
				{
					int r1 = int.Parse(node.Attributes["r1"].Value);
					int c1 = int.Parse(node.Attributes["c1"].Value);
					int r2 = int.Parse(node.Attributes["r2"].Value);
					int c2 = int.Parse(node.Attributes["c2"].Value);
					// Each range is rebuilt from its corner coordinates and added through the
					// MergedRanges collection.
					c1flex.MergedRanges.Add(c1flex.GetCellRange(r1, c1, r2, c2));
				}
			}

			// done: discard temporary lists
			_images = null;
			_styles = null;
			_maps = null;
		}

		/// <summary>
		/// Sets every writable C1FlexGrid property that carries a DefaultValue, except names in
		/// _plxGrid, back to that value. Font has no DefaultValue, so it is set to
		/// Control.DefaultFont; other properties without one keep their value. The selection is
		/// cleared last.
		/// </summary>
		private void ResetControl()
		{
			// clear stuff
			_flex.DataSource = null;
			_flex.DataSource = new C1FlexGrid();

			// reset properties to their default values
			object[] noIndex = new object[0];
			foreach (PropertyInfo pi in typeof(C1FlexGrid).GetProperties())
			{
				if (!_plxGrid.Contains(pi.Name) && pi.CanWrite)
				{
					object[] attr = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
					if (attr.Length > 0)
					{
						object defVal = ((DefaultValueAttribute)attr[0]).Value;
						pi.SetValue(_flex, defVal, noIndex);
					}
					else if (pi.Name == "Font")
					{
						_flex.Font = Control.DefaultFont;
					}
				}
			}

			//reset selection
			_flex.Select(CellRange._rgEmpty);
		}

		/// <summary>
		/// Matches each child element to a public property of obj by element name and ignores names
		/// that match nothing. Image, CellStyle and IDictionary values are indices into the lists
		/// LoadInternal filled earlier. Conversion errors in the general branch are swallowed, so
		/// one bad value does not stop the load.
		/// </summary>
		private void LoadObject(XmlNodeList list, object obj)
		{
			// iterate over children
			foreach (XmlNode node in list)
			{
				// find property by name
				PropertyInfo pi = obj.GetType().GetProperty(node.Name);
				if (pi != null)
				{
					// set the prop directly only if it's one of these types
					if (pi.PropertyType == typeof(Image))
					{
						int i = int.Parse(node.InnerText);
						pi.SetValue(obj, _images[i], _noIndex);
					}
					else if (pi.PropertyType == typeof(CellStyle))
					{
						int i = int.Parse(node.InnerText);
						pi.SetValue(obj, _styles[i], _noIndex);
					}
					else if (pi.PropertyType == typeof(IDictionary))
					{
						int i = int.Parse(node.InnerText);
						pi.SetValue(obj, _maps[i], _noIndex);
					}
					else if (obj is CellRange && pi.Name == "Data")
					{
						// set cell range data values
						CellRange rng = (CellRange)obj;
						// Without a type attribute the text is converted to the cell's data type,
						// e.g. "42" becomes int 42 in an int column. If ChangeType throws, the
						// value from GetValue is kept.
						System.Type vt = rng._grid.GetCellDataType(rng.r1, rng.c1);
						object data = GetValue(node);
						if (vt != null && vt != typeof(object) && node.Attributes["type"] == null)
						{
						    try { data = Convert.ChangeType(data, vt, CultureInfo.InvariantCulture); }
						    catch { }
						}
						_flex.SetData(rng, data, node.Attributes["type"] == null);
					}
					else if (pi.PropertyType == typeof(object))
					{
						object value = GetValue(node);
						pi.SetValue(obj, value, _noIndex);
					}
					else if (pi.PropertyType == typeof(Type))
					{
						// Type.GetType returns null for a name it cannot resolve, and that null is
						// what gets assigned.
						object type = Type.GetType(node.InnerText);
						pi.SetValue(obj, type, _noIndex);
					}
					else
                    {
                        try
                        {
							// convert from XML to property value
							object value = TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString(node.InnerText);
							pi.SetValue(obj, value, _noIndex);
                        }
                        catch (Exception)
                        { }
					}
				}
			}
		}

		/// <summary>
		/// Returns InnerText as a string unless a type attribute names a type whose converter can
		/// read strings. The type is looked up with Type.GetType first, then in each loaded
		/// assembly. DBNull yields null, and a failing conversion leaves the string.
		/// </summary>
		private object GetValue(XmlNode node)
		{
			object value = node.InnerText;
			XmlAttribute att = node.Attributes["type"];
			if (att != null)
			{
				Type t = Type.GetType(att.Value);
				if (t == null) // maybe the type is defined elsewhere
				{
					var assemblies = AppDomain.CurrentDomain.GetAssemblies();
					foreach (var assembly in assemblies)
					{
						t = assembly.GetType(att.Value);
						if (t != null)
                        {
							break;
                        }
					}
				}
				if (t != null)
				{
					if (t == typeof(DBNull)) value = null;
					else
					{
						try
						{
							TypeConverter cnv = TypeDescriptor.GetConverter(t);
							if (cnv != null && cnv.CanConvertFrom(typeof(string)))
								value = cnv.ConvertFromInvariantString(node.InnerText);
						}
						catch (Exception) {}
					}
				}
			}
			return value;
		}

		#endregion

		#region ** styleproxy

		/// <summary>
		/// Exposes to reflection the parts of a CellStyle that Save writes: name, definition
		/// string, background image and maps. Loading goes through the static Load method, which
		/// assigns images and maps from the index lists.
		/// </summary>
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class StyleProxy
		{
			CellStyle _cs;
			internal StyleProxy(CellStyle cs) { _cs = cs; }

			public string Name
			{
				get { return _cs.Name; }
				set { _cs.Name = value; }
			}

			public string Definition
			{
				// The getter returns the style's string form from BuildString; the setter clears
				// the style first, so elements absent from the string do not survive.
				get { return _cs.BuildString(); }
				set { _cs.Clear(); _cs.ParseString(value); }
			}

			public System.Drawing.Image BackgroundImage
			{
				// Null unless BackgroundImage is set in DefinedElements; a null value makes
				// GetSaveProps skip it.
				get { return (_cs.DefinedElements & StyleElementFlags.BackgroundImage) == 0 ? null : _cs.BackgroundImage; }
				set { _cs.BackgroundImage = value; }
			}

			public IDictionary DataMap
			{
				get { return (_cs.DefinedElements & StyleElementFlags.DataMap) == 0 ? null : _cs.DataMap; }
				// Throws on assignment; StyleProxy.Load sets the map on the CellStyle directly
				// instead.
				set { throw new NotSupportedException(); }
			}

			public IDictionary ImageMap
			{
				get { return (_cs.DefinedElements & StyleElementFlags.ImageMap) == 0 ? null : _cs.ImageMap; }
				set { throw new NotSupportedException(); }
			}

			/// <summary>
			/// Reads the Name, Definition, BackgroundImage, DataMap and ImageMap children; image
			/// and map values are indices into the lists loaded before the styles. A missing or
			/// empty Name becomes null, which is passed to Contains and Add as it is.
			/// </summary>
			internal static CellStyle Load(C1FlexGridBase flex, IList maps, IList images, XmlNode node)
			{
				// get the style name
				XmlNode nodeName = node.SelectSingleNode("Name");
				string name = (nodeName != null && nodeName.InnerText.Length > 0)
					? nodeName.InnerText
					: null;

				// get the style (create if not there)
				CellStyle cs = flex.Styles.Contains(name)
					? flex.Styles[name]
					: flex.Styles.Add(name);

				// get style properties
				XmlNode nd = node.SelectSingleNode("Definition");
				if (nd != null)
				{
					// Cleared before parsing so elements from the style's earlier state do not mix
					// with the saved definition.
					cs.Clear();
					cs.ParseString(nd.InnerText as string);
				}
				nd = node.SelectSingleNode("BackgroundImage");
				if (nd != null) cs.BackgroundImage = (Image)images[int.Parse(nd.InnerText)];
				nd = node.SelectSingleNode("DataMap");
				if (nd != null) cs.DataMap = (IDictionary)maps[int.Parse(nd.InnerText)];
				nd = node.SelectSingleNode("ImageMap");
				if (nd != null) cs.ImageMap = (IDictionary)maps[int.Parse(nd.InnerText)];

				return cs;
			}
		}
		#endregion

		#region ** GlyphProxy

		/// <summary>
		/// Holds a glyph kind and its image as plain read/write properties that LoadObject can fill
		/// from a Glyph element.
		/// </summary>
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class GlyphProxy
		{
			GlyphEnum _ge;
			Image _img;

			internal GlyphProxy()
			{
			}

			internal GlyphProxy(GlyphEnum ge, Image img)
			{
				_ge = ge;
				_img = img;
			}

			public GlyphEnum Glyph
			{
				get { return _ge; }
				set { _ge = value; }
			}

			public Image Image
			{
				get { return _img; }
				set { _img = value; }
			}
		}
		#endregion
	}
}
