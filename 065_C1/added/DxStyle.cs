using System;
using C1.Util.DX;
using XBitmap = C1.Util.DX.Direct2D.Bitmap;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// A named set of style values shared by the elements of one host (in no part, written from its subclasses
    /// DxScrollBar.Style, DxScrollViewer.Style and the viewer's style, and from DxStyleSet). Each kind of value is a
    /// table indexed by the subclass's enum: bitmaps and effects are device resources made on first use by their
    /// creators and dropped with the device; colors, floats and time spans are plain values, and setting one runs
    /// its update action and tells the style set to redraw.
    /// </summary>
    internal abstract class DxStyle
    {
        private DxStyleSet _styleSet;

        /// <summary>
        /// The set this style belongs to; joining a set initializes the style's values and creators.
        /// </summary>
        internal DxStyleSet StyleSet
        {
            get { return _styleSet; }
            set
            {
                bool first = _styleSet == null;
                _styleSet = value;
                if (first && value != null)
                    Initialize();
            }
        }

        internal IDxHostControl HostControl
        {
            get { return _styleSet != null ? _styleSet.HostControl : null; }
        }

        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Changes made between BeginUpdate and EndUpdate reach the host as one notice (see DxStyleSet).
        /// </summary>
        protected internal void BeginUpdate()
        {
            if (_styleSet != null)
                _styleSet.BeginUpdate();
        }

        protected internal void EndUpdate()
        {
            if (_styleSet != null)
                _styleSet.EndUpdate();
        }

        internal virtual Bitmaps GetBitmaps()
        {
            return null;
        }

        internal virtual Colors GetColors()
        {
            return null;
        }

        internal virtual Effects GetEffects()
        {
            return null;
        }

        internal virtual Floats GetFloats()
        {
            return null;
        }

        internal virtual TimeSpans GetTimeSpans()
        {
            return null;
        }

        internal virtual void DiscardDeviceResources()
        {
            var effects = GetEffects();
            if (effects != null)
                effects.DiscardAll();
            var bitmaps = GetBitmaps();
            if (bitmaps != null)
                bitmaps.DiscardAll();
        }

        internal virtual void DiscardDeviceIndependentResources()
        {
        }

        internal void NotifyChanged(DxStyleChangeAction action)
        {
            if (_styleSet != null)
                _styleSet.NotifyStyleChanged(action);
        }

        /// <summary>
        /// Values with an optional action run after each change.
        /// </summary>
        internal abstract class Values<T>
        {
            protected readonly DxStyle _style;
            protected readonly T[] _values;
            private readonly Action<DxStyle>[] _updateActions;

            protected Values(DxStyle style, int count)
            {
                _style = style;
                _values = new T[count];
                _updateActions = new Action<DxStyle>[count];
            }

            public int Count
            {
                get { return _values.Length; }
            }

            public T this[int index]
            {
                get { return _values[index]; }
                set
                {
                    if (Equals(_values[index], value))
                        return;
                    _values[index] = value;
                    var action = _updateActions[index];
                    if (action != null)
                        action(_style);
                    _style.NotifyChanged(DxStyleChangeAction.Invalidate);
                }
            }

            public void SetUpdateAction(int index, Action<DxStyle> action)
            {
                _updateActions[index] = action;
            }
        }

        internal class Colors : Values<ColorF>
        {
            public Colors(DxStyle style, int count) : base(style, count)
            {
            }
        }

        internal class Floats : Values<float>
        {
            public Floats(DxStyle style, int count) : base(style, count)
            {
            }
        }

        internal class TimeSpans : Values<TimeSpan>
        {
            public TimeSpans(DxStyle style, int count) : base(style, count)
            {
            }
        }

        /// <summary>
        /// Device resources made on first use by their creator (with the host control and the style); a resource
        /// dropped runs its reset action, so the resources made from it can be dropped too.
        /// </summary>
        internal abstract class Resources<T> where T : class, IDisposable
        {
            protected readonly DxStyle _style;
            private readonly T[] _items;
            private readonly Func<IDxHostControl, DxStyle, T>[] _creators;
            private readonly Action<DxStyle>[] _resetActions;

            protected Resources(DxStyle style, int count)
            {
                _style = style;
                _items = new T[count];
                _creators = new Func<IDxHostControl, DxStyle, T>[count];
                _resetActions = new Action<DxStyle>[count];
            }

            public T this[int index]
            {
                get
                {
                    T item = _items[index];
                    if (item == null)
                    {
                        var creator = _creators[index];
                        var hostControl = _style.HostControl;
                        if (creator != null && hostControl != null)
                            _items[index] = item = creator(hostControl, _style);
                    }
                    return item;
                }
            }

            public void SetCreator(int index, Func<IDxHostControl, DxStyle, T> creator)
            {
                _creators[index] = creator;
                Discard(index);
            }

            public void SetResetAction(int index, Action<DxStyle> action)
            {
                _resetActions[index] = action;
            }

            public void Discard(params int[] indices)
            {
                foreach (int index in indices)
                {
                    T item = _items[index];
                    if (item != null)
                    {
                        _items[index] = null;
                        item.Dispose();
                        var action = _resetActions[index];
                        if (action != null)
                            action(_style);
                    }
                }
            }

            internal void DiscardAll()
            {
                for (int i = 0; i < _items.Length; i++)
                    Discard(i);
            }
        }

        internal class Bitmaps : Resources<XBitmap>
        {
            public Bitmaps(DxStyle style, int count) : base(style, count)
            {
            }
        }

        internal class Effects : Resources<IEffect>
        {
            public Effects(DxStyle style, int count) : base(style, count)
            {
            }
        }
    }
}
