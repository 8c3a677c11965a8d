// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs: Actions, Action.GetObjectCount,
// Action.Write, _img, _imageIndex, Image, Layout, Active) and the form export's (062's PdfExportUtils:
// button.Actions[ButtonStateChange].Add(action)): the push button and its actions. No part holds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace C1.Pdf
{
    /// <summary>
    /// A push button form field: it shows a text and/or an image and runs actions on mouse and focus events.
    /// </summary>
    public class PdfPushButton : PdfFieldBase
    {
        readonly ActionCollection _actions = new ActionCollection();
        Image _image;
        ButtonLayout _layout = ButtonLayout.TextOnly;
        internal PdfImage _img;
        internal int _imageIndex;

        /// <summary>
        /// Initializes a new push button.
        /// </summary>
        public PdfPushButton()
        {
            _options |= PdfAcrofieldFlags.PushButton;
        }

        /// <summary>
        /// Gets the actions the button runs, by event.
        /// </summary>
        public ActionCollection Actions
        {
            get { return _actions; }
        }

        /// <summary>
        /// Gets or sets the image the button shows (see <see cref="Layout"/>).
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets or sets how the text and the image are placed on the button.
        /// </summary>
        [DefaultValue(ButtonLayout.TextOnly)]
        public ButtonLayout Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        /// <summary>
        /// Gets or sets whether the button is drawn pressed.
        /// </summary>
        [DefaultValue(false)]
        public bool Active { get; set; }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.PushButton; }
        }

        /// <summary>
        /// The actions of a push button, one list per event; enumerated in the order of
        /// <see cref="ButtonStateChange"/>.
        /// </summary>
        public class ActionCollection : IEnumerable<List<Action>>
        {
            readonly List<Action>[] _lists = new List<Action>[6];

            internal ActionCollection()
            {
                for (int i = 0; i < _lists.Length; i++)
                    _lists[i] = new List<Action>();
            }

            /// <summary>
            /// Gets the actions run on an event.
            /// </summary>
            public List<Action> this[ButtonStateChange state]
            {
                get
                {
                    if ((int)state < 0 || (int)state >= _lists.Length)
                        throw new ArgumentOutOfRangeException("state");
                    return _lists[(int)state];
                }
            }

            /// <summary>Gets the actions run when the mouse button is released over the button.</summary>
            public List<Action> Released { get { return this[ButtonStateChange.Released]; } }

            /// <summary>Gets the actions run when the mouse button is pressed over the button.</summary>
            public List<Action> Pressed { get { return this[ButtonStateChange.Pressed]; } }

            /// <summary>Gets the actions run when the mouse enters the button.</summary>
            public List<Action> MouseEnter { get { return this[ButtonStateChange.MouseEnter]; } }

            /// <summary>Gets the actions run when the mouse leaves the button.</summary>
            public List<Action> MouseLeave { get { return this[ButtonStateChange.MouseLeave]; } }

            /// <summary>Gets the actions run when the button gets the focus.</summary>
            public List<Action> GotFocus { get { return this[ButtonStateChange.GotFocus]; } }

            /// <summary>Gets the actions run when the button loses the focus.</summary>
            public List<Action> LostFocus { get { return this[ButtonStateChange.LostFocus]; } }

            /// <summary>
            /// Enumerates the lists in the order of <see cref="ButtonStateChange"/>.
            /// </summary>
            public IEnumerator<List<Action>> GetEnumerator()
            {
                return ((IEnumerable<List<Action>>)_lists).GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// An action a push button runs.
        /// </summary>
        public class Action
        {
            readonly ButtonAction _type;
            string _parameter;

            /// <summary>
            /// Initializes a new action.
            /// </summary>
            /// <param name="type">What the action does.</param>
            /// <param name="parameter">The URL (OpenUrl), the file (OpenFile), the page number from 1
            /// (GotoPage), the viewer menu item's name (CallMenu) or the field's name (ShowField,
            /// HideField; empty: the button itself); ClearFields takes none.</param>
            public Action(ButtonAction type, string parameter)
            {
                _type = type;
                _parameter = parameter ?? string.Empty;
            }

            /// <summary>Gets what the action does.</summary>
            public ButtonAction Type { get { return _type; } }

            /// <summary>Gets the action's parameter.</summary>
            public string Parameter { get { return _parameter; } }

            /// <summary>Gets what the action does (the name 217's PDF exporter reads it by).</summary>
            public ButtonAction ActionType { get { return _type; } }

            /// <summary>
            /// Gets or sets the page number (from 1) a GotoPage action goes to, which is its parameter; 0 when the
            /// parameter is no number (217's PDF exporter caps it at the page count).
            /// </summary>
            public int PageNo
            {
                get
                {
                    int pageNo;
                    return int.TryParse(_parameter, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out pageNo) ? pageNo : 0;
                }
                set { _parameter = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
            }

            /// <summary>
            /// The number of objects Write writes: the action dictionary.
            /// </summary>
            internal int GetObjectCount(C1PdfDocumentBase doc)
            {
                return 1;
            }

            /// <summary>
            /// Writes the action dictionary; with next, it chains to the action written after it.
            /// </summary>
            internal void Write(C1PdfDocumentBase doc, PdfPushButton button, bool next)
            {
                int objID = doc.BeginObj("Action (push button)");
                doc.BeginDict();
                doc.AddDictEntry("Type", "/Action");
                switch (_type)
                {
                    case ButtonAction.OpenUrl:
                        doc.AddDictEntry("S", "/URI");
                        doc.AddDictEntry("URI", _parameter, true);
                        break;
                    case ButtonAction.OpenFile:
                        doc.AddDictEntry("S", "/Launch");
                        doc.AddDictEntry("F", _parameter, true);
                        break;
                    case ButtonAction.GotoPage:
                        doc.AddDictEntry("S", "/GoTo");
                        doc.AddDictEntry("D", string.Format("[{0} /Fit]", GetPageReference(doc)));
                        break;
                    case ButtonAction.CallMenu:
                        // A named action runs a menu item of the viewer (NextPage, Print, ...).
                        doc.AddDictEntry("S", "/Named");
                        doc.AddDictEntry("N", "/" + _parameter);
                        break;
                    case ButtonAction.ClearFields:
                        doc.AddDictEntry("S", "/ResetForm");
                        break;
                    case ButtonAction.ShowField:
                    case ButtonAction.HideField:
                        doc.AddDictEntry("S", "/Hide");
                        doc.AddDictEntry("T", _parameter.Length > 0 ? _parameter : button.Name, true);
                        doc.AddDictEntry("H", _type == ButtonAction.HideField);
                        break;
                }
                if (next)
                    doc.AddDictEntry("Next", doc.FmtReference(objID + GetObjectCount(doc)));
                doc.EndDict();
                doc.EndObj();
            }

            /// <summary>
            /// The page the parameter numbers (from 1), within the document's pages.
            /// </summary>
            string GetPageReference(C1PdfDocumentBase doc)
            {
                int[] pageIDs = ((C1PdfDocument)doc)._pageIDs;
                int page;
                if (!int.TryParse(_parameter, NumberStyles.Integer, CultureInfo.InvariantCulture, out page))
                    page = 1;
                page = Math.Max(1, Math.Min(page, pageIDs.Length));
                return doc.FmtReference(pageIDs[page - 1]);
            }
        }
    }
}
