/*
 * Static helpers shared across the ribbon's controls and elements. They cover five areas: checking
 * a calling assembly's version and public key against two embedded keys; propagating or resetting
 * a visual style through a form's control tree; walking element and item trees to collect
 * accessible items, key-tip owners and mnemonic matches; resolving inherited fonts and colors into
 * cloned styles; and removing items from the quick access toolbar. Most lookups walk a Parent or
 * Owner chain upward and stop at the first value that is set, falling back to a default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Text;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal static partial class RibbonUtil
	{
		/// <summary>
		/// Version of the executing assembly, read once in the static constructor;
		/// CheckKnownSignatures requires an exact match with the caller's version.
		/// </summary>
		private static Version _version;
		private static readonly byte[] _c1DocumentSignature;
		private static readonly byte[] _c1WinReportsSignature;


		/// <summary>
		/// Runs once before any member is used, so the lock object, the empty list, both decoded
		/// keys and the version are ready before CheckKnownSignatures or any other caller reads
		/// them.
		/// </summary>
		static RibbonUtil()
		{
			RibbonLock = new Object();
			EmptyElementList = new ElementList(null);
			// our signatures
			_c1DocumentSignature = System.Convert.FromBase64String("ACQAAASAAACUAAAABgIAAAAkAABSU0ExAAQAAAEAAQAZBAEO4X2DkDa7N1a8ea4AT/hms5J2zMwJq73NOOMuG6F34SZRt907w69oV/wp334dNEJFb0mH+2+3FmQYJgBA94MbwWLcu0zu5UI24Dka1+UQFJ5an3R1QJjKL9uKKL3wvsO2MUcNMx3h2gWvilXBZVc0F270qVHVKK6ZnRa/nA==");
			_c1WinReportsSignature = System.Convert.FromBase64String("ACQAAASAAACUAAAABgIAAAAkAABSU0ExAAQAAAEAAQCj9mVPeOfYyTLyZq8Ubouywm33eqEbWAQu1MjEqKnAHC5zknSREVI8XM+H7HWK261vKC+l9fIIK/nQW2q2ShH67nKxitzbkQRfAz/Wcs2dgtTRZyv+HGbDcZUdv/aL5ZKuUEBc/+erOuNk4nRC8hQ5HsZJ5Q/6cUBlM5DgaxtY0Q==");
			_version = Assembly.GetExecutingAssembly().GetName().Version;
		}

		/// <summary>
		/// Shared object for callers that need to serialize work across ribbon instances.
		/// </summary>
		internal static object RibbonLock;
		/// <summary>
		/// Element list created with a null owner, for callers that need a list with no entries.
		/// </summary>
		internal static ElementList EmptyElementList;
		internal static C1RibbonForm FormCreatingHandle;
		internal static bool PostMdiActivate;
		

		#region WinMgr
		internal static void B(int i)
		{
		}
		internal static void E(int i)
		{
		}
		internal static void A(int i)
		{
		}
		#endregion WinMgr
		/// <summary>
		/// Checks whether some product's signatures are known by Ribbon.
		/// </summary>
		/// <param name="callingAsm">Calling assembly.</param>
		/// <returns>True if the call is done from inside some known assembly.</returns>
		internal static bool CheckKnownSignatures(Assembly callingAsm)
		{
			// GetName(false) requests the name without the codebase; only the version and public
			// key are read from it.
			AssemblyName assemblyName = callingAsm.GetName(false);
			// The caller must be built with exactly the same four-part version as this assembly;
			// any other version fails before attributes are inspected.
			if (!assemblyName.Version.Equals(_version))
				return false;

			bool signed = false;
			object[] arrProductInfoAttr = callingAsm.GetCustomAttributes(true);
			foreach (object attr in arrProductInfoAttr)
			{
				// The attribute is matched by its type's simple name, not by type identity, so an
				// attribute with that name from any assembly satisfies this step.
				if (attr.GetType().Name == "C1ProductInfoAttribute")
				{
					signed = true;
					break;
				}
			}

			if (signed)
			{
				// The public key, not the token, is compared; an unsigned assembly gives a key
				// whose length differs, so CheckSignature rejects it.
				byte[] arr = assemblyName.GetPublicKey();
				if (CheckSignature(arr, _c1DocumentSignature))
					return true;

				if (CheckSignature(arr, _c1WinReportsSignature))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Compares signatures byte by byte.
		/// </summary>
		/// <param name="arr">Array of bytes to check.</param>
		/// <param name="src">Array Of bytes of the know signature.</param>
		/// <returns>True if signatures match.</returns>
		private static bool CheckSignature(byte[] arr, byte[] src)
		{
			// Length must match first, because the loop below reads eight bytes per pass from both
			// arrays using only arr's length.
			if (arr.Length != src.Length)
				return false;

			// Compares eight bytes per iteration and returns false at the first block that
			// differs.
			for (int i = 0; i < arr.Length; i += 8)
			{
				if (arr[i] != src[i] ||
					arr[i + 1] != src[i + 1] ||
					arr[i + 2] != src[i + 2] ||
					arr[i + 3] != src[i + 3] ||
					arr[i + 4] != src[i + 4] ||
					arr[i + 5] != src[i + 5] ||
					arr[i + 6] != src[i + 6] ||
					arr[i + 7] != src[i + 7])
					return false;
			}

			return true;
		}

		internal static void UpdateVisualStyle(Form form, VisualStyle visualStyle, Control source)
		{
			// The change service is fetched only when the form is sited in design mode; outside
			// the designer it stays null and styles are applied directly.
			IComponentChangeService ccs = null;
			ISite site = form.Site;
			if (site != null && site.DesignMode)
				ccs = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
			UpdateRecursively(form, visualStyle, source, ccs);
		}

		private static void UpdateRecursively(Control parentControl, VisualStyle visualStyle, Control source, IComponentChangeService ccs)
		{
			// Each ribbon or status bar found is updated, but its own children are not searched;
			// any other control with children is searched recursively.
			foreach (Control control in parentControl.Controls)
			{
				// The control that started the change is skipped, so its style is not set a second
				// time.
				if (control == source)
					continue;

				if (control is C1Ribbon)
				{
					C1Ribbon ribbon = (C1Ribbon)control;
					// Ribbons attached to a ribbon form are left alone; only free-standing ones
					// take the new style.
					if (!ribbon.AttachedToRibbonForm)
					{
						if (ccs == null)
							ribbon.InnerUpdateVisualStyle(visualStyle);
						else
						{
							PropertyDescriptor prop = TypeDescriptor.GetProperties(ribbon)["VisualStyle"];
							// Wrapping the change in OnComponentChanging and OnComponentChanged
							// lets the designer see that the VisualStyle property changed.
							ccs.OnComponentChanging(ribbon, prop);
							ribbon.InnerUpdateVisualStyle(visualStyle);
							ccs.OnComponentChanged(ribbon, prop, null, null);
						}
					}
				}
				else if (control is C1StatusBar)
				{
					C1StatusBar statusBar = (C1StatusBar)control;
					if (!statusBar.AttachedToRibbonForm)
					{
						if (ccs == null)
							statusBar.InnerUpdateVisualStyle(visualStyle);
						else
						{
							PropertyDescriptor prop = TypeDescriptor.GetProperties(statusBar)["VisualStyle"];
							ccs.OnComponentChanging(statusBar, prop);
							statusBar.InnerUpdateVisualStyle(visualStyle);
							ccs.OnComponentChanged(statusBar, prop, null, null);
						}
					}
				}
				else if (control.HasChildren)
					UpdateRecursively(control, visualStyle, source, ccs);
			}
		}

		/// <summary>
		/// Mirrors UpdateVisualStyle, but restores each reached ribbon and status bar to its
		/// default style instead of assigning one.
		/// </summary>
		internal static void ResetVisualStyle(Form form, Control source)
		{
			IComponentChangeService ccs = null;
			ISite site = form.Site;
			if (site != null && site.DesignMode)
				ccs = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
			ResetRecursively(form, source, ccs);
		}

		private static void ResetRecursively(Control parentControl, Control source, IComponentChangeService ccs)
		{
			foreach (Control control in parentControl.Controls)
			{
				if (control == source)
					continue;

				if (control is C1Ribbon)
				{
					C1Ribbon ribbon = (C1Ribbon)control;
					if (!ribbon.AttachedToRibbonForm)
					{
						if (ccs == null)
							ribbon.InnerResetVisualStyle();
						else
						{
							PropertyDescriptor prop = TypeDescriptor.GetProperties(ribbon)["VisualStyle"];
							ccs.OnComponentChanging(ribbon, prop);
							ribbon.InnerResetVisualStyle();
							ccs.OnComponentChanged(ribbon, prop, null, null);
						}
					}
				}
				else if (control is C1StatusBar)
				{
					C1StatusBar statusBar = (C1StatusBar)control;
					if (!statusBar.AttachedToRibbonForm)
					{
						if (ccs == null)
							statusBar.InnerResetVisualStyle();
						else
						{
							PropertyDescriptor prop = TypeDescriptor.GetProperties(statusBar)["VisualStyle"];
							ccs.OnComponentChanging(statusBar, prop);
							statusBar.InnerResetVisualStyle();
							ccs.OnComponentChanged(statusBar, prop, null, null);
						}
					}
				}
				else if (control.HasChildren)
					ResetRecursively(control, source, ccs);
			}
		}

		/// <summary>
		/// True only for the three Office 2007 values; any other style, including the 2010 ones,
		/// gives false.
		/// </summary>
		internal static bool Is2007Style(VisualStyle vs)
		{
			return vs == VisualStyle.Office2007Black ||
				vs == VisualStyle.Office2007Blue ||
				vs == VisualStyle.Office2007Silver;
		}

		internal static bool Is2010Style(VisualStyle vs)
		{
			return vs == VisualStyle.Office2010Black ||
				vs == VisualStyle.Office2010Blue ||
				vs == VisualStyle.Office2010Silver;
		}

		/// <summary>
		/// Builds a display label such as name "save" giving "save [" plus the runtime type name
		/// plus "]"; with no Name or TextLabel only the bracketed type name is returned, and a null
		/// item gives an empty string.
		/// </summary>
		internal static string GetItemLabel(IRibbonItem item)
		{
			string itemLabel = string.Empty;
			if (item != null)
			{
				string name = item.Name;
				if (string.IsNullOrEmpty(name))
					name = item.TextLabel;
				if (string.IsNullOrEmpty(name))
					itemLabel = string.Format("[{0}]", item.GetType().Name);
				else
					itemLabel = string.Format("{0} [{1}]", name, item.GetType().Name);
			}
			return itemLabel;
		}

		/// <summary>
		/// Toolbars and toggle groups are flattened into their children, separators are dropped,
		/// and other ribbon elements are added if visible or auto-hidden; groups that are not
		/// ribbon elements are added only when visible.
		/// </summary>
		internal static void EnumAccItems(ArrayList list, ElementList elementList)
		{
			if (elementList == null)
				return;

			foreach (Element e in (IEnumerable)elementList)
			{
				XRibbonElement xe = e as XRibbonElement;
				if (xe != null)
				{
					if (xe is XRibbonToolBar || xe is XRibbonToggleGroup)
						EnumAccItems(list, xe.Children);
					else if (!(xe is XRibbonSeparator) && (xe.Visible || xe.AutoHidden))
						list.Add(xe);
				}
				else if (e is XRibbonGroup && e.Visible)
				{
					list.Add(e);
				}
			}
		}

		/// <summary>
		/// When the list's owner sits inside a scrollable panel, elements scrolled mostly out of
		/// its content area are left out of the key-tip list.
		/// </summary>
		internal static void EnumKeyTipElements(List<IKeyTipOwner> list, ElementList elementList)
		{
			if (elementList == null)
				return;

			ScrollablePanel scrollablePanel = null;
			Rectangle contentBounds = Rectangle.Empty;
			if (elementList.Owner != null)
			{
				scrollablePanel = (ScrollablePanel)elementList.Owner.GetParentOfType(typeof(ScrollablePanel));
				if (scrollablePanel != null)
					contentBounds = scrollablePanel.ContentBounds;
			}

			foreach (Element e in (IEnumerable)elementList)
			{
				IKeyTipOwner ko = e as IKeyTipOwner;
				if (ko != null && e.Visible)
				{
					if (scrollablePanel != null)
					{
						Rectangle r = e.GetBounds(scrollablePanel);
						// An element is skipped unless at least 12 units of it overlap the content
						// area vertically; e.g. content bounds 0 to 100 and an element top of 90
						// gives 102 > 100, so it is skipped.
						if (r.Top + 12 > contentBounds.Bottom || r.Bottom - 12 < contentBounds.Top)
							continue;
					}
					list.Add(ko);
				}
				else if (e is XRibbonToolBar || e is XRibbonToggleGroup)
					EnumKeyTipElements(list, e.Children);
			}
		}

		/// <summary>
		/// An element counts as hot only if its host view is live, the element is visible and
		/// enabled, the mouse is over the view's window, and the form is absent or visible.
		/// </summary>
		internal static bool IsElementHot(Element e)
		{
			bool isHot = false;

			XView xView = e.HostControl as XView;
			if (xView != null && !xView.IsDisposed && e.IsVisible && e.IsEnabled
				&& Util.IsMouseInWindow(xView.Handle))
			{
				Form form = xView.FindForm();
				if (form == null || form.Visible)
				{
					Point mousePos = Cursor.Position;
					mousePos = xView.PointToClient(mousePos);
					Rectangle bounds = xView.GetBounds(e);
					// Bounds are shrunk by the element's margins, mirrored for right-to-left, so
					// the mouse over a margin does not count as hot.
					bounds = e.RenderStyle.MarginsRtl.Deflate(bounds);
					isHot = bounds.Contains(mousePos);
				}
			}

			return isHot;
		}

		internal static void SetElementDirty(Element element)
		{
			// Ancestors are marked dirty up to the first one that is already dirty, where the
			// upward walk stops.
			for (Element e = element.Parent; e != null && !e.IsDirty; e = e.Parent)
			{
				e.SetFlags(Element.ElementFlags.IsDirty, true);
			}

			element.SetFlags(Element.ElementFlags.IsDirty, true);

			if (element.HasChildren)
			{
				// Every child is marked too, recursively; their upward walks stop at once because
				// this element is already dirty.
				foreach (object e in (IEnumerable)element.Children)
				{
					SetElementDirty((Element)e);
				}
			}

			// A drop-down's pane is marked as well, so its contents are invalidated along with the
			// button.
			if (element is XRibbonDropDownBase)
				SetElementDirty(((XRibbonDropDownBase)element).DropDownPane);
		}

		/// <summary>
		/// Returns the nearest enabled ancestor, or null if a disabled main-page-level ancestor is
		/// reached first or no enabled ancestor exists.
		/// </summary>
		internal static Element FindEnabledParent(Element e)
		{
			Element p = e.Parent;
			for (; p != null && !p.IsEnabled; p = p.Parent)
			{
				if (p.GetFlags(Element.ElementFlags.IsMainPageLevel))
					return null;
			}

			return p;
		}

		/// <summary>
		/// True when some ancestor is both enabled and hot, found before a main-page-level ancestor
		/// that is not; false otherwise, including when the chain runs out.
		/// </summary>
		internal static bool HasHotParent(Element e)
		{
			Element p = e.Parent;
			for (; p != null && (!p.IsEnabled || !p.IsHot); p = p.Parent)
			{
				if (p.GetFlags(Element.ElementFlags.IsMainPageLevel))
					return false;
			}

			return p != null;
		}

		/// <summary>
		/// Clicking needs the element enabled and visible, a host control, and every control from
		/// the host up to the top enabled and visible.
		/// </summary>
		internal static bool CanClick(XRibbonElement e)
		{
			bool canClick = false;
			if (e.IsEnabled && e.IsVisible)
			{
				Control control = e.HostControl;
				if (control != null)
				{
					canClick = true;
					for (; control != null; control = control.Parent)
					{
						if (!control.Enabled || !control.Visible)
						{
							canClick = false;
							break;
						}
					}
				}
			}

			return canClick;
		}

		/// <summary>
		/// The first non-null font up the owner chain wins; with none set, the system message-box
		/// font is returned.
		/// </summary>
		internal static Font GetFont(IRibbonItem item)
		{
			while (item != null && item.Font == null)
				item = item.Owner;
			if (item == null)
				return SystemFonts.MessageBoxFont;
			return item.Font;
		}

		/// <summary>
		/// Tries Regular, then Italic, then Bold, and returns null if the family offers none of
		/// them.
		/// </summary>
		internal static Font CreateRegularFont(FontFamily family, float emSize)
		{
			if (family.IsStyleAvailable(FontStyle.Regular))
				return new Font(family, emSize, FontStyle.Regular);
			else if (family.IsStyleAvailable(FontStyle.Italic))
				return new Font(family, emSize, FontStyle.Italic);
			else if (family.IsStyleAvailable(FontStyle.Bold))
				return new Font(family, emSize, FontStyle.Bold);
			return null;
		}

		/// <summary>
		/// Walks owners past Default settings; true only if the first explicit setting found is
		/// Yes, so an all-Default chain gives false.
		/// </summary>
		internal static bool GetFontPadding(IRibbonItem item)
		{
			while (item != null && item.FontPadding == FontPadding.Default)
				item = item.Owner;
			return item != null && item.FontPadding == FontPadding.Yes;
		}

		/// <summary>
		/// Transparent marks a color as unset here: the owner chain is searched for the first other
		/// value, and Transparent comes back when none is found.
		/// </summary>
		internal static Color GetForeColorDisabled(IRibbonItem item)
		{
			while (item != null && item.ForeColorDisabled == Color.Transparent)
				item = item.Owner;
			if (item == null)
				return Color.Transparent;
			return item.ForeColorDisabled;
		}

		internal static Color GetForeColorInner(IRibbonItem item)
		{
			while (item != null && item.ForeColorInner == Color.Transparent)
				item = item.Owner;
			if (item == null)
				return Color.Transparent;
			return item.ForeColorInner;
		}

		internal static Color GetForeColorMenuItem(IRibbonItem item)
		{
			while (item != null && item.ForeColorMenuItem == Color.Transparent)
				item = item.Owner;
			if (item == null)
				return Color.Transparent;
			return item.ForeColorMenuItem;
		}

		internal static Color GetForeColorOuter(IRibbonItem item)
		{
			while (item != null && item.ForeColorOuter == Color.Transparent)
				item = item.Owner;
			if (item == null)
				return Color.Transparent;
			return item.ForeColorOuter;
		}

		internal static Color GetForeColorTextBox(IRibbonItem item)
		{
			while (item != null && item.ForeColorTextBox == Color.Transparent)
				item = item.Owner;
			if (item == null)
				return Color.Transparent;
			return item.ForeColorTextBox;
		}

		/// <summary>
		/// Works on a clone so the theme's style is not changed; the item's inherited font, bold if
		/// asked, goes to every state present.
		/// </summary>
		internal static Style CustomizeStyle(Style s, IRibbonItem item, bool boldFont, bool outerForeColor, bool outerHotColor)
		{
			s = s.Clone();

			Font font = GetFont(item);
			if (boldFont)
				font = new Font(font, font.Style | FontStyle.Bold);

			s.Font = font;
			if (s.Hot != null)
				s.Hot.Font = font;
			if (s.Pressed != null)
				s.Pressed.Font = font;
			if (s.HotPressed != null)
				s.HotPressed.Font = font;
			if (s.Disabled != null)
				s.Disabled.Font = font;

			Color color;
			// With outerForeColor set, the normal state takes only the outer color; if that color
			// is unset, the normal fore color is left as the theme had it and the inner color is
			// not used.
			if (outerForeColor)
			{
				color = GetForeColorOuter(item);
				if (color != Color.Transparent)
				{
					s.ForeColor = color;
					if (outerHotColor && s.Hot != null)
						s.Hot.ForeColor = color;
				}
			}

			// The inner color goes to the normal and hot states only where the outer color was not
			// chosen for them, and always to pressed and hot-pressed.
			color = GetForeColorInner(item);
			if (color != Color.Transparent)
			{
				if (!outerForeColor)
					s.ForeColor = color;
				if (!outerHotColor && s.Hot != null)
					s.Hot.ForeColor = color;
				if (s.Pressed != null)
					s.Pressed.ForeColor = color;
				if (s.HotPressed != null)
					s.HotPressed.ForeColor = color;
			}

			if (s.Disabled != null)
			{
				color = GetForeColorDisabled(item);
				if (color != Color.Transparent)
					s.Disabled.ForeColor = color;
			}

			return s;
		}

		/// <summary>
		/// Like CustomizeStyle but uses the menu-item color for the normal, hot and pressed states;
		/// a hot-pressed state is not touched.
		/// </summary>
		internal static Style CustomizeMenuStyle(Style s, IRibbonItem item, bool boldFont)
		{
			s = s.Clone();

			Font font = GetFont(item);
			if (boldFont)
				font = new Font(font, font.Style | FontStyle.Bold);

			s.Font = font;
			if (s.Hot != null)
				s.Hot.Font = font;
			if (s.Pressed != null)
				s.Pressed.Font = font;
			if (s.Disabled != null)
				s.Disabled.Font = font;

			Color color = GetForeColorMenuItem(item);
			if (color != Color.Transparent)
			{
				s.ForeColor = color;
				if (s.Hot != null)
					s.Hot.ForeColor = color;
				if (s.Pressed != null)
					s.Pressed.ForeColor = color;
			}

			if (s.Disabled != null)
			{
				color = GetForeColorDisabled(item);
				if (color != Color.Transparent)
					s.Disabled.ForeColor = color;
			}

			return s;
		}

		/// <summary>
		/// Text boxes get the inherited font on the normal, hot and disabled states and the
		/// text-box color on the normal and hot states only.
		/// </summary>
		internal static Style CustomizeTextBoxStyle(Style s, IRibbonItem item)
		{
			s = s.Clone();

			s.Font = GetFont(item);
			if (s.Hot != null)
				s.Hot.Font = s.Font;
			if (s.Disabled != null)
				s.Disabled.Font = s.Font;

			Color color = GetForeColorTextBox(item);
			if (color != Color.Transparent)
			{
				s.ForeColor = color;
				if (s.Hot != null)
					s.Hot.ForeColor = color;
			}

			if (s.Disabled != null)
			{
				color = GetForeColorDisabled(item);
				if (color != Color.Transparent)
					s.Disabled.ForeColor = color;
			}

			return s;
		}

		/// <summary>
		/// Menu-content style is used for elements hosted in a menu or list item, items owned by an
		/// application menu, and elements on a status bar in AltMode; all others use the plain
		/// content style.
		/// </summary>
		internal static Style CustomizeContentStyle(RibbonTheme theme, XRibbonElement element)
		{
			if (element.IsHostedInMenu || element.IsHostedInListItem)
				return theme[RibbonStyles.MenuContent];

			if (element.RibbonItem.Owner is RibbonApplicationMenu)
				return theme[RibbonStyles.MenuContent];

			Style s = theme[RibbonStyles.Content];
			C1StatusBar statusBar = element.RibbonItem.RibbonControl as C1StatusBar;
			if (statusBar != null && statusBar.AltMode)
				s = theme[RibbonStyles.MenuContent];

			return s;
		}

		internal static void RemoveFromQat(RibbonQat qat, RibbonContextualTabGroup tabGroup)
		{
			foreach (RibbonTab tab in tabGroup.Tabs)
				RemoveFromQat(qat, tab);
		}

		/// <summary>
		/// Each group's QAT entries are removed through the tab's group collection, which takes
		/// care of the removal for each group.
		/// </summary>
		internal static void RemoveFromQat(RibbonQat qat, RibbonTab tab)
		{
			RibbonGroupCollection groups = tab.Groups;
			foreach (RibbonGroup group in groups)
				groups.RemoveGroupFromQat(group);
		}

		internal static void RemoveFromQat(RibbonQat qat, RibbonGroup group)
		{
			RibbonItemCollection items = group.Items;
			// Items inside the group are cleared from the toolbar first, then the group's own
			// entries in the toolbar and its menu.
			foreach (RibbonItem item in items)
				items.RemoveItemFromQat(item);

			RibbonQatItemCollection qatItems = qat.Items;
			int index = qatItems.IndexOf(group);
			if (index >= 0)
			{
				RibbonItem i = qatItems[index];
				// Each entry is detached, removed from the collection and only then disposed, so
				// no collection holds a disposed item.
				i.Detach();
				qatItems.RemoveAt(index);
				i.Dispose();
			}

			qatItems = qat.MenuItems;
			index = qatItems.IndexOf(group);
			if (index >= 0)
			{
				RibbonItem i = qatItems[index];
				i.Detach();
				qatItems.RemoveAt(index);
				i.Dispose();
			}
		}

		/// <summary>
		/// Child items in the Items, RightPaneItems and ExtraItems lists are removed from the
		/// toolbar before the item's own entries.
		/// </summary>
		internal static void RemoveFromQat(RibbonQat qat, RibbonItem item)
		{
			RibbonItemCollectionBase coll = item.GetItems(ItemListType.Items);
			if (coll != null)
			{
				foreach (RibbonItem ri in coll)
					coll.RemoveItemFromQat(ri);
			}
			coll = item.GetItems(ItemListType.RightPaneItems);
			if (coll != null)
			{
				foreach (RibbonItem ri in coll)
					coll.RemoveItemFromQat(ri);
			}
			coll = item.GetItems(ItemListType.ExtraItems);
			if (coll != null)
			{
				foreach (RibbonItem ri in coll)
					coll.RemoveItemFromQat(ri);
			}

			RibbonQatItemCollection qatItems = qat.Items;
			int index = qatItems.IndexOf(item);
			if (index >= 0)
			{
				RibbonItem i = qatItems[index];
				i.Detach();
				qatItems.RemoveAt(index);
				i.Dispose();
			}

			qatItems = qat.MenuItems;
			index = qatItems.IndexOf(item);
			if (index >= 0)
			{
				RibbonItem i = qatItems[index];
				i.Detach();
				qatItems.RemoveAt(index);
				i.Dispose();
			}
		}

		/// <summary>
		/// Checks every item at this level by name before descending, then searches each item's
		/// Items, RightPaneItems and ExtraItems lists in that order; result is set only on a match.
		/// </summary>
		internal static bool SearchItemByName(string name, RibbonItemCollectionBase coll, ref System.ComponentModel.Component result)
		{
			ArrayList items = coll.GetInnerList();
			for (int i = 0; i < items.Count; i++)
			{
				if (name.Equals(((RibbonItem)items[i]).Name))
				{
					result = (System.ComponentModel.Component)items[i];
					return true;
				}
			}

			for (int i = 0; i < items.Count; i++)
			{
				IRibbonItem ri = (IRibbonItem)items[i];

				coll = ri.GetItems(ItemListType.Items);
				if (coll != null && SearchItemByName(name, coll, ref result))
					return true;

				coll = ri.GetItems(ItemListType.RightPaneItems);
				if (coll != null && SearchItemByName(name, coll, ref result))
					return true;

				coll = ri.GetItems(ItemListType.ExtraItems);
				if (coll != null && SearchItemByName(name, coll, ref result))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Collects the uppercased character after each single '&amp;'; "&amp;&amp;" is a literal
		/// ampersand and is skipped. E.g. "Sa&amp;ve &amp;&amp; &amp;Close" yields "VC".
		/// </summary>
		internal static string GetKeyTipFromMnemonic(string text)
		{
			string name = string.Empty;
			if (text != null)
			{
				for (int i = 0, len = text.Length; i < len; i++)
				{
					// IndexOf returns -1 when no '&' remains, giving 0 and ending the loop; a
					// trailing '&' gives len and ends it too. The loop's i++ then steps past the
					// character just read.
					i = text.IndexOf('&', i) + 1;
					if (i <= 0 || i >= len)
						break;
					if (text[i] != '&')
						name += text.Substring(i, 1).ToUpper(System.Globalization.CultureInfo.CurrentCulture);
				}
			}
			return name;
		}

		internal static string GetQatItemKeyTip(IRibbonItem ribbonItem)
		{
			// The key tip follows the item's 1-based position, counting only visible key-tip
			// owners that come before it in the QAT.
			int index = 1;

			RibbonQatItemCollection qatItems = ((RibbonQat)ribbonItem.Owner).Items;
			for (int i = 0; i < qatItems.Count; i++)
			{
				RibbonItem qatItem = qatItems[i];
				if (qatItem == ribbonItem)
					break;

				XRibbonElement element = qatItem.XRibbonElement;
				if (element is IKeyTipOwner && ((Element)element).Visible)
					index++;
			}

			string key;
			// Positions 1 to 9 give "1" to "9"; 10 to 18 count down from "09" to "01" (19 minus
			// index); 19 to 44 give "0A" to "0Z"; later positions get no key tip.
			if (index <= 9)
				key = index.ToString();
			else if (index <= 18)
				key = (19 - index).ToString("00");
			else if (index <= 44)
				key = "0" + ((char)('A' + (index - 19))).ToString();
			else
				key = string.Empty;
			return key;
		}

		/// <summary>
		/// True only if this control and every ancestor up to the top-level control are enabled and
		/// visible.
		/// </summary>
		internal static bool CanProcessMnemonic(Control control)
		{
			if (!control.Enabled || !control.Visible)
				return false;

			Control parent = control.Parent;
			if (parent != null)
				return CanProcessMnemonic(parent);

			return true;
		}

		/// <summary>
		/// Yields lazily, depth first, the nearest IMnemonicElement ancestor of each text element
		/// whose text carries the mnemonic; hidden or disabled elements and their whole subtrees
		/// are skipped, and the same ancestor may be yielded more than once.
		/// </summary>
		internal static IEnumerable<IMnemonicElement> FindMnemonic(Element element, char mnemonicChar)
		{
			if (element.IsVisible && element.IsEnabled)
			{
				TextElement mcce = element as TextElement;
				if (mcce != null && mcce.RenderStyle.HotkeyPrefix != HotkeyPrefix.None)
				{
					string text = mcce.Text;

					if (text != null && Control.IsMnemonic(mnemonicChar, text))
					{
						IMnemonicElement mnemonicElement = mcce.GetParentOfType(typeof(IMnemonicElement)) as IMnemonicElement;
						if (mnemonicElement != null)
							yield return mnemonicElement;
					}
				}

				if (element.HasChildren)
				{
					foreach (Element subElement in (ArrayList)element.Children)
					{
						foreach (IMnemonicElement mnemonicElement in FindMnemonic(subElement, mnemonicChar))
						{
							yield return mnemonicElement;
						}
					}
				}
			}
		}
	}
}
