/*
 * Groups a style with the cell condition flag and the selected and editing states it goes with.
 * The fields are public and set together by the constructor.
 */
namespace C1.Win.TrueDBGrid.Styles
{
    /// <summary>
    /// 指定的风格相关的元素
    /// </summary>
    internal class cacheStyle
    {
        public CellStyleFlag _condition;
        public Style _style;
        public bool _selected;
        public bool _editing;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="condition">修改单元格依赖的条件</param>
        /// <param name="style">应用风格</param>
        /// <param name="selected">单元格选择状态</param>
        /// <param name="editing">单元格正在编辑状态</param>
        public cacheStyle(CellStyleFlag condition, Style style, bool selected, bool editing = false)
        {
            _condition = condition;
            _style = style;
            _selected = selected;
            // Editing is false when the caller leaves it out.
            _editing = editing;
        }
    }
}
