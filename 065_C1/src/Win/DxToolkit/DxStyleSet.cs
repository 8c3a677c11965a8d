/*
 * Caches styles by name for a host control and forwards style change notifications to it, batching
 * them between BeginUpdate and EndUpdate. Notifications raised during an update are reduced to the
 * largest action seen, and the host hears of it once, when the outermost EndUpdate runs. The two
 * discard methods pass resource release requests on to each cached style that is not null.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.DxToolkit
{
    internal class DxStyleSet
    {
        private IDxHostControl _hostControl;
        private DxStyleChangeAction _lastAction;
        private int _updating;
        private List<DxStyle> _styles = new List<DxStyle>();
        private Dictionary<string, int> _styleMap = new Dictionary<string, int>();

        internal DxStyleSet(IDxHostControl hostControl)
        {
            _hostControl = hostControl;
        }

        internal IDxHostControl HostControl
        {
            get { return _hostControl; }
        }

        /// <summary>
        /// Calls nest; only the outermost call resets the recorded action.
        /// </summary>
        public void BeginUpdate()
        {
            if (_updating == 0)
            {
                _lastAction = DxStyleChangeAction.None;
            }
            _updating++;
        }

        /// <summary>
        /// Example: BeginUpdate twice, then a smaller and a larger action, then EndUpdate twice;
        /// the first EndUpdate only decrements, the second reports the larger action once. Calling
        /// it with no open update does nothing.
        /// </summary>
        public void EndUpdate()
        {
            if (_updating > 1)
            {
                _updating--;
                return;
            }
            if (_updating != 0)
            {
                _updating = 0;
                if (_lastAction > DxStyleChangeAction.None)
                {
                    _hostControl.OnStyleSetChanged(_lastAction);
                }
            }
        }

        internal void NotifyStyleChanged(DxStyleChangeAction action)
        {
            if (_updating == 0)
            {
                if (action > DxStyleChangeAction.None)
                {
                    _hostControl.OnStyleSetChanged(action);
                    return;
                }
            }
            else if (_lastAction < action)
            {
                // Keeps the larger action by enum order, so a later smaller change cannot replace
                // an earlier larger one.
                _lastAction = action;
            }
        }

        internal void DiscardDeviceIndependentResources()
        {
            for (int i = _styles.Count - 1; i >= 0; i--)
            {
                DxStyle style = _styles[i];
                if (style != null)
                {
                    style.DiscardDeviceIndependentResources();
                }
            }
        }

        internal void DiscardDeviceResources()
        {
            for (int i = _styles.Count - 1; i >= 0; i--)
            {
                DxStyle style = _styles[i];
                if (style != null)
                {
                    style.DiscardDeviceResources();
                }
            }
        }

        /// <summary>
        /// The creator runs only on the first request for a name; later calls return the cached
        /// instance, and each new style gets this set as its StyleSet.
        /// </summary>
        internal DxStyle GetStyle(string styleName, Func<DxStyle> styleCreator)
        {
            int index;
            if (_styleMap.TryGetValue(styleName, out index))
            {
                return _styles[index];
            }
            DxStyle style = styleCreator();
            index = _styles.Count;
            _styles.Add(style);
            _styleMap.Add(styleName, index);
            style.StyleSet = this;
            return style;
        }
    }
}
