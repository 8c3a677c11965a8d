/*
 * Base form for dropdowns that show an XView: the constructor creates the view through
 * CreateXView, links it back to this form, fills it with the pane from GetDropDownPane and makes
 * it the form's hosted control. The content size comes from marking that pane dirty and laying it
 * out with the view's own Graphics. Alt+key mnemonics search the pane tree for matching text, and
 * repeated presses of the same key step through the matches using a stored enumerator that
 * RefreshBounds clears.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Input.Base.DropDownForms
{
	/// <summary>
	/// The DropDownFormXViewBase class is the base class for
	/// dropdown forms that host an XView.
	/// </summary>
	internal abstract class DropDownFormXViewBase : DropDownFormBase
	{
		/// <summary>
		/// Enumerator over the matches for _lastMnemonicChar, kept so that the next press of the
		/// same key continues after the last match; null means the next search starts over.
		/// </summary>
		private IEnumerator<IMnemonicElement> _lastMnemonicElementEnumerator;

		private char _lastMnemonicChar;

		protected abstract Element GetDropDownPane();

		public DropDownFormXViewBase(IDropDownOwner ownerDropDown)
			: base(ownerDropDown)
		{
			SetStyle(ControlStyles.Opaque, true);

			// CreateXView and GetDropDownPane run here, before any derived constructor body, so
			// overrides must not rely on state that body sets. CreateXView must return a
			// DropDownXView or the cast below throws.
			XView = CreateXView();
			((DropDownXView)XView).DropDownForm = this;

			XView.BorderStyle = BorderStyle.None;
			XView.Cursor = Cursors.Default;
			XView.ScrollBars = ScrollBars.None;
			XView.Element = GetDropDownPane();

			base.Control = XView;
		}

		public XView XView
		{
			get;
			private set;
		}

		internal bool InSelectItem { get; set; }

		#region Size Calculations
		protected override void RefreshBounds()
		{
			_lastMnemonicElementEnumerator = null;
			base.RefreshBounds();
		}

		#region GetContentSize

		/// <summary>
		/// The pane is forced dirty before Layout so that the size reflects its current content,
		/// not a cached layout.
		/// </summary>
		protected override Size GetContentSize()
		{
			var element = XView.Element;

			element.SetDirty();
			using (Graphics graphics = XView.CreateGraphics())
			{
				element.Layout(graphics);
			}

			return element.Size;
		}
		#endregion

		#endregion

		#region CreateXView

		internal virtual XView CreateXView()
		{
			return new DropDownXView();
		}

		#endregion

		internal virtual AccessibleRole PopupRole
		{
			get
			{
				return AccessibleRole.MenuPopup;
			}
		}

		protected override void CheckHover()
		{
			XView.CheckHover();
		}

		public void ItemClicked(Element clickedElement)
		{
			// A real element always asks for changes to be posted; a null element posts them only
			// when AlwaysPostChanges is set.
			ItemClicked(clickedElement, clickedElement != null || AlwaysPostChanges, false);
		}

		#region Mnemonic Search

		protected override bool ProcessMnemonic(char charCode)
		{
			// Only Alt+key combinations are treated as mnemonics here; a plain key returns false.
			if ((ModifierKeys & Keys.Alt) != 0)
			{
				IMnemonicElement mnemonicElement = FindMnemonicElement(XView.Element, charCode);
				if (mnemonicElement != null)
					return mnemonicElement.HandleMnemonic();
			}
			return false;
		}

		/// <summary>
		/// Returns the next visible match and wraps around at the end. With matches A and B,
		/// pressing the same key three times gives A, B, A. A different key restarts the search
		/// from the first match. Returns null when no match is visible.
		/// </summary>
		private IMnemonicElement FindMnemonicElement(Element e, char mnemonicChar)
		{
			if (_lastMnemonicChar != mnemonicChar || _lastMnemonicElementEnumerator == null)
			{
				_lastMnemonicChar = mnemonicChar;
				_lastMnemonicElementEnumerator = FindMnemonicElements(e, mnemonicChar).GetEnumerator();
			}

			while (_lastMnemonicElementEnumerator.MoveNext())
			{
				// Every IMnemonicElement found here must also be an Element, or this cast throws.
				if (((Element)_lastMnemonicElementEnumerator.Current).IsVisible)
					return _lastMnemonicElementEnumerator.Current;
			}

			_lastMnemonicElementEnumerator = FindMnemonicElements(e, mnemonicChar).GetEnumerator();

			while (_lastMnemonicElementEnumerator.MoveNext())
			{
				if (((Element)_lastMnemonicElementEnumerator.Current).IsVisible)
					return _lastMnemonicElementEnumerator.Current;
			}

			return null;
		}

		/// <summary>
		/// Pre-order depth-first walk. An invisible or disabled element hides its whole subtree. A
		/// TextElement matches when its hotkey prefix is not None and Control.IsMnemonic finds the
		/// char marked with '&amp;' in its text. The result is the nearest IMnemonicElement
		/// ancestor, which can appear more than once if several texts under it match.
		/// </summary>
		private IEnumerable<IMnemonicElement> FindMnemonicElements(Element element, char mnemonicChar)
		{
			if (element.IsVisible && element.IsEnabled)
			{
				TextElement ce;

				ce = element as TextElement;
				if (ce != null && ce.RenderStyle.HotkeyPrefix != HotkeyPrefix.None)
				{
					var content = ce.Text;

					if (content != null && Control.IsMnemonic(mnemonicChar, content))
					{
						var imnemonic = ce.GetParentOfType(typeof(IMnemonicElement)) as IMnemonicElement;

						if (imnemonic != null)
							yield return imnemonic;
					}
				}

				if (element.HasChildren)
				{
					foreach (Element c in element.Children)
					{
						var e = FindMnemonicElements(c, mnemonicChar).GetEnumerator();
						while (e.MoveNext())
							yield return e.Current;
					}
				}
			}
		}
		#endregion

	}

}
