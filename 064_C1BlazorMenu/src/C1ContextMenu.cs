/*
 * Renders a menu list inside a C1Popup that is anchored to a placement target, given either as an
 * element id or as a query, and opens that popup right after the first render. The popup instance
 * is captured while the content fragment is built, so _popup stays null until the first render has
 * run; IsOpen, CloseMenu and OnAfterRenderAsync all depend on that capture. The popup reports its
 * open state through a bool callback, which becomes the Opened or Closed event. CloseMenu raises a
 * cancelable Closing event first and closes the list and popup only when no handler cancels it.
 * PopupStyle, PlacementTarget and PlacementTargetQuery are kept in dependency properties and read
 * each time the popup fragment is built.
 */
using C1.Blazor.Core;
using C1.Blazor.Input;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace C1.Blazor.Menu
{
    [C1Control()]
    public class C1ContextMenu : C1MenuList
    {
        [Parameter]
        public EventHandler<CancelEventArgs> Closing { get; set; }

        [Parameter]
        public EventHandler Opened { get; set; }

        [Parameter]
        public EventHandler Closed { get; set; }

        /// <summary>
        /// Reports false while no popup has been captured yet, that is, before the first render.
        /// </summary>
        public bool IsOpen => _popup?.IsOpened() ?? false;

        [C1DependencyProperty]
        private C1Style _popupStyle;
        private C1Popup _popup;

        [C1DependencyProperty]
        public string _placementTarget;
        [C1DependencyProperty]
        public string _placementTargetQuery;

        public static readonly DependencyProperty PopupStyleProperty =
            DependencyPropertyEx.Register<C1ContextMenu, C1Style>(nameof(PopupStyle), null, null, (c, o, n) => { }, false);

        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyPropertyEx.Register<C1ContextMenu, string>(nameof(PlacementTarget), null, null, (c, o, n) => { }, false);

        public static readonly DependencyProperty PlacementTargetQueryProperty =
            DependencyPropertyEx.Register<C1ContextMenu, string>(nameof(PlacementTargetQuery), null, null, (c, o, n) => { }, false);

        [Parameter]
        public C1Style PopupStyle { get => (C1Style)GetValue(PopupStyleProperty); set => SetValue(PopupStyleProperty, value); }

        [Parameter]
        public string PlacementTarget { get => (string)GetValue(PlacementTargetProperty); set => SetValue(PlacementTargetProperty, value); }

        [Parameter]
        public string PlacementTargetQuery { get => (string)GetValue(PlacementTargetQueryProperty); set => SetValue(PlacementTargetQueryProperty, value); }

        /// <summary>
        /// On the first render the popup has just been captured. Waiting on AwaitInitialized before
        /// calling Open keeps Open from running before the popup has finished its own setup, so the
        /// menu is shown as soon as the component first appears.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await _popup.AwaitInitialized();
                _popup.Open();
            }



            await base.OnAfterRenderAsync(firstRender);
        }

        protected override RenderFragment GetContentFragment()
        {
            return builder =>
            {
                builder.OpenComponent<C1Popup>(20);
                builder.AddAttribute(21, "Class", "c1-context-menu c1-popup");
                // Click is in the open set but not in the close set; focus and keyboard click
                // appear in both.
                builder.AddAttribute(22, "OpenTrigger", PopupTrigger.Click | PopupTrigger.GotFocus | PopupTrigger.KeyboardClick);
                builder.AddAttribute(23, "CloseTrigger", PopupTrigger.GotFocus | PopupTrigger.KeyboardClick);
                builder.AddAttribute(24, "IsPosUpdated", false);
                builder.AddAttribute(25, "CloseOnPlacementTargetPositionChanged", true);
                // MinHeight 0 is set first and PopupStyle is merged over it, so a PopupStyle that
                // has its own MinHeight replaces the zero.
                var style = new C1Style() { MinHeight = 0 };
                style.Merge(PopupStyle);
                builder.AddAttribute(26, "Style",style);
                builder.AddAttribute(27, "Target", PlacementTarget);
                builder.AddAttribute(28, "TargetQuery", PlacementTargetQuery);
                // True raises Opened and false raises Closed, whatever caused the popup's state to
                // change.
                builder.AddAttribute(30, "IsPopupOpenChanged", EventCallback.Factory.Create<bool>(this, (openned) =>
                {
                    if (openned)
                    {
                        OnOpened(EventArgs.Empty);
                    }
                    else
                    {
                        OnClosed(EventArgs.Empty);
                    }
                }));

                builder.AddAttribute(40, "PopupContent", GetMenuPanelFragment());
                // Keeps the rendered popup instance so this class can open, close and query it
                // outside the render tree.
                builder.AddComponentReferenceCapture(41, r => { _popup = (C1Popup) r; });
                builder.CloseComponent();
            };
        }

       

        protected virtual void OnOpened(EventArgs e)
        {
            Opened?.Invoke(this, e);
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            Closing?.Invoke(this, e);
        }

        protected virtual void OnClosed(EventArgs e)
        {
            Closed?.Invoke(this, e);
        }

        /// <summary>
        /// Cancel starts false, so when no handler sets it the menu always closes. The base list is
        /// closed before the popup, and the popup close is skipped if no popup has been captured
        /// yet.
        /// </summary>
        internal override void CloseMenu()
        {
            CancelEventArgs e = new CancelEventArgs()
            {
                Cancel = false
            };
            OnClosing(e);
            if (!e.Cancel)
            {
                base.CloseMenu();

                if (_popup != null)
                {
                    _popup.Close();
                }
            }
        }

        bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }
        public C1ContextMenu()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Blazor.Core.LicenseManager.Validate();
        }

       

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                // Records that the first render has completed; Dispose clears the flag again.
                IsUIInitialized = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Does nothing when IsDisposed is already true, so the base disposal and the flag
            // reset are skipped on a repeated call.
            if (IsDisposed)
            {
                return;
            }

            base.Dispose(disposing);

            if (disposing && IsUIInitialized)
            {
                IsUIInitialized = false;
            }
        }

        /// <summary>
        /// These helpers route property storage through the DependencyProperty objects declared
        /// above, passing true on every set.
        /// </summary>
        void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }
    }
}
