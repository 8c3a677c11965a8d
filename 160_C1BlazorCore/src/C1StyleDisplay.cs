namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies whether an element is treated as a block or inline element 
    /// and the layout used for its children, such as flow layout, grid layout or flex layout.
    /// </summary>
    public enum C1StyleDisplay
    {
        /// <summary>
        /// The element generates one or more inline boxes.
        /// </summary>
        Inline,

        /// <summary>
        /// The element generates a block box.
        /// </summary>
        Block,

        /// <summary>
        /// The element itself generates no box; its children are displayed in its place.
        /// </summary>
        Contents,

        /// <summary>
        /// The element behaves like a block element and lays out its content as flex layout.
        /// </summary>
        Flex,

        /// <summary>
        /// The element behaves like a block element and lays out its content as grid layout.
        /// </summary>
        Grid,

        /// <summary>
        /// The element generates a block box that flows like an inline box.
        /// </summary>
        InlineBlock,

        /// <summary>
        /// The element behaves like an inline element and lays out its content as flex layout.
        /// </summary>
        InlineFlex,

        /// <summary>
        /// The element behaves like an inline element and lays out its content as grid layout.
        /// </summary>
        InlineGrid,

        /// <summary>
        /// The element generates an inline table box.
        /// An inline table box is a type of inline-level box that is a table box on the outside
        /// and behaves like a replaced element on the inside.
        /// </summary>
        InlineTable,

        /// <summary>
        /// The element generates a principal block box and a list-item inline box.
        /// </summary>
        ListItem,

        /// <summary>
        /// The element is displayed as either block or inline, depending on context.
        /// </summary>
        RunIn,

        /// <summary>
        /// The element generates a principal table wrapper box containing a block-level principal table box.
        /// </summary>
        Table,

        /// <summary>
        /// The element behaves like a table caption.
        /// </summary>
        TableCaption,

        /// <summary>
        /// The element behaves like a table column group.
        /// </summary>
        TableColumnGroup,

        /// <summary>
        /// The element behaves like a table header group.
        /// </summary>
        TableHeaderGroup,

        /// <summary>
        /// The element behaves like a table footer group.
        /// </summary>
        TableFooterGroup,

        /// <summary>
        /// The element behaves like a table body.
        /// </summary>
        TableRowGroup,

        /// <summary>
        /// The element behaves like a table cell.
        /// </summary>
        TableCell,

        /// <summary>
        /// The element behaves like a table column.
        /// </summary>
        TableColumn,

        /// <summary>
        /// The element behaves like a table row.
        /// </summary>
        TableRow,

        /// <summary>
        /// Hidden.
        /// </summary>
        None
    }
}
