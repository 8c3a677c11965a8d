/*
 * Declares the public surface of controls with a drop-down part: opening and open state, width,
 * gap and alignment, a button image, and DataSource and DataMember binding. It also declares
 * events for the drop-down lifecycle and button clicks. DropDownOpening uses a CancelEventHandler,
 * so its handlers receive a Cancel flag, unlike the opened and closed events.
 */
namespace C1.Win.Input.Base
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Framework;

    public interface IDropDownControlBase
    {
        bool AutoOpen { get; set; }
        bool DroppedDown { get; set; }
        int DropDownWidth { get; set; }
        int GapHeight { get; set; }
        DropDownAlignment DropDownAlign { get; set; }
        C1Icon Icon { get; set; }
        Image Image { get; set; }
        int ImageIndex { get; set; }
        string ImageKey { get; set; }
        ImageList ImageList { get; set; }
        ButtonsSettings ButtonsSettings { get; }
        string DataMember { get; set; }
        object DataSource { get; set; }

        event CancelEventHandler DropDownOpening;
        event EventHandler DropDownOpened;
        event EventHandler DropDownClosed;
        /// <summary>
        /// Among the click events this is the only one that carries its own argument type.
        /// </summary>
        event EventHandler<UpDownButtonClickEventArgs> UpDownButtonClick;
        event EventHandler DropDownButtonClick;
        event EventHandler ModalButtonClick;
        event EventHandler CustomButtonClick;
    }
}
