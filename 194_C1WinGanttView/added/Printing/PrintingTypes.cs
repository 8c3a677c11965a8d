// Types of the Gantt view's printing that stand in no part, written from their callers. Printing
// goes through the document engine, loaded by reflection (C1PrintingHelper); these are the
// values the printer passes around.
using System;
using System.Reflection;

namespace C1.Win.GanttView.C1Scheduler
{
    // Named by using directives of the printing forms; no part declares a type in it.
}

namespace C1.Win.GanttView.Tasks
{
    // Named by a using directive of the printer; no part declares a type in it.
}

namespace C1.Win.GanttView.Printing
{
    /// <summary>
    /// The edges of a printed cell that border the printed table.
    /// </summary>
    [Flags]
    internal enum EdgeEnum
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8
    }

    /// <summary>
    /// Where a cell's image stands beside its text.
    /// </summary>
    internal enum ImageOn
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>
    /// A horizontal and a vertical text alignment of the document engine.
    /// </summary>
    internal class TextAlignInfo
    {
        public TextAlignInfo(AlignHorzEnum horz, AlignVertEnum vert)
        {
            Horz = horz;
            Vert = vert;
        }

        public AlignHorzEnum Horz { get; private set; }

        public AlignVertEnum Vert { get; private set; }
    }

    /// <summary>
    /// A horizontal and a vertical image alignment of the document engine.
    /// </summary>
    internal class ImageAlignInfo
    {
        public ImageAlignInfo(ImageAlignHorzEnum horz, ImageAlignVertEnum vert)
        {
            Horz = horz;
            Vert = vert;
        }

        public ImageAlignHorzEnum Horz { get; private set; }

        public ImageAlignVertEnum Vert { get; private set; }
    }

    /// <summary>
    /// The progress of a long operation of the document engine (generating or printing).
    /// </summary>
    internal class LongOperationEventArgs : EventArgs
    {
        public LongOperationEventArgs(double complete, bool canCancel)
        {
            Complete = complete;
            CanCancel = canCancel;
        }

        /// <summary>The part done, from 0 to 1.</summary>
        public double Complete { get; private set; }

        /// <summary>Whether the operation can be cancelled.</summary>
        public bool CanCancel { get; private set; }

        /// <summary>Set to cancel the operation.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Handles the progress of a long operation of the document engine.
    /// </summary>
    internal delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);

    /// <summary>
    /// A tag (a named value) of a print style's document, read through reflection from the
    /// document engine's tag object.
    /// </summary>
    internal class TagInfo
    {
        private object _tag;

        public TagInfo(object tag)
        {
            _tag = tag;
        }

        /// <summary>The tag's name.</summary>
        public string Name
        {
            get { return (string)GetProperty("Name"); }
        }

        /// <summary>The type of the tag's value.</summary>
        public Type Type
        {
            get { return GetProperty("Type") as Type; }
        }

        /// <summary>The tag's value.</summary>
        public object Value
        {
            get { return GetProperty("Value"); }
            set
            {
                PropertyInfo pi = _tag.GetType().GetProperty("Value");
                pi.SetValue(_tag, value, null);
            }
        }

        /// <summary>The document engine's tag object.</summary>
        internal object NativeTag
        {
            get { return _tag; }
        }

        /// <summary>
        /// Takes the engine's tag object of another tag of the same name and type (a new
        /// document of the style), keeping this tag's value.
        /// </summary>
        internal void RefreshNativeTagReference(TagInfo other)
        {
            object value = Value;
            _tag = other._tag;
            Value = value;
        }

        private object GetProperty(string name)
        {
            PropertyInfo pi = _tag.GetType().GetProperty(name);
            return pi != null ? pi.GetValue(_tag, null) : null;
        }
    }
}
