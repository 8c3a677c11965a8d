// Written for the build: types and namespaces the Core files use and no part holds.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace C1.WinUI.Primitives
{
    // Named by a using directive in HorizontalAlignmentEx.cs; no part declares a type in it.
}

namespace C1.Util.Localization
{
    // Named by a using directive in C1Button.cs; no part declares a type in it.
}

namespace C1.WinUI.Core
{
    /// <summary>
    /// Marks the controls whose values are kept in dependency properties.
    /// </summary>
    public interface IDependencyObject
    {
    }

    /// <summary>
    /// Specifies the type of pointer device for a touch event.
    /// </summary>
    public enum C1PointerDeviceType
    {
        Mouse,
        Touch,
        Pen,
    }

    /// <summary>
    /// Specifies whether a border is drawn inside, outside or along an element's bounding rectangle.
    /// </summary>
    public enum BorderAlignment
    {
        Inner,
        Center,
        Outer,
    }

    /// <summary>
    /// The translations a <see cref="C1DragHelper"/> reports; the rails lock a drag to the axis it starts along.
    /// </summary>
    [Flags]
    public enum C1DragHelperMode
    {
        TranslateX = 1,
        TranslateY = 2,
        TranslateXY = TranslateX | TranslateY,
        Inertia = 4,
        TranslateRailX = 8,
        TranslateRailY = 16,
    }

    /// <summary>
    /// The axis along which a drag started.
    /// </summary>
    internal enum C1DragDirection
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// HighLightAll is the zero value and thus the default mode.
    /// </summary>
    internal enum HighLightMode
    {
        HighLightAll,
        HighLightFirst,
        HighLightLast,
        /// <summary>The name the WinUI grid's full-text filter uses: every match of every part is highlighted.</summary>
        PasteHighlights = HighLightAll,
    }

    /// <summary>
    /// How a label breaks or trims text that does not fit.
    /// </summary>
    public enum LineBreakModeEx
    {
        NoWrap,
        WordWrap,
        CharacterWrap,
        TailTruncation,
        // The names the WinUI grid (163) uses for the same modes.
        Wrap = WordWrap,
        Clip = NoWrap,
        Truncate = TailTruncation,
        WordEllipsis = TailTruncation,
    }

    internal enum DeviceOrientation
    {
        Undefined,
        Landscape,
        Portrait
    }

    internal enum DeviceType
    {
        Phone,
        Desktop,
        Other
    }

    /// <summary>
    /// Collects the deferrals handed out by an <see cref="AsyncEventArgs"/> and waits for them.
    /// </summary>
    public sealed class AsyncEventArgsDeferralsAwaiter
    {
        private readonly List<Task> _pending = new List<Task>();

        internal AsyncEventArgsDeferral GetDeferral()
        {
            var deferral = new AsyncEventArgsDeferral();
            var tcs = new TaskCompletionSource<bool>();
            deferral.Completed += (s, e) => tcs.TrySetResult(true);
            lock (_pending)
                _pending.Add(tcs.Task);
            return deferral;
        }

        internal Task WaitDeferralsAsync()
        {
            lock (_pending)
                return Task.WhenAll(_pending.ToArray());
        }
    }
}
