// The toolbox item class the ribbon's and status bar's [ToolboxItem] name; in no part. Written as the grid's
// LegacyItem (204_C1/added/core/Toolbox.cs): a plain toolbox item of the control.
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace C1.Win.Util.Toolbox
{
    /// <summary>Toolbox item of a control of the classic (C1Themes) edition.</summary>
    [Serializable]
    internal class ClassicItem : ToolboxItem
    {
        public ClassicItem() { }
        public ClassicItem(Type toolType) : base(toolType) { }
        protected ClassicItem(SerializationInfo info, StreamingContext context) { Deserialize(info, context); }
    }
}
