/*
 * Handles mouse input on the ribbon or status bar design surface. A press selects the hovered item
 * unless it is already in the adorned selection, and a left press on a draggable item arms drag
 * checking. A double-click runs the designer's default action. A release ends a drag, opens
 * in-place text editing on an item that was already selected, or toggles a check box. While the
 * left button is held past the system drag size, drag mode starts: the item's original place is
 * recorded, Esc is rerouted, and each later move shifts the item live within its collections,
 * wrapped in Changing/Changed calls. StopDragMode puts Esc back and, on cancel, returns the item
 * to its recorded place, with ServiceHolder carrying the hover, drag and selection state between
 * handlers.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using C1.Framework;
using System.Windows.Forms.Design;

namespace C1.Win.C1Ribbon.Design
{
	internal class SelectionBehavior : Behavior
	{
		/// <summary>
		/// Shared designer state used by every handler: the hovered item, selection and menu
		/// services, drag flags, the view and change notification helpers.
		/// </summary>
		private ServiceHolder _sh;
		/// <summary>
		/// Point of the left press that armed drag checking; OnMouseMove measures the pointer's
		/// distance from it against SystemInformation.DragSize.
		/// </summary>
		private Point _mouseDownPoint;
		/// <summary>
		/// Esc command that was registered when the drag started; StopDragMode adds it back only if
		/// no KeyCancel command is present by then.
		/// </summary>
		private MenuCommand _oldKeyCancel;
		/// <summary>
		/// Created on the first drag and reused by later drags; routes Esc to OnKeyCancel.
		/// </summary>
		private MenuCommand _newKeyCancel;
		/// <summary>
		/// Owner and list recorded at drag start so a cancelled drag can reinsert the item; a tab
		/// drag records only _originalIndex and leaves these as they were.
		/// </summary>
		private IRibbonItem _originalOwner;
		private int _originalIndex;
		private ItemListType _originalListType;
		/// <summary>
		/// Set when a double-click ran a default action, so that the release after it neither ends
		/// a drag nor starts in-place editing.
		/// </summary>
		private bool _ignoreNextMouseUp;

		public SelectionBehavior(ServiceHolder sh)
		{
			_sh = sh;
		}

		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			IRibbonItem item = _sh.Hovering;
			((SelectionGlyph)g).JustSelected = null;
			if (item != null)
			{
				if ((button & MouseButtons.Left) == MouseButtons.Left
					|| (button & MouseButtons.Right) == MouseButtons.Right)
				{
					// Membership is checked by reference.
					bool isAdornedSelected = false;
					foreach (IRibbonItem ai in _sh.AdornedSelection)
					{
						if (ReferenceEquals(ai, item))
						{
							isAdornedSelected = true;
							break;
						}
					}
					if (!isAdornedSelected)
					{
						// The selection is cleared first, and ItemToAdorn and ItemToSelect are set
						// only for the second SetSelectedComponents call and reset right after it.
						_sh.SelectionService.SetSelectedComponents(new IComponent[] { }, SelectionTypes.Replace);
						_sh.ItemToAdorn = item;
						_sh.ItemToSelect = _sh.GetItemToSelect(item);
						_sh.SelectionService.SetSelectedComponents(new IComponent[] {(IComponent)_sh.ItemToSelect}, SelectionTypes.Replace);
						_sh.ItemToAdorn = null;
						_sh.ItemToSelect = null;
						((SelectionGlyph)g).JustSelected = item;
					}
				}
			}
			// Every press resets both drag flags; only a left press on a draggable item re-arms
			// drag checking.
			_sh.CheckForDragDrop = false;
			_sh.DragMode = false;
			if (ServiceHolder.EnableSmartDesigner
				&& (button & MouseButtons.Left) == MouseButtons.Left)
			{
				RibbonItem ri = item as RibbonItem;
				// Quick access toolbar items never qualify, other items need IsDraggable, and tabs
				// and groups always qualify here.
				if ((ri != null && !(ri._owner is RibbonQat) && ri.XRibbonElement.IsDraggable)
					|| item is RibbonTab
					|| item is RibbonGroup
				)
				{
					_mouseDownPoint = mouseLoc;
					_sh.CheckForDragDrop = true;
				}
			}
			return base.OnMouseDown(g, button, mouseLoc);
		}

		public override bool OnMouseDoubleClick(Glyph g, MouseButtons button, Point mouseLoc)
		{
			if ((button & MouseButtons.Left) == MouseButtons.Left)
			{
				// The cast through Component leaves c null when the item to select is not a
				// Component, so nothing runs.
				IComponent c = _sh.GetItemToSelect(_sh.Hovering) as Component;
				if (c != null && TypeDescriptor.GetDefaultEvent(c) != null)
				{
					ComponentDesigner d = _sh.DesignerHost.GetDesigner(c) as ComponentDesigner;
					if (d != null)
					{
						d.DoDefaultAction();
						_ignoreNextMouseUp = true;
					}
				}
			}
			return base.OnMouseDoubleClick(g, button, mouseLoc);
		}

		public override bool OnMouseUp(Glyph g, MouseButtons button)
		{
			if ((button & MouseButtons.Left) == MouseButtons.Left)
			{
				_sh.CheckForDragDrop = false;
				// Order matters: a release after a default action is swallowed first, then a drag
				// is committed, and only a plain click reaches the editing branch.
				if (_ignoreNextMouseUp)
				{
					_ignoreNextMouseUp = false;
				}
				else if (_sh.DragMode)
				{
					// Committing leaves the item where the live moves placed it; only Esc handling
					// and the drag flag are restored.
					StopDragMode(true);
				}
				else
				{
					IRibbonItem item = _sh.Hovering;
					// Editing starts only on a second click on an already adorned item, never on
					// the press that selected it.
					if (item != null
						&& !ReferenceEquals(item, ((SelectionGlyph)g).JustSelected)
						&& ServiceHolder.EnableSmartDesigner)
					{
						bool isAdornedSelected = false;
						for (int i = 0; i < _sh.AdornedSelection.Count; i++)
						{
							if (ReferenceEquals(_sh.AdornedSelection[i], item))
							{
								isAdornedSelected = true;
								break;
							}
						}
						if (isAdornedSelected)
						{
							Element elParent = _sh.Hovering.ThisElement;
							Rectangle rc;
							// When the hovered element resolves to a group button, no editing is
							// offered.
							if (!(_sh.TestForGroupButton(elParent) is XRibbonGroupButton))
							{
								if (elParent is XRibbonTab)
								{
									XRibbonTab xt = (XRibbonTab)elParent;
									// Tab text is edited only while the cursor is over the label
									// and the label is visible.
									if (_sh.IsCursorInTabLabel(xt)
										&& xt.TextElement.Visible)
									{
										rc = _sh.XView.GetBounds(xt.TextElement);
										_sh.ShowInplaceForm("Text", rc, RibbonUtil.GetFont(xt.RibbonItem));
									}
								}
								else if (elParent is XRibbonContextualTabGroup)
								{
									XRibbonContextualTabGroup xcg = (XRibbonContextualTabGroup)elParent;
									if (_sh.IsCursorInTabGroupLabel(xcg)
										&& xcg.TextElement.Visible)
									{
										rc = _sh.XView.GetBounds(xcg.TextElement);
										_sh.ShowInplaceForm("Text", rc, RibbonUtil.GetFont(xcg.RibbonItem));
									}
								}
								else if (elParent is XRibbonGroup)
								{
									XRibbonGroup xg = (XRibbonGroup)elParent;
									if (_sh.IsCursorInGroupLabel(xg))
									{
										rc = _sh.XView.GetBounds(xg.LabelElement);
										_sh.ShowInplaceForm("Text", rc, RibbonUtil.GetFont(xg.RibbonItem));
									}
								}
								else if (elParent is XRibbonElement)
								{
									XRibbonElement xe = (XRibbonElement)elParent;
									if (_sh.IsCursorInTextRect(xe))
									{
										// Wrapped text is unwrapped before the text rectangle is
										// measured for the editor.
										if (xe is XRibbonButton)
										{
											((XRibbonButton)xe).UnwrapText();
										}
										else if (xe is XRibbonMenu)
										{
											((XRibbonMenu)xe).UnwrapText();
										}
										else if (xe is XRibbonGallery)
										{
											((XRibbonGallery)xe).UnwrapText();
										}
										else if (xe is XRibbonSplitButton)
										{
											((XRibbonSplitButton)xe).UnwrapText();
										}
										// Pending messages are processed here so that GetTextRect
										// reads the bounds after the unwrap.
										Application.DoEvents();
										rc = xe.GetTextRect(_sh.XView);
										_sh.ShowInplaceForm("Text", rc, xe.GetTextFont());
									}
									else if (_sh.IsCursorInLabelRect(xe))
									{
										rc = xe.GetLabelRect(_sh.XView);
										_sh.ShowInplaceForm("Label", rc, xe.GetLabelFont());
									}
									else if (_sh.IsCursorInCheckBox(xe))
									{
										// The cast assumes the hovered item is a RibbonCheckBox
										// whenever the cursor is over a check box area; the toggle
										// goes through the property descriptor instead of
										// assigning Checked directly.
										RibbonCheckBox cb = (RibbonCheckBox)_sh.Hovering;
										PropertyDescriptor pdChecked = _sh.GetDescriptor(cb, "Checked");
										pdChecked.SetValue(cb, !cb.Checked);
									}
								}
							}
						}
					}
				}
			}
			((SelectionGlyph)g).JustSelected = null;
			return base.OnMouseUp(g, button);
		}

		public override bool OnMouseLeave(Glyph g)
		{
			_sh.SetDropDownOwner(null);
			return base.OnMouseLeave(g);
		}

		public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
		{
			IRibbonItem item = _sh.Hovering;
			// The status bar itself is neither dragged nor tested for drop-down spots.
			if (item == null || item is C1StatusBar)
			{
				return base.OnMouseMove(g, button, mouseLoc);
			}
			Element testElement = _sh.TestForGroupButton(item.ThisElement);
			// Without the left button, the drop-down owner is the hovered drop-down element only
			// while the cursor is on its drop-down spot, otherwise null.
			if ((button & MouseButtons.Left) != MouseButtons.Left)
			{
				XRibbonDropDownBase ddb = testElement as XRibbonDropDownBase;
				if (!_sh.IsCursorInDropDownSpot(ddb))
				{
					ddb = null;
				}
				_sh.SetDropDownOwner(ddb);
			}
			else
			{
				_sh.SetDropDownOwner(null);

				XView xv = _sh.XView;
				if (_sh.CheckForDragDrop)
				{
					PropertyDescriptor pdOrigin = null;
					PropertyDescriptor pdTarget = null;
					RibbonItem dragItem = item as RibbonItem;
					if (!_sh.DragMode)
					{
						// Same test as in OnMouseDown, except that tabs inside a contextual tab
						// group cannot start a drag.
						if (dragItem != null && !(dragItem._owner is RibbonQat) && dragItem.XRibbonElement.IsDraggable
							|| item is RibbonTab && !(item.Owner is RibbonContextualTabGroup)
							|| item is RibbonGroup)
						{
							Size ds = SystemInformation.DragSize;
							// With a 4x4 drag size and a press at (100,50), a move to (103,54)
							// starts the drag because the Y distance reaches 4.
							if (Math.Abs(mouseLoc.X - _mouseDownPoint.X) >= ds.Width
								|| Math.Abs(mouseLoc.Y - _mouseDownPoint.Y) >= ds.Height)
							{
								//close adorned selection floating menu when start dragging
								_sh.RibbonDesigner.HideMainFloatie();
								// start drag mode
								//hijack Esc key
								IMenuCommandService mcs = _sh.MenuService;
								// The current Esc command is saved and replaced so Esc cancels the
								// drag through OnKeyCancel.
								_oldKeyCancel = mcs.FindCommand(MenuCommands.KeyCancel);
								if (_newKeyCancel == null)
								{
									_newKeyCancel = new MenuCommand(new EventHandler(OnKeyCancel), MenuCommands.KeyCancel);
								}
								if (_oldKeyCancel != null)
								{
									mcs.RemoveCommand(_oldKeyCancel);
								}
								mcs.AddCommand(_newKeyCancel);

								// This cast assumes the control being designed is a C1Ribbon
								// whenever a tab is dragged.
								if (item is RibbonTab)
								{
									_originalIndex = ((C1Ribbon)xv).Tabs.IndexOf((RibbonTab)item);
								}
								else if (item is RibbonGroup)
								{
									RibbonGroup g2 = (RibbonGroup)item;
									RibbonTab rTab = g2.TabDirect;
									_originalOwner = rTab;
									_originalIndex = rTab.Groups.IndexOfRef(g2);
								}
								else if (item is RibbonItem)
								{
									_originalOwner = ((RibbonItem)item)._owner;
									_originalListType = ItemListType.Items;
									RibbonItemCollection items = (RibbonItemCollection)_originalOwner.GetItems(ItemListType.Items);
									_originalIndex = items.IndexOfRef(dragItem);
									// A status bar item missing from Items gives -1 and is looked
									// up again in RightPaneItems.
									if (_originalIndex < 0 && _originalOwner is C1StatusBar)
									{
										_originalListType = ItemListType.RightPaneItems;
										items = (RibbonItemCollection)_originalOwner.GetItems(ItemListType.RightPaneItems);
										_originalIndex = items.IndexOfRef(dragItem);
									}
								}
								_sh.DragMode = true;
							}
						}
					}
					// Runs on the move that started drag mode and on every move after it, so the
					// item follows the pointer live.
					if (_sh.DragMode)
					{
						Point ptAdorner = _sh.ControlToAdornerOffset;
						// Converts adorner coordinates to view coordinates; with an offset of
						// (10,20), a pointer at (110,45) tests the view at (100,25).
						Point xvPoint = new Point(mouseLoc.X - ptAdorner.X, mouseLoc.Y - ptAdorner.Y);
						Element xel = xv.HitTest(xvPoint);
						// Climbs from the hit element to the nearest IRibbonElement ancestor to
						// find the ribbon item under the pointer.
						for (; xel != null && !(xel is IRibbonElement); xel = xel.Parent) ;
						IRibbonItem itemTarget = xel != null ? ((IRibbonElement)xel).RibbonItem : null;

						C1StatusBar sb = _sh.RibbonControl as C1StatusBar;
						if (sb != null && dragItem != null)
						{
							IRibbonItem targetOwner = null;
							ItemListType targetListType = ItemListType.Items;
							int targetCollectionIndex = 0;
							// Over an empty pane area, the item is appended to that pane, but only
							// if it is not already in it; otherwise targetOwner stays null and
							// nothing moves.
							if (itemTarget == null || itemTarget.Owner == null)
							{
								Rectangle rectLeftPane = sb.GetBounds(sb.XStatusBar.LeftPaneArea);
								if (rectLeftPane.Contains(xvPoint))
								{
									if (sb.LeftPaneItems.IndexOfRef(dragItem) < 0)
									{
										targetOwner = sb;
										// With three left pane items, the insert index is 3, the
										// end of the list.
										targetCollectionIndex = sb.LeftPaneItems.Count;
									}
								}
								else
								{
									Rectangle rectRightPane = sb.GetBounds(sb.XStatusBar.RightPaneArea);
									if (rectRightPane.Contains(xvPoint))
									{
										if (sb.RightPaneItems.IndexOfRef(dragItem) < 0)
										{
											targetOwner = sb;
											targetListType = ItemListType.RightPaneItems;
											targetCollectionIndex = sb.RightPaneItems.Count;
										}
									}
								}
							}
							else if (itemTarget is RibbonItem)
							{
								RibbonItem ri = (RibbonItem)itemTarget;
								targetOwner = itemTarget.Owner;
								RibbonItemCollectionBase item_s = targetOwner.GetItems(ItemListType.Items);
								int index = item_s.IndexOfRef(ri);
								if (index >= 0)
								{
									targetCollectionIndex = index;
								}
								else
								{
									item_s = targetOwner.GetItems(ItemListType.RightPaneItems);
									index = item_s.IndexOfRef(ri);
									if (index >= 0)
									{
										targetListType = ItemListType.RightPaneItems;
										targetCollectionIndex = index;
									}
									else
									{
										targetOwner = null;
									}
								}
							}
							// A drop is accepted on the status bar or on an owning item whose
							// element accepts the dragged element.
							if (targetOwner is C1StatusBar
								|| (targetOwner is RibbonItem
								&& ((RibbonItem)targetOwner).XRibbonElement.CanAcceptDrop(dragItem.XRibbonElement)))
							{
								IRibbonItem originOwner = dragItem._owner;
								ItemListType originListType = ItemListType.Items;
								int originCollectionIndex = 0;
								// The origin lookup mirrors the target lookup; if the item is in
								// neither list, the index stays -1 and the move is skipped below.
								RibbonItemCollectionBase xItem_s = originOwner.GetItems(ItemListType.Items);
								originCollectionIndex = xItem_s.IndexOfRef(dragItem);
								if (originCollectionIndex < 0)
								{
									xItem_s = originOwner.GetItems(ItemListType.RightPaneItems);
									originCollectionIndex = xItem_s.IndexOfRef(dragItem);
									if (originCollectionIndex >= 0)
									{
										originListType = ItemListType.RightPaneItems;
									}
								}
								// Nothing happens while the pointer stays over the item's current
								// position, so repeated moves over one spot do not repeat the
								// change.
								if (!ReferenceEquals(originOwner, targetOwner) || originCollectionIndex != targetCollectionIndex || originListType != targetListType)
								{
									// Status bar lists map to the LeftPaneItems and RightPaneItems
									// properties and other owners map only to Items; a right pane
									// list on any other owner gets no descriptor, so the move is
									// skipped.
									if (ReferenceEquals(originOwner, sb))
									{
										pdOrigin = _sh.GetDescriptor(sb, originListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems");
									}
									else if (originListType == ItemListType.Items)
									{
										pdOrigin = _sh.GetDescriptor((Component)originOwner, "Items");
									}

									if (ReferenceEquals(targetOwner, sb))
									{
										pdTarget = _sh.GetDescriptor(sb, targetListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems");
									}
									else if (targetListType == ItemListType.Items)
									{
										pdTarget = _sh.GetDescriptor((Component)targetOwner, "Items");
									}
									if (originCollectionIndex >= 0 && pdOrigin != null && pdTarget != null)
									{
										// If the change is refused, the move is abandoned and the
										// event is reported as handled.
										if (!_sh.Changing((Component)originOwner, pdOrigin))
											return true;
										xItem_s.HoldQatItems = true;
										xItem_s.RemoveAt(originCollectionIndex);
										xItem_s.HoldQatItems = false;
										// The index is not adjusted after removal: in [A,B,C,D],
										// dragging B over D removes it to give [A,C,D] and inserts
										// at 3, giving [A,C,D,B]; dragging D over B gives
										// [A,D,B,C].
										if (!ReferenceEquals(originOwner, targetOwner) || originListType != targetListType)
										{
											_sh.Changed((Component)originOwner, pdOrigin);
											_sh.Changing((Component)targetOwner, pdTarget);
											xItem_s = targetOwner.GetItems(targetListType);
										}
										xItem_s.Insert(targetCollectionIndex, dragItem);
										_sh.Changed((Component)targetOwner, pdTarget);
									}
								}
							}
						}
						else if (itemTarget is RibbonTab
							&& !(itemTarget.Owner is RibbonContextualTabGroup))
						{
							RibbonTab rTab = (RibbonTab)itemTarget;
							// The target index is read before removal, so in [T0,T1,T2], dragging
							// T0 over T2 gives [T1,T2,T0].
							if (item is RibbonTab && !ReferenceEquals(itemTarget, item))
							{
								// rearrange the tabs
								RibbonTabCollection tabs = ((C1Ribbon)xv).Tabs;
								int index = tabs.IndexOf(rTab);
								// A refused change abandons the reorder and reports the event as
								// handled.
								if (!_sh.ControlChanging("Tabs"))
									return true;
								tabs.HoldQatItems = true;
								tabs.Remove((RibbonTab)item);
								tabs.Insert(index, (RibbonTab)item);
								tabs.HoldQatItems = false;
								_sh.ControlChanged("Tabs");
							}
							else
							{
								// make it current tab
								((C1Ribbon)xv).SelectedTab = rTab;
								// Any other item over a tab makes that tab current, and a group
								// over a tab with no groups is appended to it.
								if (item is RibbonGroup && rTab.Groups.Count == 0)
								{
									// move a group to empty group list of target tab
									RibbonGroup rGroup = (RibbonGroup)item;
									RibbonTab rTabOld = rGroup.TabDirect;
									pdOrigin = _sh.GetDescriptor(rTabOld, "Groups");
									pdTarget = _sh.GetDescriptor(rTab, "Groups");
									if (pdOrigin != null && pdTarget != null)
									{
										if (!_sh.Changing(rTabOld, pdOrigin))
											return true;
										rTabOld.Groups.HoldQatItems = true;
										rTabOld.Groups.RemoveRef(rGroup);
										rTabOld.Groups.HoldQatItems = false;
										_sh.Changed(rTabOld, pdOrigin);
										_sh.Changing(rTab, pdTarget);
										rTab.Groups.Add(rGroup);
										_sh.Changed(rTab, pdTarget);
									}
								}
							}
						}
						else
						{
							// For a group, the target is climbed through owning items until the
							// enclosing group is reached.
							if (item is RibbonGroup)
							{
								// rearrange groups of same tab
								// find right RibbonGroup
								while (itemTarget is RibbonItem)
									itemTarget = ((RibbonItem)itemTarget)._owner;

								RibbonGroup rgTarget = itemTarget as RibbonGroup;
								if (rgTarget != null && !ReferenceEquals(itemTarget, item))
								{
									RibbonTab rTabOrg = rgTarget.TabDirect;
									int index = rTabOrg.Groups.IndexOfRef(rgTarget);
									RibbonGroup rgOrg = (RibbonGroup)item;
									RibbonTab rTabOld = rgOrg.TabDirect;
									pdOrigin = _sh.GetDescriptor(rTabOld, "Groups");
									pdTarget = _sh.GetDescriptor(rTabOrg, "Groups");
									if (pdOrigin != null && pdTarget != null)
									{
										if (!_sh.Changing(rTabOld, pdOrigin))
											return true;
										// The target tab gets its own Changing and Changed calls
										// only when it differs from the source tab, and both
										// Changed calls follow the move.
										if (!ReferenceEquals(rTabOrg, rTabOld))
										{
											_sh.Changing(rTabOrg, pdTarget);
										}
										rTabOld.Groups.HoldQatItems = true;
										rTabOld.Groups.RemoveRef(rgOrg);
										rTabOld.Groups.HoldQatItems = false;
										rTabOrg.Groups.Insert(index, rgOrg);
										_sh.Changed(rTabOld, pdOrigin);
										if (!ReferenceEquals(rTabOrg, rTabOld))
										{
											_sh.Changed(rTabOrg, pdTarget);
										}
									}
								}
							}
							else if (dragItem != null && itemTarget is RibbonItem && !ReferenceEquals(itemTarget, item))
							{
								RibbonItem ri = (RibbonItem)itemTarget;
								IRibbonItem owner = ri._owner;
								// A toolbar is placed among outermost items: the target climbs
								// until its owner is no longer an item, so a toolbar never lands
								// inside nested items.
								if (item is RibbonToolBar)
								{
									while (owner is RibbonItem)
									{
										ri = (RibbonItem)owner;
										owner = ri._owner;
									}
								}
								// The drop needs a group owner or an owning item whose element
								// accepts the dragged element.
								if (owner is RibbonGroup || (owner is RibbonItem 
									&& ((RibbonItem)owner).XRibbonElement.CanAcceptDrop(dragItem.XRibbonElement)))
								{
									RibbonItemCollection items = (RibbonItemCollection)owner.GetItems(ItemListType.Items);
									int index = items.IndexOfRef(ri);
									IRibbonItem ownerDrag = dragItem._owner;
									pdOrigin = _sh.GetDescriptor((Component)ownerDrag, "Items");
									pdTarget = _sh.GetDescriptor((Component)owner, "Items");
									if (pdOrigin != null && pdTarget != null)
									{
										if (!_sh.Changing((Component)ownerDrag, pdOrigin))
											return true;
										items = (RibbonItemCollection)ownerDrag.GetItems(ItemListType.Items);
										items.HoldQatItems = true;
										items.RemoveRef(dragItem);
										items.HoldQatItems = false;
										if (!ReferenceEquals(ownerDrag, owner))
										{
											_sh.Changed((Component)ownerDrag, pdOrigin);
											_sh.Changing((Component)owner, pdTarget);
											items = (RibbonItemCollection)owner.GetItems(ItemListType.Items);
										}
										items.Insert(index, dragItem);
										_sh.Changed((Component)owner, pdTarget);
									}
								}
							}
							else if (dragItem != null && itemTarget is RibbonGroup)
							{
								RibbonGroup g2 = (RibbonGroup)itemTarget;
								// Items go into a group directly only when it is empty; a
								// non-empty group takes drops through its items instead.
								if (g2.Items.Count == 0)
								{
									// move a RibbonItem or RibbonToolBar to empty group list of target RibbonGroup
									IRibbonItem owner = dragItem._owner;
									pdOrigin = _sh.GetDescriptor((Component)owner, "Items");
									pdTarget = _sh.GetDescriptor(g2, "Items");
									if (pdOrigin != null && pdTarget != null)
									{
										if (!_sh.Changing((Component)owner, pdOrigin))
											return true;
										RibbonItemCollection items = (RibbonItemCollection)owner.GetItems(ItemListType.Items);
										items.HoldQatItems = true;
										items.RemoveRef(dragItem);
										items.HoldQatItems = false;
										_sh.Changed((Component)owner, pdOrigin);
										_sh.Changing(g2, pdTarget);
										g2.Items.Add(dragItem);
										_sh.Changed(g2, pdTarget);
									}
								}
							}
						}
					}
				}
			}
			return base.OnMouseMove(g, button, mouseLoc);
		}

		/// <summary>
		/// Esc during a drag reverts the item to where it was when the drag started.
		/// </summary>
		private void OnKeyCancel(object sender, EventArgs e)
		{
			StopDragMode(false);
		}

		private void StopDragMode(bool commit)
		{
			IMenuCommandService mcs = _sh.MenuService;
			// The Esc command that was replaced at drag start is added back only if no other
			// KeyCancel command is registered now.
			mcs.RemoveCommand(_newKeyCancel);
			if (_oldKeyCancel != null && mcs.FindCommand(MenuCommands.KeyCancel) == null)
			{
				mcs.AddCommand(_oldKeyCancel);
			}
			if (!commit)
			{
				XView xv = _sh.XView;
				// The item to restore is read from Hovering, and its current position is compared
				// with the recorded one.
				IRibbonItem item = _sh.Hovering;
				int index;
				PropertyDescriptor pdOrigin = null;
				PropertyDescriptor pdTarget = null;

				C1StatusBar sb = _sh.RibbonControl as C1StatusBar;
				if (sb != null)
				{
					// The cast assumes a RibbonItem is hovered whenever the status bar is being
					// designed.
					RibbonItem ri = (RibbonItem)item;
					IRibbonItem ownerNew = ri._owner;
					ItemListType xitNew = ItemListType.Items;
					int indexNew = 0;
					RibbonItemCollectionBase items = ownerNew.GetItems(ItemListType.Items);
					indexNew = items.IndexOfRef(ri);
					if (indexNew < 0)
					{
						items = ownerNew.GetItems(ItemListType.RightPaneItems);
						indexNew = items.IndexOfRef(ri);
						if (indexNew >= 0)
						{
							xitNew = ItemListType.RightPaneItems;
						}
					}
					// Because && binds tighter than ||, a list type difference alone counts only
					// when both indices are non-negative.
					if (!ReferenceEquals(ownerNew, _originalOwner) || indexNew != _originalIndex
						|| xitNew != _originalListType && indexNew >= 0 && _originalIndex >= 0)
					{
						if (ReferenceEquals(ownerNew, sb))
						{
							pdTarget = _sh.GetDescriptor(sb, xitNew == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems");
						}
						else if (xitNew == ItemListType.Items)
						{
							pdTarget = _sh.GetDescriptor((Component)ownerNew, "Items");
						}
						if (ReferenceEquals(_originalOwner, sb))
						{
							pdOrigin = _sh.GetDescriptor(sb, _originalListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems");
						}
						else if (_originalListType == ItemListType.Items)
						{
							pdOrigin = _sh.GetDescriptor((Component)_originalOwner, "Items");
						}
						if (pdOrigin != null && pdTarget != null)
						{
							_sh.Changing((Component)ownerNew, pdTarget);
							items.HoldQatItems = true;
							items.RemoveAt(indexNew);
							items.HoldQatItems = false;
							if (!ReferenceEquals(ownerNew, _originalOwner) || xitNew != _originalListType)
							{
								_sh.Changed((Component)ownerNew, pdTarget);
								_sh.Changing((Component)_originalOwner, pdOrigin);
								items = _originalOwner.GetItems(_originalListType);
							}
							items.Insert(_originalIndex, ri);
							_sh.Changed((Component)_originalOwner, pdOrigin);
						}
					}
				}
				else if (item is RibbonTab)
				{
					// The tab is moved from its current index back to the recorded one.
					RibbonTabCollection tabs = ((C1Ribbon)xv).Tabs;
					index = tabs.IndexOf((RibbonTab)item);
					if (index != _originalIndex)
					{
						if (!_sh.ControlChanging("Tabs"))
							return;
						tabs.HoldQatItems = true;
						tabs.RemoveAt(index);
						tabs.Insert(_originalIndex, (RibbonTab)item);
						tabs.HoldQatItems = false;
						_sh.ControlChanged("Tabs");
					}
				}
				else if (item is RibbonGroup)
				{
					RibbonGroup g = (RibbonGroup)item;
					RibbonTab rTab = g.TabDirect;
					// The recorded owner of a group drag is always a tab.
					RibbonTab rOld = (RibbonTab)_originalOwner;
					index = rTab.Groups.IndexOfRef(g);
					if (!ReferenceEquals(rTab, rOld) || index != _originalIndex)
					{
						pdOrigin = _sh.GetDescriptor(rTab, "Groups");
						pdTarget = _sh.GetDescriptor(rOld, "Groups");
						if (pdOrigin != null && pdTarget != null)
						{
							if (!_sh.Changing(rTab, pdOrigin))
								return;
							if (!ReferenceEquals(rTab, rOld))
							{
								_sh.Changing(rOld, pdTarget);
							}
							rTab.Groups.HoldQatItems = true;
							rTab.Groups.RemoveAt(index);
							rTab.Groups.HoldQatItems = false;
							rOld.Groups.Insert(_originalIndex, g);
							_sh.Changed(rTab, pdOrigin);
							if (!ReferenceEquals(rTab, rOld))
							{
								_sh.Changed(rOld, pdTarget);
							}
						}
					}
				}
				else if (item is RibbonItem)
				{
					RibbonItem ri = (RibbonItem)item;
					IRibbonItem owner = ri._owner;
					RibbonItemCollection items = (RibbonItemCollection)owner.GetItems(ItemListType.Items);
					index = items.IndexOfRef(ri);
					// The item is moved back when its owner or its index differs from the recorded
					// values.
					if (!ReferenceEquals(owner, _originalOwner) || index != _originalIndex)
					{
						pdOrigin = _sh.GetDescriptor((Component)owner, "Items");
						pdTarget = _sh.GetDescriptor((Component)_originalOwner, "Items");
						if (pdOrigin != null && pdTarget != null)
						{
							_sh.Changing((Component)owner, pdOrigin);
							items.HoldQatItems = true;
							items.RemoveAt(index);
							items.HoldQatItems = false;
							if (!ReferenceEquals(owner, _originalOwner))
							{
								_sh.Changed((Component)owner, pdOrigin);
								_sh.Changing((Component)_originalOwner, pdTarget);
								items = (RibbonItemCollection)_originalOwner.GetItems(ItemListType.Items);
							}
							items.Insert(_originalIndex, ri);
							_sh.Changed((Component)_originalOwner, pdTarget);
						}
					}
				}
			}
			// Drag mode ends here once Esc handling is restored and any revert has run.
			_sh.DragMode = false;
		}
	}
}
