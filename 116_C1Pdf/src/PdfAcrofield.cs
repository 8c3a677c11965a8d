/*
 * Writes one AcroForm field as a PDF widget annotation, followed by the objects that widget refers
 * to: appearance form XObjects, an optional image form, the shared ZapfDingbats font, a radio
 * group parent, push-button actions and a signature object. GetObjectCount predicts how many
 * objects Write will emit for a field. Write emits the widget dictionary, refers to its later
 * objects by fixed offsets from its own object number, and then writes those objects in exactly
 * that order. Appearance streams are built by GetTextData and GetImageData, which briefly redirect
 * doc._sw into a memory buffer so that DrawCircle, DrawRing, DrawText and TextOut write PDF
 * operators there. State is shared across fields in two ways: the first member written in a radio
 * group stores the parent's object number in every member's _parentID, and the first radio or
 * check field stores the font object number in doc._acrofields._zadbObjID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using C1.Pdf.Internal;
using C1.Util;
using C1.Zip;

namespace C1.Pdf
{
    /// <summary>
    /// Represents an acrofield (form element) annotation.
    /// </summary>
    internal class PdfAcrofield : PdfAnnotation
    {
        /// <summary>
        /// Object number of the radio group parent dictionary. -1 means no parent has been written
        /// yet; in that case Write predicts the parent's number, and WriteRadioParent later stores
        /// the real one here for every button in the group.
        /// </summary>
        internal int _parentID;
        /// <summary>
        /// Form field model whose concrete type (text, list, combo, check, radio, push button or
        /// signature) selects nearly every branch in this class.
        /// </summary>
        internal PdfFieldBase _field;
        /// <summary>
        /// PDF font used in the DA string and in the appearance text. When it is null, FontName
        /// falls back to /ZaDb and DrawText sizes text with the field's own Font.
        /// </summary>
        internal PdfFont _font;

        /// <summary>
        /// _parentID starts at -1, so the first radio button written for a group takes on the job
        /// of writing the group parent.
        /// </summary>
        public PdfAcrofield(PdfFieldBase field, PdfPage page, RectangleF rc) : base(page, rc)
        {
            _parentID = -1;
            _field = field;
        }
        /// <summary>
        /// Passes straight through to the field; GetObjectCount treats radio buttons that share
        /// this name as one group.
        /// </summary>
        internal string Name
        {
            get { return _field.Name; }
            set { _field.Name = value; }
        }
        /// <summary>
        /// Counts the PDF objects that Write emits for this field, so it must change in step with
        /// Write. The widget itself is always one object. Example: the first radio button of a new
        /// group that is also the first radio/check field in the document counts 1 + 4 views + 1
        /// font + 1 parent = 7, and a later button of the same group counts 5.
        /// </summary>
        internal int GetObjectCount(C1PdfDocumentBase doc)
        {
            int nObjs = 1;

            // Check boxes and radio buttons write four appearance streams: checked and default,
            // each in an inactive form and an active (pressed) form.
            if (_field is PdfRadioCheckBase)
            {
                nObjs += 4;
                int nIndex = doc._acrofields.IndexOf(this);
                bool bCheckbox = false;
                bool bRadio = false;

                // Only the fields before this one in doc._acrofields are scanned, because only
                // they can already have written the shared font or the group parent.
                for (int i = 0; i < nIndex; i++)
                {
                    if (doc._acrofields[i]._field is PdfRadioCheckBase)
                    {
                        // An earlier radio or check field has already written the ZapfDingbats
                        // font, so this field does not count one.
                        bCheckbox = true;
                    }
                    // A same-named radio button found earlier has already written the group
                    // parent. The loop can stop there because that field is also a radio/check
                    // field, so bCheckbox is already set.
                    if (doc._acrofields[i]._field is PdfRadioButton &&
                        doc._acrofields[i]._field.Name.Equals(_field.Name))
                    {
                        bRadio = true;
                        break;
                    }
                }

                if (!bCheckbox)
                {
                    // Counts the font object that WriteRadioCheckFont writes between the inactive
                    // and the active views.
                    nObjs++;
                }
                // A radio button with no earlier radio button of the same name writes the group
                // parent; a check box never writes one.
                if (!bRadio && _field is PdfRadioButton)
                {
                    nObjs++;
                }
            }
            else if (_field is PdfPushButton)
            {
                if (((PdfPushButton)_field)._img != null)
                {
                    // An image adds the image form XObject, which WriteImageView writes before the
                    // regular view.
                    nObjs++;
                }
                nObjs++;

                foreach (List<PdfPushButton.Action> list in ((PdfPushButton)_field).Actions)
                {
                    foreach (PdfPushButton.Action action in list)
                    {
                        // Each action reports its own object count, and Write advances its action
                        // references by these same counts.
                        nObjs += action.GetObjectCount(doc);
                    }
                }
            }
            else if (_field is PdfSignature)
            {
                if (((PdfSignature)_field)._img != null)
                {
                    // As with push buttons, an image adds the image view, which is written ahead
                    // of the default view.
                    nObjs++;
                }
                nObjs++;

                if (((PdfSignature)_field).Certificate != null)
                {
                    // A certificate makes Write call WriteSig after the views, which adds one more
                    // object; Write references that object as the signature's V value.
                    ++nObjs;
                }
            }
            else
            {
                // Text, list and combo fields write the widget plus one default appearance view.
                nObjs++;
            }
            return nObjs;
        }
        /// <summary>
        /// Finds this field in the group by reference identity. Its position becomes the button's
        /// on-state name ("0", "1", ...), and -1 is returned when the field is not in the array.
        /// </summary>
        private int GetIndex(PdfRadioButton[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (_field == buttons[i])
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Registers the field's back, fore and border colors with the document through
        /// SetGraphicsState; no object is written here.
        /// </summary>
        internal override void Prepare(C1PdfDocumentBase doc)
        {
            doc.SetGraphicsState(_field.BackColor);
            doc.SetGraphicsState(_field.ForeColor);
            doc.SetGraphicsState(_field.BorderColor);
        }
        /// <summary>
        /// Writes the widget annotation dictionary, then every object it references, in the order
        /// GetObjectCount assumes. buttons is the radio group this field belongs to, or null for
        /// any other field. A non-null array makes this widget a kid of a group parent, so the
        /// field-level keys (T, V, DA, DV, Opt, FT, Ff) are left to the parent and skipped here.
        /// </summary>
        internal void Write(C1PdfDocumentBase doc, PdfRadioButton[] buttons)
        {
            // Every later object number in this method is a fixed offset from _objID, so the
            // objects written after EndObj must come in exactly the order the offsets assume.
            _objID = doc.BeginObj("Widget (acrofield)");
            doc.BeginDict();

            // add top index for PdfListBox
            if (_field is PdfListBox)
            {
                // TI is the top index, the first visible list item; 0 is the PDF default, so the
                // entry is written only when the list is scrolled.
                int nIndex = ((PdfListBox)_field).GetFirstIndex(doc as C1PdfDocument, _rc.Height);
                if (nIndex > 0)
                {
                    doc.AddDictEntry("TI", nIndex);
                }
            }

            // add position and subtype
            doc.AddDictEntry("Rect", string.Format("[{0} {1} {2} {3}]", 
                doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom)));
            // Subtype /Widget, together with the Type /Annot written further down, makes this
            // object a widget annotation; Rect takes the field rectangle's four edges.
            doc.AddDictEntry("Subtype", "/Widget");

            // add tool tip (tooltip @ element field <TU>)
            if (_field.ToolTip.Length > 0)
            {
                // TU holds the tooltip text and is written only when that text is non-empty.
                doc.AddDictEntry("TU", _field.ToolTip, true);
            }

            // add border style
            if ((_field is PdfTextFieldBase || 
                _field is PdfPushButton) &&
                _field.BorderColor.A > 0)
            {
                // A border width of 1 or less is written as 0.75 points, and larger widths use
                // their integer value, so a width of 3 gives /W 3.
                float width = (int)_field.BorderWidth <= 1 ? .75f : (int)_field.BorderWidth;

                switch (_field.BorderStyle)
                {
                    case FieldBorderStyle.Dashed:
                        doc.AddDictEntry("BS", string.Format("<</D[3.0]/S/D/W {0}>>", doc.FmtDouble(width)));
                        break;
                    case FieldBorderStyle.Beveled:
                        doc.AddDictEntry("BS", string.Format("<</D[3.0]/S/B/W {0}>>", doc.FmtDouble(width)));
                        break;
                    case FieldBorderStyle.Inset:
                        doc.AddDictEntry("BS", string.Format("<</S/I/W {0}>>", doc.FmtDouble(width)));
                        break;
                    case FieldBorderStyle.Underline:
                        doc.AddDictEntry("BS", string.Format("<</S/U/W {0}>>", doc.FmtDouble(width)));
                        break;
                    case FieldBorderStyle.Solid:
                    default:
                        doc.AddDictEntry("BS", string.Format("<</W {0}>>", doc.FmtDouble(width)));
                        break;
                }
            }
            else if (_field.IsRadio)
            {
                // A radio field that did not get a text or push-button border above gets an inset
                // style, 1 point wide.
                doc.AddDictEntry("BS", string.Format("<</S/I/W 1>>"));
            }

            if (_field is PdfTextBox && ((PdfTextBox)_field).MaxLength > 0)
            {
                // MaxLen is written only when the limit is positive, so 0 means unlimited.
                doc.AddDictEntry("MaxLen", string.Format("{0}", ((PdfTextBox)_field).MaxLength));
            }

            // Object number of the shared ZapfDingbats font, or 0 when no radio/check field has
            // written it yet. It decides whether this field writes the font itself, which shifts
            // every later offset by one.
            int nObjZaDb = doc._acrofields._zadbObjID;

            // add parent of fields associated with radio buttons
            if (buttons != null)
            {
                int nObjParent = _parentID;

                if (nObjParent == -1)
                {
                    // Without a parent yet, this button writes the parent itself, after the
                    // widget, the four views and, if still needed, the font. Example: with _objID
                    // 20, the parent is 25 when the font already exists and 26 when it does not.
                    nObjParent = _objID + (nObjZaDb > 0 ? 5 : 6);
                }

                doc.AddDictEntry("Parent", doc.FmtReference(nObjParent));
            }

            // Collects additional-action references keyed by their PDF event names; being a
            // SortedList, it yields them in key order when the AA dictionary is written.
            SortedList<string, string> oActions = new SortedList<string, string>();

            // add actions for push buttons
            if (_field is PdfPushButton)
            {
                bool bActionExist = false;
                PdfPushButton btn = (PdfPushButton)_field;
                // Action objects follow the widget, the optional image view and the default view,
                // so the first one is at _objID + 2, or at _objID + 3 with an image.
                int nActionObj = _objID + (btn._img != null ? 3 : 2);

                // Only the first action of each list is referenced; the count of every action is
                // still added, so the next event starts at the right number. The six lists are
                // walked here in the order in which the loop over button.Actions below must write
                // them, or the references would point at the wrong objects.
                foreach (PdfPushButton.Action action in btn.Actions.Released)
                {
                    if (!bActionExist)
                    {
                        doc.AddDictEntry("A", doc.FmtReference(nActionObj));
                        bActionExist = true;
                    }
                    nActionObj += action.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action action in btn.Actions.Pressed)
                {
                    // D is the mouse-down event, and E, X, Fo and Bl below are enter, exit, focus
                    // and blur. A is used for the release event.
                    if (!oActions.ContainsKey("D"))
                    {
                        oActions.Add("D", doc.FmtReference(nActionObj));
                    }
                    nActionObj += action.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action action in btn.Actions.MouseEnter)
                {
                    if (!oActions.ContainsKey("E"))
                    {
                        oActions.Add("E", doc.FmtReference(nActionObj));
                    }
                    nActionObj += action.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action action in btn.Actions.MouseLeave)
                {
                    if (!oActions.ContainsKey("X"))
                    {
                        oActions.Add("X", doc.FmtReference(nActionObj));
                    }
                    nActionObj += action.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action action in btn.Actions.GotFocus)
                {
                    if (!oActions.ContainsKey("Fo"))
                    {
                        oActions.Add("Fo", doc.FmtReference(nActionObj));
                    }
                    nActionObj += action.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action action in btn.Actions.LostFocus)
                {
                    if (!oActions.ContainsKey("Bl"))
                    {
                        oActions.Add("Bl", doc.FmtReference(nActionObj));
                    }
                    nActionObj += action.GetObjectCount(doc);
                }
            }

            // A signature counts as signed only when it has a certificate. Being signed changes
            // the annotation flags, suppresses DA and adds V.
            bool signature = _field is PdfSignature && ((PdfSignature)_field).Certificate != null;

            // add flags
            switch (_field.Visibility)
            {
                // F is the annotation flags: 4 is Print, 6 adds Hidden, and 36 is Print plus
                // NoView. A signed signature adds Locked (128), giving 132 or 134.
                case FieldVisibility.Visible:
                    doc.AddDictEntry("F", signature ? "132" : "4");
                    break;
                case FieldVisibility.Hidden:
                    doc.AddDictEntry("F", signature ? "134" : "6");
                    break;
                case FieldVisibility.HiddenPrintable:
                    doc.AddDictEntry("F", "36");
                    break;
            }

            // Field-level keys are written on the widget only for fields outside a radio group;
            // grouped radio buttons inherit them from the parent that WriteRadioParent writes.
            if (buttons == null)
            {
                // add item index if combo/list box has a value
                if (!(_field is PdfPushButton) &&
                    _field.Text.Length > 0 &&
                    _field is PdfComboListBase &&
                    ((PdfComboListBase)_field).Items.Count > 0)
                {
                    int index = ((PdfComboListBase)_field).Items.IndexOf(_field.Text);
                    if (index >= 0)
                    {
                        doc.AddDictEntry("I", string.Format("[{0}]", index));
                    }
                }

                // add alignment
                if (_field is PdfTextBox && ((PdfTextBox)_field).Alignment != StringAlignment.Near)
                {
                    // Q is the quadding: 1 centers and 2 aligns right. Near is the PDF default and
                    // is not written.
                    doc.AddDictEntry("Q", ((PdfTextBox)_field).Alignment == StringAlignment.Center ? "1" : "2");
                }

                // add name, value and default value
                doc.AddDictEntry("T", _field.Name, true);
                if (_field.Value is bool)
                {
                    // Boolean values map to the /Yes and /Off state names used by the AP and AS
                    // entries further down.
                    doc.AddDictEntry("V", (bool)_field.Value ? "/Yes" : "/Off");
                }
                else if (_field is PdfComboListBase && _field.Text.Length > 0)
                {
                    // A choice field's value is its 1-based item index as text. Text matching the
                    // third item gives "3", and text not in the list gives "0".
                    doc.AddDictEntry("V", string.Format("{0}",
                        1 + ((PdfComboListBase)_field).Items.IndexOf(_field.Text)), true);
                }
                else if (_field is PdfTextFieldBase && _field.Text.Length > 0)
                {
                    doc.AddDictEntry("V", _field.Value.ToString(), true);
                }
                else if (signature)
                {
                    // The signature value is the object WriteSig writes after the widget and its
                    // views: _objID + 2, or _objID + 3 when an image view comes before the default
                    // view.
                    doc.AddDictEntry("V", string.Format("{0} 0 R", _objID + (((PdfSignature)_field)._img != null ? 3 : 2)));
                }

                // add fill/text color
                if (!signature)
                {
                    // A fully transparent fore color falls back to opaque black for the default
                    // appearance string.
                    Color cText = _field.ForeColor.A != 0 ?
                        _field.ForeColor : Color.FromArgb(255, 0, 0, 0);
                    // DA has the form "font size Tf color rg". With no PDF font and a 12-point
                    // field font, it starts "/ZaDb 12 Tf", followed by the formatted color and rg.
                    doc.AddDictEntry("DA", string.Format("{0} {1} Tf {2} rg", FontName, doc.FmtDouble(FontSize), doc.FmtColor(cText)), true);
                }

                // add default value
                if (_field.DefaultValue is bool)
                {
                    // DV follows the same rules as V: booleans become /Yes or /Off, and text
                    // fields write their default value as a string.
                    doc.AddDictEntry("DV", (bool)_field.DefaultValue ? "/Yes" : "/Off");
                }
                else if (_field is PdfTextFieldBase && _field.DefaultText.Length > 0)
                {
                    doc.AddDictEntry("DV", _field.DefaultValue.ToString(), true);
                }


                // add options
                if (_field is PdfComboListBase &&
                    ((PdfComboListBase)_field).Items.Count > 0)
                {
                    // Opt is written straight to the stream as an array of [export display] pairs,
                    // where the export part is the item's value from GetValueForText.
                    doc.Write("/Opt ");
                    doc.Write("[");

                    for (int j = 0; j < ((PdfComboListBase)_field).Items.Count; j++)
                    {
                        string s = ((PdfComboListBase)_field).Items[j];
                        // The value is cast to int, so the export string in Opt is always a whole
                        // number.
                        int n = (int)((PdfComboListBase)_field).GetValueForText(s);

                        doc.Write("[");

                        doc.WriteData(C1PdfDocumentBase.ToBytes(n.ToString(), true), null, false);
                        doc.WriteString(s, true);

                        doc.Write("]");
                    }
                    doc.Write("]");
                }

                // add acrofield type
                switch (_field.FieldType)
                {
                    case PdfFieldType.Text:
                        // FT maps push buttons, check boxes and radio buttons to /Btn, list and
                        // combo boxes to /Ch, text to /Tx and signatures to /Sig; any other field
                        // type writes no FT.
                        doc.AddDictEntry("FT", string.Format("/Tx"));
                        break;
                    case PdfFieldType.PushButton:
                    case PdfFieldType.CheckBox:
                    case PdfFieldType.RadioButton:
                        doc.AddDictEntry("FT", string.Format("/Btn"));
                        break;
                    case PdfFieldType.List:
                    case PdfFieldType.Combo:
                        doc.AddDictEntry("FT", string.Format("/Ch"));
                        break;
                    case PdfFieldType.Signature:
                        doc.AddDictEntry("FT", string.Format("/Sig"));
                        break;
                }
            }

            // Type /Annot is written for every widget, grouped or not.
            doc.AddDictEntry("Type", "/Annot");

            // add additional actions
            if (oActions.Count > 0)
            {
                // AA nests a dictionary of event-to-action references; it appears only when a push
                // button has actions for events other than release.
                doc.Write("/AA ");
                doc.BeginDict();

                foreach (string key in oActions.Keys)
                {
                    doc.AddDictEntry(key.ToString(), oActions[key].ToString());
                }
                doc.EndDict();
            }

            if (buttons == null)
            {
                // get acrofield flags
                PdfAcrofieldFlags options = _field._options;

                // add options
                if (_field.IsRadio)
                {
                    // The field's own flags get the radio flag added and, when the document's
                    // security forbids editing content, the read-only flag. Ff is left out when
                    // the result is zero.
                    options |= PdfAcrofieldFlags.Radio;
                }

                if (!doc.Security.AllowEditContent)
                {
                    options |= PdfAcrofieldFlags.ReadOnly;
                }

                if (options != 0)
                {
                    doc.AddDictEntry("Ff", (int)options);
                }
            }

            // add characteristics
            doc.Write("/MK ");
            // MK holds the widget's appearance characteristics: background, border, caption, icon,
            // rotation and caption position.
            doc.BeginDict();

            if (_field.BackColor.A != 0)
            {
                doc.AddDictEntry("BG", string.Format("[{0}]", doc.FmtColor(_field.BackColor)));
            }
            else
            {
                // A back color with alpha 0 writes a gray level of 1.0, which is white.
                doc.AddDictEntry("BG", string.Format("[{0}]", "1.0"));
            }

            // layout of text and image
            if (_field is PdfPushButton && (((PdfPushButton)_field).Image != null) &&
                ((PdfPushButton)_field).Layout != ButtonLayout.TextOnly)
            {
                // TP, the caption/icon position, is the ButtonLayout value cast to int, and it is
                // written only when an image is actually shown.
                doc.AddDictEntry("TP", (int)((PdfPushButton)_field).Layout);
            }

            if (_field is PdfPushButton && _field.Text.Length > 0)
            {
                // A push button's caption is its text. Check boxes always get their ZapfDingbats
                // symbol code as CA; radio buttons get it only when their checkmark is not a
                // circle.
                doc.AddDictEntry("CA", _field.Text, true);
            }
            else if (_field is PdfRadioCheckBase)
            {
                // add capition
                if (_field is PdfCheckBox)
                {
                    doc.AddDictEntry("CA", GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType), true);
                }
                else if (((PdfRadioButton)_field).CheckmarkType != CheckmarkType.Circle)
                {
                    doc.AddDictEntry("CA", GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType), true);
                }
            }

            // add image reference (image in characteristics @ element field <I>)
            if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
            {
                doc.AddDictEntry("I", doc.FmtReference(((PdfPushButton)_field)._img._objID));
            }
            else if (_field is PdfSignature && ((PdfSignature)_field)._img != null)
            {
                doc.AddDictEntry("I", doc.FmtReference(((PdfSignature)_field)._img._objID));
            }

            // add rotation
            if (_field.Rotation != 0)
            {
                // R rotates the widget's appearance; 0 is the default and is not written.
                doc.AddDictEntry("R", doc.FmtDouble(_field.Rotation));
            }

            // add border color
            if (_field.BorderColor.A != 0)
            {
                doc.AddDictEntry("BC", string.Format("[{0}]", doc.FmtColor(_field.BorderColor)));
            }
            else if (_field.IsRadio)
            {
                // Radio fields with a transparent border still get a black border color in MK.
                doc.AddDictEntry("BC", string.Format("[{0}]", "0.0"));
            }

            doc.EndDict();

            // add appearance stream
            if (_field is PdfRadioCheckBase)
            {
                // The on-state name is the button's index within its group, or Yes for a check box
                // or an ungrouped field. This gives each grouped button its own on state, which
                // the parent's V can select.
                string stateOn = buttons != null ? GetIndex(buttons).ToString() : "Yes";

                // N uses the inactive views at +1 (on) and +2 (off). D uses the active views
                // written after them, which move up by one when this field also writes the font:
                // on +4 and off +5 with the font, on +3 and off +4 without it.
                doc.AddDictEntry("AP", string.Format("<</D<</{0} {1} 0 R/Off {2} 0 R>>/N<</{0} {3} 0 R/Off {4} 0 R>>>>",
                    stateOn,
                    _objID + (nObjZaDb > 0 ? 3 : 4),
                    _objID + (nObjZaDb > 0 ? 4 : 5),
                    _objID + 1,
                    _objID + 2));
            }
            else if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
            {
                // With an image, +1 is the image view, so the default view is at +2.
                doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 2)));
            }
            else if (_field is PdfSignature && ((PdfSignature)_field)._img != null)
            {
                doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 2)));
            }
            else
            {
                // With no image, the default view comes right after the widget, at +1.
                doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 1)));
            }

            // add widget annotation state (checked or unchecked)
            if (_field is PdfRadioCheckBase)
            {
                // AS selects the current appearance: the on-state name when Value is the boolean
                // true, otherwise Off.
                string s = _field.Value is bool && (bool)_field.Value ? 
                    buttons != null ? GetIndex(buttons).ToString() : "Yes" : "Off";

                doc.AddDictEntry("AS", string.Format("/{0}", s));
            }

            doc.EndDict();
            doc.EndObj();

            // write widget state appereance stream
            if (_field is PdfRadioCheckBase)
            {
                // The write order here must match the offsets used above: inactive checked,
                // inactive default, the font if still needed, active checked, active default, then
                // the parent.
                WriteView(doc, false, FieldViewType.Checked);
                WriteView(doc, false, FieldViewType.Default);

                if (nObjZaDb == 0)
                {
                    // Only the first radio or check field writes the font. Doing so sets
                    // _zadbObjID, so every later field uses the offsets for the case where the
                    // font already exists.
                    WriteRadioCheckFont(doc);
                }

                WriteView(doc, true, FieldViewType.Checked);
                WriteView(doc, true, FieldViewType.Default);

                // Only the first-written button of a group writes the parent. WriteRadioParent
                // then sets _parentID on all buttons, so later ones skip this step.
                if (buttons != null && _parentID == -1)
                {
                    WriteRadioParent(doc, buttons);
                }
            }
            else if (_field is PdfPushButton)
            {
                PdfPushButton button = (PdfPushButton)_field;

                if (button._img != null)
                {
                    // The image view must come directly before the default view, because the view
                    // refers to it as nObj - 1.
                    WriteImageView(doc, button);
                }
                // Active is passed through, so a push button can use its darker pressed look as
                // its one default appearance.
                WriteView(doc, button.Active, FieldViewType.Default);

                // Action objects follow the views, in the order in which the A and AA references
                // were counted above. The flag tells each action whether another one follows in
                // the same list.
                foreach (List<PdfPushButton.Action> list in button.Actions)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        list[i].Write(doc, button, i + 1 < list.Count);
                    }
                }
            }
            else if (_field is PdfSignature)
            {
                PdfSignature sig = (PdfSignature)_field;

                if (sig._img != null)
                {
                    WriteImageView(doc, sig);
                }
                // The signature object from WriteSig comes last, at the number that was written as
                // V.
                WriteView(doc, false, FieldViewType.Default);

                if (signature)
                {
                    ((PdfSignature)_field).WriteSig(doc);
                }
            }
            else
            {
                WriteView(doc, false, FieldViewType.Default);
            }
        }
        /// <summary>
        /// Writes the Type1 ZapfDingbats font used for checkmark glyphs and records its object
        /// number in the shared acrofield list, so every later radio/check field references this
        /// font instead of writing another.
        /// </summary>
        private void WriteRadioCheckFont(C1PdfDocumentBase doc)
        {
            doc._acrofields._zadbObjID = doc.BeginObj("Radio check font (acroform)");
            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Type1");
            doc.AddDictEntry("Name", "/ZaDb");
            doc.AddDictEntry("BaseFont", "/ZapfDingbats");
            doc.AddDictEntry("Type", "/Font");
            doc.EndDict();
            doc.EndObj();
        }
        /// <summary>
        /// Writes the group-level field dictionary for a set of same-named radio buttons; their
        /// widgets become its Kids, and it holds the group's name, value, DA, options and flags.
        /// </summary>
        private void WriteRadioParent(C1PdfDocumentBase doc, PdfRadioButton[] buttons)
        {
            int nObjParent = doc.BeginObj("Radio parent (acroform)");

            int nIndex = -1;
            StringBuilder info;
            PdfRadioButton rb = buttons[0];

            for (int i = 0; i < buttons.Length; i++)
            {
                // Every button gets the parent's number, so buttons written later put it in their
                // Parent entry and do not write a parent of their own.
                buttons[i]._af._parentID = nObjParent;

                // Only the first checked button stays checked, and any later checked button is
                // cleared, so the group has at most one on state. Example: if buttons 1 and 3 are
                // checked, nIndex is 1 and button 3 is unchecked.
                if (nIndex != -1) // other is checked already
                {
                    buttons[i].Checked = false;
                }
                else if (buttons[i].Checked) // checked
                {
                    nIndex = i;
                }
            }

            doc.BeginDict();

            doc.AddDictEntry("T", rb.Name, true);

            if (nIndex >= 0)
            {
                // V names the on state of the checked button, which matches the index-based state
                // names in each widget's AP and AS. No V is written when no button is checked.
                doc.AddDictEntry("V", string.Format("/{0}", nIndex));
            }

            // add font/size and fill color
            Color cText = _field.ForeColor.A > 0 ?
                _field.ForeColor : Color.FromArgb(255, 0, 0, 0);
            doc.AddDictEntry("DA", string.Format("{0} {1} Tf {2} rg", FontName, doc.FmtDouble(FontSize), doc.FmtColor(cText)), true);

            // add options
            info = new StringBuilder();
            // Opt lists one (Yes) entry per button in the group.
            info.Append('[');

            for (int i = 0; i < buttons.Length; i++)
            {
                info.Append("(Yes)");
            }
            info.Append(']');
            doc.AddDictEntry("Opt", info.ToString());
            doc.AddDictEntry("FT", "/Btn");
            // Ff 49152 sets the Radio (32768) and NoToggleToOff (16384) flags, and 49153 adds
            // ReadOnly when editing is not allowed.
            doc.AddDictEntry("Ff", (doc.Security.AllowEditContent ? 49152 : 49153).ToString());

            // Kid numbers assume this button is the first kid and the others follow in array order
            // right after the parent, each taking five objects (widget and four views, since the
            // font is already written). With parent 26, the kids are _objID, 27, 32, 37 and so on.
            int nObjKid = _objID;

            // save information of fields
            info = new StringBuilder();
            info.Append('[');

            for (int i = 0; i < buttons.Length; i++)
            {
                if (i > 0)
                {
                    nObjKid = i > 1 ? nObjKid + 5 : nObjParent + 1;
                    info.Append(' ');
                }
                info.Append(doc.FmtReference(nObjKid));
            }
            info.Append(']');
            doc.AddDictEntry("Kids", info.ToString());

            doc.EndDict();
            doc.EndObj();
        }
        /// <summary>
        /// Writes a form XObject that draws the field's image centered on its own origin, so the
        /// default view can place it by drawing /FRM.
        /// </summary>
        private void WriteImageView(C1PdfDocumentBase doc, PdfFieldBase field)
        {
            // find image
            int nIndex = -1;
            PdfImage img = null;

            if (field is PdfPushButton)
            {
                nIndex = ((PdfPushButton)field)._imageIndex;
                img = ((PdfPushButton)field)._img;
            }
            else if (field is PdfSignature)
            {
                nIndex = ((PdfSignature)field)._imageIndex;
                img = ((PdfSignature)field)._img;
            }

            // write object
            RectangleF rectImage = new RectangleF(0, 0, img.Width, img.Height);
            // rectForm is the image rectangle with an integer position and a rounded size; since
            // rectImage starts at 0,0, it is simply 0, 0, width, height.
            RectangleF rectForm = new RectangleF(
                (int)rectImage.Left,
                (int)rectImage.Top,
                (int)Math.Round(rectImage.Right - (int)rectImage.Left),
                (int)Math.Round(rectImage.Bottom - (int)rectImage.Top));
            // The content stream draws image XObject Im{nIndex}, scaled to the image's width and
            // height.
            byte[] b = GetImageData(doc as C1PdfDocument, nIndex, img.Width, img.Height, rectImage);

            // In a compressed document the bytes go through C1ZStreamWriter, and the dictionary
            // below declares FlateDecode to match.
            if (doc.IsCompressed)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (C1ZStreamWriter zip = new C1ZStreamWriter(ms))
                    {
                        zip.Write(b, 0, b.Length);
                        zip.Flush();
                        b = ms.ToArray();
                    }
                }
            }

            int nObj = doc.BeginObj("Image view (acrofield)");

            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Form");
            doc.AddDictEntry("Length", doc.Security.GetStreamLength(b));
            if (doc.IsCompressed)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }
            doc.AddDictEntry("Name", "/FRM");
            // Matrix shifts the form by minus half its width and height, so the image is centered
            // on the origin. A 100 x 50 image gives [1 0 0 1 -50 -25], and the view's cm then only
            // needs a scale and the center point.
            doc.AddDictEntry("Matrix", string.Format("[1 0 0 1 {0} {1}]", 
                doc.FmtDouble(-(rectForm.Left + rectForm.Right) / 2), doc.FmtDouble(-(rectForm.Top + rectForm.Bottom) / 2)));
            // The resource name Im{nIndex} must match the name that GetImageData uses in its Do
            // operator.
            doc.AddDictEntry("Resources", string.Format("<</XObject<</Im{0} {1} 0 R>>/ProcSet[/PDF/ImageC/ImageI]>>", nIndex, img._objID));
            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("BBox", string.Format("[{0} {1} {2} {3}]", 
                doc.FmtDouble(rectForm.Left), doc.FmtDouble(rectForm.Top), doc.FmtDouble(rectForm.Right), doc.FmtDouble(rectForm.Bottom)));
            doc.AddDictEntry("FormType", 1);

            doc.EndDict();

            doc.WriteStream(nObj, b);

            doc.EndObj();
        }
        /// <summary>
        /// Writes one appearance form XObject for the field: active selects the pressed look, and
        /// viewType chooses checked, default or empty content.
        /// </summary>
        private void WriteView(C1PdfDocumentBase doc, bool active, FieldViewType viewType)
        {
            // create object
            byte[] b = GetData(doc as C1PdfDocument, active, viewType);

            int nObj = doc.BeginObj("Form view (acrofield)");

            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Form");
            doc.AddDictEntry("Length", doc.Security.GetStreamLength(b));
            if (doc.IsCompressed)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }

            // Matrix rotates by the field's Rotation and adds a translation of (1 - cos + sin, 1 -
            // cos - sin). At 0 degrees it is the identity [1 0 -0 1 0 0], and at 90 degrees it is
            // about [0 1 -1 0 2 0].
            double a = _field.Rotation * Math.PI / 180;
            double n = Math.Sin(a);
            double r = Math.Cos(a);

            double P = 1;
            double N = 1;

            doc.AddDictEntry("Matrix", string.Format("[{0} {1} {2} {3} {4} {5}]",
                doc.FmtDouble(r), doc.FmtDouble(n), doc.FmtDouble(-n), doc.FmtDouble(r),
                doc.FmtDouble(P * (1 - r) + N * n), doc.FmtDouble(N * (1 - r) - P * n)));

            // Resources name the PDF font F{its index in doc._fonts}. When there is an image, they
            // also add /FRM pointing at the image view, which was written immediately before this
            // object (nObj - 1).
            if (_font != null && _field.Text.Length > 0)
            {
                if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
                {
                    doc.AddDictEntry("Resources", string.Format("<</XObject<</FRM {0}>>/Font<</F{1} {2}>>/ProcSet[/PDF/Text]>>",
                        doc.FmtReference(nObj - 1), doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID)));
                }
                else if (_field is PdfSignature && ((PdfSignature)_field)._img != null)
                {
                    doc.AddDictEntry("Resources", string.Format("<</XObject<</FRM {0}>>/Font<</F{1} {2}>>/ProcSet[/PDF/Text]>>",
                        doc.FmtReference(nObj - 1), doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID)));
                }
                else
                {
                    doc.AddDictEntry("Resources", string.Format("<</Font<</F{0} {1}>>/ProcSet[/PDF/Text]>>",
                        doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID)));
                }
            }
            else if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
            {
                doc.AddDictEntry("Resources", string.Format("<</XObject<</FRM {0}>>/ProcSet[/PDF/Text]>>",
                    doc.FmtReference(nObj - 1)));
            }
            else if (_field is PdfSignature && ((PdfSignature)_field)._img != null)
            {
                doc.AddDictEntry("Resources", string.Format("<</XObject<</FRM {0}>>/ProcSet[/PDF/Text]>>",
                    doc.FmtReference(nObj - 1)));
            }
            else if (_field.IsRadio)
            {
                // Radio appearances draw only paths, so their resources list no font.
                doc.AddDictEntry("Resources", "<</ProcSet[/PDF]>>");
            }
            else if (_field is PdfRadioCheckBase && viewType == FieldViewType.Checked)
            {
                // A checked check box draws a ZapfDingbats glyph. Before the font exists (the
                // first radio/check field), the reference points forward to _objID + 3, where
                // Write puts the font after the two inactive views.
                int nObjZaDb = doc._acrofields._zadbObjID != 0 ?
                    doc._acrofields._zadbObjID : _objID + 3;

                // When _font is null, FontName is /ZaDb here, so the resource key matches the
                // /ZaDb Tf used in the content stream.
                doc.AddDictEntry("Resources", string.Format("<</Font<<{0} {1}>>/ProcSet[/PDF/Text]>>",
                    FontName, doc.FmtReference(nObjZaDb)));
            }
            else
            {
                doc.AddDictEntry("Resources", "<</ProcSet[/PDF]>>");
            }

            doc.AddDictEntry("Type", "/XObject");
            // BBox spans the field rectangle in form space, from 0,0 to its width and height.
            doc.AddDictEntry("BBox", string.Format("[0.0 0.0 {0} {1}]",
                doc.FmtDouble(_rc.Width), doc.FmtDouble(_rc.Height)));
            doc.AddDictEntry("FormType", 1);
            
            doc.EndDict();

            doc.WriteStream(nObj, b);

            doc.EndObj();
        }
        /// <summary>
        /// Renders the content stream text, converts it to bytes with FontSubSet.GetDefaultBytes
        /// and deflates them when the document is compressed; WriteView's Filter entry uses the
        /// same IsCompressed test.
        /// </summary>
        private byte[] GetData(C1PdfDocument doc, bool active, FieldViewType viewType)
        {
            byte[] b = C1.Util.FontSubSet.GetDefaultBytes(GetTextData(doc, active, viewType));

            if (doc.IsCompressed)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (C1ZStreamWriter zip = new C1ZStreamWriter(ms))
                    {
                        zip.Write(b, 0, b.Length);
                        zip.Flush();
                        b = ms.ToArray();
                    }
                }
            }
            return b;
        }
        /// <summary>
        /// Name used in DA and in the font resources: /ZaDb when there is no PDF font, the face
        /// name when the PDF font has no Font object, and otherwise its base font name.
        /// </summary>
        private string FontName
        {
            get
            {
                if (_font == null)
                {
                    return "/ZaDb";
                }

                if (_font.Font == null)
                {
                    return _font.FaceName;
                }
                return _font.GetBaseFontName();
            }
        }
        /// <summary>
        /// Prefers the field's own font size, then the PDF font's size, and gives 0 when neither
        /// font is set.
        /// </summary>
        private double FontSize
        {
            get
            {
                return (_field != null && _field._font != null) ? _field._font.Size :
                    _font != null ? _font.Font.Size : 0;
            }
        }
        /// <summary>
        /// Builds the appearance content stream by pointing doc._sw at a memory buffer, so every
        /// doc.Write lands there. The finally block disposes that writer and puts the original
        /// back, even when drawing throws.
        /// </summary>
        private string GetTextData(C1PdfDocument doc, bool active, FieldViewType viewType)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = doc._sw;

            doc._sw = new StreamWriter(ms);

            try
            {
                // Border of field (spec. 12.5.6.12)
                float bw = (int)_field.BorderWidth;
                // bw is the integer value of BorderWidth. dx tracks how far drawing is inset from
                // the field's edges, and it grows by half a border width at each stage.
                Color cBack = _field.BackColor;
                float dx = 0;

                if (!(_field is PdfPushButton))
                {
                    // The active (pressed) look cuts each channel to a quarter by shifting it
                    // right two bits, so 200,160,80 becomes 50,40,20. Push buttons keep the
                    // original color here.
                    cBack = active ? Color.FromArgb(255,
                        (byte)(cBack.R >> 2), (byte)(cBack.G >> 2), (byte)(cBack.B >> 2)) :
                        cBack;
                }

                // Radio fields are drawn as circles: a fill, a border, two shaded half rings and,
                // when checked, a filled dot.
                if (_field.IsRadio)
                {
                    // The background fill uses cBack, which is darkened when active; a transparent
                    // back color fills white instead.
                    if (_field.BackColor.A > 0)
                    {
                        doc.Write("{0} rg\r\n", doc.FmtColor(cBack));
                    }
                    else
                    {
                        doc.Write("1 g\r\n");
                    }
                    doc.Write("q\r\n");
                    // Each shape sits inside its own q/Q, so the cm translation in DrawCircle and
                    // DrawRing does not carry over to the next shape.
                    DrawCircle(doc, _rc, 2, 0, _field.BorderWidth);
                    doc.Write("f\r\n");
                    doc.Write("Q\r\n");

                    if (_field.BorderColor.A > 0)
                    {
                        // The outline, 1 point inside the background circle, uses the border
                        // color; it uses white when the border is transparent and zero-width, and
                        // otherwise keeps the current stroke color.
                        doc.Write("{0} RG\r\n", doc.FmtColor(_field.BorderColor));
                    }
                    else if (_field.BorderWidth == FieldBorderWidth.Zero)
                    {
                        doc.Write("1 G\r\n");
                    }

                    doc.Write("q\r\n");
                    DrawCircle(doc, _rc, 2, 1, _field.BorderWidth);
                    doc.Write("s\r\n");
                    doc.Write("Q\r\n");

                    // draw circle
                    if (!active)
                    {
                        // Inactive rings are gray, darker on one half and lighter on the other.
                        // Active rings keep the current stroke color on the first half and use
                        // white on the second, which reverses the bevel.
                        doc.Write("0.501953 G\r\n");
                    }
                    doc.Write("q\r\n");
                    DrawRing(doc, _rc, 2, _field.BorderWidth);
                    doc.Write("S\r\n");
                    doc.Write("Q\r\n");
                    if (active)
                    {
                        doc.Write("1 G\r\n");
                    }
                    else
                    {
                        doc.Write("0.75293 G\r\n");
                    }
                    doc.Write("q\r\n");
                    // A divisor of -2 gives DrawRing a negative radius, so it strokes the opposite
                    // half of the circle.
                    DrawRing(doc, _rc, -2, _field.BorderWidth);
                    doc.Write("S\r\n");
                    doc.Write("Q\r\n");

                    // draw checkmark
                    if (viewType == FieldViewType.Checked)
                    {
                        if (_field.ForeColor.A > 0)
                        {
                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                        }
                        else
                        {
                            doc.Write("0 g\r\n");
                        }
                        doc.Write("q\r\n");
                        // The checked dot's radius is a quarter of the smaller side, less 1: in a
                        // 20 x 14 field that is 14/4 - 1 = 2.5.
                        DrawCircle(doc, _rc, 4, 1, _field.BorderWidth);
                        doc.Write("f\r\n");
                        doc.Write("Q\r\n");
                    }
                }
                else
                {
                    // draw background
                    if (_field.BackColor.A > 0)
                    {
                        if (active)
                        {
                            // The active background uses the same quarter-per-channel darkening as
                            // cBack above.
                            Color cActive = _field.BackColor;
                            cActive = Color.FromArgb(255, (byte)(cActive.R >> 2), (byte)(cActive.G >> 2), (byte)(cActive.B >> 2));
                            doc.Write("{0} rg\r\n", doc.FmtColor(cActive));
                        }
                        else
                        {
                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.BackColor));
                        }

                        // dx is still 0 here, so the background fills the whole field rectangle.
                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(dx), doc.FmtDouble(dx),
                            doc.FmtDouble(_rc.Width - 2 * dx), doc.FmtDouble(_rc.Height - 2 * dx));
                        doc.Write("f\r\n");
                    }

                    // Moves in by half a stroke width so the border stroke lies inside the box; a
                    // zero width counts as 1, giving 0.5.
                    dx += Math.Max(1, bw) / 2;

                    // An active push button gets an extra filled band along its left and top
                    // edges, between inset dx and inset 2dx.
                    if (active && _field is PdfPushButton)
                    {
                        doc.Write("{0} {1} m\r\n", doc.FmtDouble(dx), doc.FmtDouble(dx));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(dx), doc.FmtDouble(_rc.Height - dx));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - dx), doc.FmtDouble(_rc.Height - dx));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * dx), doc.FmtDouble(_rc.Height - 2 * dx));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * dx), doc.FmtDouble(_rc.Height - 2 * dx));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * dx), doc.FmtDouble(2 * dx));
                        doc.Write("f\r\n");
                    }

                    // draw border
                    if (_field.BorderColor.A != 0)
                    {
                        // Beveled and inset borders are drawn as two filled bands: a light one
                        // along the left and top, then a darker one along the right and bottom.
                        // Inset starts from white, while beveled starts from the back color, and
                        // each band's color is derived from that start color.
                        if (_field.BorderStyle == FieldBorderStyle.Beveled ||
                            _field.BorderStyle == FieldBorderStyle.Inset)
                        {
                            Color c = _field.BackColor;

                            if (_field.BorderStyle == FieldBorderStyle.Inset)
                            {
                                c = Color.FromArgb(255, 255, 255, 255);
                                // Inset's first band is white less 127 per channel, which is a mid
                                // gray.
                                doc.Write("{0} {1} {2} rg\r\n",
                                    doc.FmtDouble((c.R - 127) / 255f), doc.FmtDouble((c.G - 127) / 255f), doc.FmtDouble((c.B - 127) / 255f));
                            }
                            else
                            {
                                // Beveled's first band is plain white.
                                doc.Write("1 g\r\n");
                            }

                            doc.Write("{0} {1} m\r\n", doc.FmtDouble(bw), doc.FmtDouble(bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(dx), doc.FmtDouble(_rc.Height - bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - bw), doc.FmtDouble(_rc.Height - bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * bw), doc.FmtDouble(_rc.Height - 2 * bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * bw), doc.FmtDouble(_rc.Height - 2 * bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * bw), doc.FmtDouble(2 * bw));
                            doc.Write("f\r\n");

                            // The second band is the start color less 63 per channel; with inset's
                            // white this is (255 - 63) / 255 per channel.
                            doc.Write("{0} {1} {2} rg\r\n",
                                doc.FmtDouble((c.R - 63) / 255f), doc.FmtDouble((c.G - 63) / 255f), doc.FmtDouble((c.B - 63) / 255f));
                            doc.Write("{0} {1} m\r\n", doc.FmtDouble(_rc.Width - bw), doc.FmtDouble(_rc.Height - bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - bw), doc.FmtDouble(bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(bw), doc.FmtDouble(bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * bw), doc.FmtDouble(2 * bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * bw), doc.FmtDouble(2 * bw));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * bw), doc.FmtDouble(_rc.Height - 2 * bw));
                            doc.Write("f\r\n");
                        }

                        // Then the regular stroke is drawn in the border color, with a 3-unit dash
                        // for the Dashed style.
                        doc.Write("{0} RG\r\n", doc.FmtColor(_field.BorderColor));

                        if (_field.BorderStyle == FieldBorderStyle.Dashed)
                        {
                            doc.Write("[3 ] 0 d\r\n");
                        }

                        if (bw >= 2)
                        {
                            // The line width is set only for widths of 2 or more; thinner borders
                            // use the PDF default line width of 1.
                            doc.Write("{0} w\r\n", bw);
                        }

                        if (_field.BorderStyle == FieldBorderStyle.Underline)
                        {
                            // Underline strokes a single line across the bottom, half a border
                            // width up, in place of a rectangle.
                            doc.Write("{0} {1} m\r\n", 0, doc.FmtDouble(bw / 2));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width), doc.FmtDouble(bw / 2));
                        }
                        else
                        {
                            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(dx), doc.FmtDouble(dx),
                                doc.FmtDouble(_rc.Width - 2 * dx), doc.FmtDouble(_rc.Height - 2 * dx));
                        }

                        // s closes the path and strokes it.
                        doc.Write("s\r\n");
                    }

                    if (viewType != FieldViewType.Empty)
                    {
                        // The Empty view stops after the background and border. The other views
                        // draw content inset by one more half border width, so dx is now the full
                        // border width with a minimum of 1.
                        dx += Math.Max(1, bw) / 2;

                        if (_field is PdfTextFieldBase && _field.Text.Length > 0)
                        {
                            // /Tx BMC ... EMC marks the variable text of a text field, the
                            // marked-content form PDF uses for field text.
                            doc.Write("/Tx BMC\r\n");
                        }

                        if (_field is PdfTextFieldBase || _field is PdfRadioCheckBase || _field is PdfPushButton)
                        {
                            // Text, check/radio and push-button content is clipped to the inner
                            // rectangle; the matching Q is written after the text.
                            doc.Write("q\r\n");
                            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(dx), doc.FmtDouble(dx),
                                doc.FmtDouble(_rc.Width - 2 * dx), doc.FmtDouble(_rc.Height - 2 * dx));
                        }
                        // W n sets the clip from the current path without painting it.
                        doc.Write("W\r\nn\r\n");
                                                
                        if (_field is PdfPushButton)
                        {
                            //Draw image

                            ButtonLayout layout = ((PdfPushButton)_field).Layout;
                            Image img = ((PdfPushButton)_field).Image;

                            if (img != null && layout != ButtonLayout.TextOnly)
                            {
                                // Image placement starts here: the text is measured with the PDF
                                // font when there is one, and bX/bY tell whether the text sits
                                // beside the image or above/below it.
                                Font font = _font != null ? _font.Font : _field.Font;
                                bool bX = layout == ButtonLayout.ImageLeftTextRight || layout == ButtonLayout.TextLeftImageRight;
                                bool bY = layout == ButtonLayout.ImageTopTextBottom || layout == ButtonLayout.TextTopImageBottom;
                                // gap is the margin kept around the image: 6 + 2dx, plus an extra
                                // amount per border style (beveled 6 + 2dx, dashed 2dx, inset 4 +
                                // 2dx, underline 2 + dx).
                                float gap = 6 + 2 * dx;

                                switch (_field.BorderStyle)
                                {
                                    case FieldBorderStyle.Beveled:
                                        gap += 6 + 2 * dx;
                                        break;
                                    case FieldBorderStyle.Dashed:
                                        gap += 2 * dx;
                                        break;
                                    case FieldBorderStyle.Inset:
                                        gap += 4 + 2 * dx;
                                        break;
                                    case FieldBorderStyle.Underline:
                                        gap += 2 + dx;
                                        break;
                                }

                                // Room for text is reserved only in side-by-side or stacked
                                // layouts; text-over-image and image-only layouts leave cx and cy
                                // at the full field size.
                                SizeF sizeText = (_field.Text.Length > 0 && (bX | bY)) ? doc.MeasureString(_field.Text, font) :
                                    new SizeF(0, 0);

                                float cx = bX ? _rc.Width - sizeText.Width : _rc.Width;
                                float cy = bY ? _rc.Height - sizeText.Height : _rc.Height;

                                SizeF sizeImage = C1PdfDocument.GetImageSizeInPoints(img);
                                // v scales the image to fit the room left after the text and the
                                // gap, keeping its aspect ratio. A 100 x 40 field with
                                // 30-point-wide text beside the image, dx 1 and a solid border
                                // (gap 8) leaves 62 x 32, so a 50 x 50 image is scaled by
                                // min(62/50, 32/50) = 0.64. Math.Max keeps v positive when the
                                // field is smaller than the gap.
                                double v = Math.Min(
                                    Math.Max(1, cx - gap) / sizeImage.Width,
                                    Math.Max(1, cy - gap) / sizeImage.Height);

                                if (bX)
                                {
                                    bool a = layout == ButtonLayout.TextLeftImageRight;

                                    doc.Write("q\r\n");
                                    // Side-by-side layouts clip to the area beside the text and
                                    // put the image's center halfway across what remains; that
                                    // center moves right when the text is on the left.
                                    doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(dx + (a ? sizeText.Width : 0)),
                                        doc.FmtDouble(dx), doc.FmtDouble(cx - 2 * dx - dx / 2), doc.FmtDouble(cy - 2 * dx));
                                    doc.Write("W\r\nn\r\n");
                                    doc.Write("{0} 0 0 {1} {2} {3} cm\r\n",
                                        doc.FmtDouble(v),
                                        doc.FmtDouble(v),
                                        doc.FmtDouble((_rc.Width + (a ? sizeText.Width : -sizeText.Width) - dx) / 2),
                                        doc.FmtDouble(_rc.Height / 2));

                                }
                                else if (bY)
                                {
                                    bool bInvert = layout == ButtonLayout.ImageTopTextBottom;

                                    doc.Write("q\r\n");
                                    // Stacked layouts clip above or below the text;
                                    // ImageTopTextBottom lifts the image's center by half the text
                                    // height, because y points up.
                                    doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(dx), doc.FmtDouble(dx + (bInvert ? sizeText.Height : 0)),
                                        doc.FmtDouble(cx - 2 * dx), doc.FmtDouble(cy - 2 * dx - dx / 2));
                                    doc.Write("W\r\nn\r\n");
                                    doc.Write("{0} 0 0 {1} {2} {3} cm\r\n",
                                        doc.FmtDouble(v),
                                        doc.FmtDouble(v),
                                        doc.FmtDouble(_rc.Width / 2),
                                        doc.FmtDouble((_rc.Height + (bInvert ? sizeText.Height : -sizeText.Height) - dx) / 2));
                                }
                                else
                                {
                                    doc.Write("q\r\n");
                                    // Text-over-image and image-only layouts center the image in
                                    // the whole field, less dx.
                                    doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(dx), doc.FmtDouble(dx),
                                        doc.FmtDouble(cx - 2 * dx - dx / 2), doc.FmtDouble(cy - 2 * dx));
                                    doc.Write("W\r\nn\r\n");
                                    doc.Write("{0} 0 0 {1} {2} {3} cm\r\n",
                                        doc.FmtDouble(v),
                                        doc.FmtDouble(v),
                                        doc.FmtDouble((cx - dx) / 2),
                                        doc.FmtDouble(cy / 2));
                                }
                            }

                            // The fill color is reset to black before the image form is drawn, and
                            // the Q ends the image's clip and transform.
                            doc.Write("{0} g\r\n", 0);
                            if (img != null && layout != ButtonLayout.TextOnly)
                            {
                                doc.Write("/FRM Do\r\n");
                                doc.Write("Q\r\n");
                            }
                        }
                        else if (_field is PdfSignature)
                        {
                            //Draw image

                            Image imgSig = ((PdfSignature)_field).Image;

                            if (imgSig != null)
                            {
                                Size sizeImage = imgSig.Size;
                                // The signature image is scaled by its pixel Size to fit the field
                                // less the border width. cm puts the form's origin at the field
                                // center, and the image view's centering Matrix does the rest.
                                float v = Math.Min(
                                    (_rc.Width - bw) / sizeImage.Width,
                                    (_rc.Height - bw) / sizeImage.Height);

                                doc.Write("{0} 0 0 {1} {2} {3} cm\r\n",
                                        doc.FmtDouble(v),
                                        doc.FmtDouble(v),
                                        doc.FmtDouble(_rc.Width / 2),
                                        doc.FmtDouble(_rc.Height / 2));

                                doc.Write("{0} g\r\n", 0);
                                doc.Write("/FRM Do\r\n");
                                doc.Write("Q\r\n");
                            }
                        }

                        // draw text
                        if (_field.Text.Length > 0)
                        {
                            if (_field is PdfListBox)
                            {
                                PdfListBox lbox = (PdfListBox)_field;
                                int nFirstIndex;
                                float fFirstBase;
                                // nFirst is the first visible item, nFirstIndex the selected one
                                // (-1 for none), and fFirstBase the item height, which plus dx is
                                // the row pitch.
                                int nFirst = lbox.GetFirstIndex(doc, _rc.Height, out nFirstIndex, out fFirstBase);
                                // Rows are laid out downward from fTop: row k below the first has
                                // its bottom at fTop - (k + 1) * (fFirstBase + dx).
                                float fTop = _rc.Height - dx;
                                dx++;

                                // draw selected item area
                                if (nFirstIndex != -1)
                                {
                                    // The selected row gets a filled highlight in SelectedColor
                                    // that spans the width less dx.
                                    doc.Write("{0} rg\r\n", doc.FmtColor(lbox.SelectedColor));
                                    doc.Write("{0} {1} {2} {3} re\r\n",
                                        doc.FmtDouble(dx / 2),
                                        doc.FmtDouble(fTop - (nFirstIndex - nFirst + 1) * (fFirstBase + dx)),
                                        doc.FmtDouble(_rc.Width - dx),
                                        doc.FmtDouble(fFirstBase));
                                    doc.Write("f\r\n", 0);
                                }

                                // draw text
                                doc.Write("{0} G\r\n", 0);
                                // Each item gets its own BT/ET. The selected item is filled white
                                // on its highlight, and the others use ForeColor or black. Only
                                // the first visible item sets the font, which stays in the
                                // graphics state for the later text objects.
                                for (int i = nFirst; i < lbox.Items.Count; i++)
                                {
                                    doc.Write("BT\r\n");
                                    doc.Write("{0} g\r\n", i == nFirstIndex ? "1" : "0");

                                    // color
                                    string strItem = lbox.Items[i];
                                    RectangleF rcText = new RectangleF(
                                        dx,
                                        fTop - (i - nFirst + 1) * (fFirstBase + dx),
                                        _rc.Width - 2 * dx, fFirstBase);

                                    // Items that are not selected use ForeColor unless it is
                                    // transparent, in which case they keep the 0 g written above.
                                    if (i != nFirstIndex)
                                    {
                                        // single font color
                                        if (_field.ForeColor.A != 0)
                                        {
                                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                        }
                                    }

                                    // A null item is drawn as empty text, and only i == nFirst
                                    // passes drawFont.
                                    DrawText(doc, rcText, strItem != null ? strItem : string.Empty, i == nFirst);
                                    doc.Write("ET\r\n");
                                }
                            }
                            else if (_field is PdfRadioCheckBase)
                            {
                                doc.Write("{0} G\r\n", 0);

                                // A check box draws its symbol only in the checked view; the
                                // default view keeps just the background and border.
                                if (viewType == FieldViewType.Checked)
                                {
                                    doc.Write("BT\r\n");

                                    // text color
                                    if (_field.ForeColor.A != 0)
                                    {
                                        doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                    }
                                    else
                                    {
                                        doc.Write("{0} g\r\n", 0);
                                    }

                                    // position
                                    RectangleF rcText = new RectangleF(dx, dx, _rc.Width - 2 * dx, _rc.Height);
                                    // The glyph size cy is the field height less 2dx. The glyph is
                                    // centered horizontally in the field width and placed 3dx from
                                    // the bottom: for a 20 x 14 field with dx 1, that is size 12
                                    // at x 5, y 3.
                                    float cx = rcText.Width + 2 * dx;
                                    float cy = rcText.Height - 2 * dx;
                                    PointF ptText = new PointF(rcText.X + Math.Max((cx - cy) / 2, 0), rcText.Bottom - cy);
                                    PointF ptBase = new PointF(0, cy);

                                    // text font
                                    doc.Write("/ZaDb {0} Tf\r\n", doc.FmtDouble(cy));
                                    doc.Write("{0} {1} Td\r\n", doc.FmtDouble(ptText.X), doc.FmtDouble(ptText.Y));
                                    doc.Write("{0} TL\r\n", doc.FmtDouble(cy - 0.5));

                                    // checkmark
                                    string strCheckmark = GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType);

                                    // ptBase (0, cy) minus a baseHeight of cy turns TextOut's own
                                    // move into 0 0, so the glyph sits at the Td written above.
                                    TextOut(doc, strCheckmark, ptBase, cy, cy);
                                    doc.Write("ET\r\n");
                                }
                            }
                            else
                            {
                                // fill text color
                                if (_field is PdfTextFieldBase)
                                {
                                    // The remaining kinds (text and combo boxes, push buttons and
                                    // signatures) draw their text in this branch.
                                    doc.Write("{0} G\r\n", 0);
                                }

                                doc.Write("BT\r\n");

                                // color
                                if (_field.ForeColor.A != 0)
                                {
                                    doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                }
                                else
                                {
                                    doc.Write("{0} g\r\n", 0);
                                }

                                // text area
                                float cy = _rc.Height - 2 * dx;
                                // cy is taken before dx grows by another full border width, and
                                // combo boxes then recompute it with the larger dx. Example:
                                // height 20, width 80, border 1: dx 1 gives cy 18, dx becomes 2
                                // and cx 76; a solid-bordered text box then moves x to 4 and ends
                                // with cy 17.
                                dx += Math.Max(1, bw);
                                float cx = _rc.Width - 2 * dx;
                                float x = dx;
                                float y = dx;

                                if (_field is PdfComboBox)
                                {
                                    cy = _rc.Height - 2 * dx;
                                }
                                else if (_field is PdfTextBox)
                                {
                                    switch (_field.BorderStyle)
                                    {
                                        case FieldBorderStyle.Solid:
                                        case FieldBorderStyle.Dashed:
                                            x += dx;
                                            break;
                                        case FieldBorderStyle.Beveled:
                                        case FieldBorderStyle.Inset:
                                            break;
                                        case FieldBorderStyle.Underline:
                                            cy += bw / 2;
                                            break;
                                    }

                                    cy -= dx / 2;
                                }
                                RectangleF rcText = new RectangleF(x, y, cx, cy);

                                string text = _field.Text;
                                // Password boxes show one asterisk per character of the value.
                                if (_field is PdfTextBox && ((PdfTextBox)_field).IsPassword)
                                {
                                    text = new string('*', text.Length);
                                }

                                // draw text
                                DrawText(doc, rcText, text, true);
                                doc.Write("ET\r\n");
                            }
                        }

                        // q...Q for clipping
                        if (_field is PdfTextFieldBase || _field is PdfRadioCheckBase || _field is PdfPushButton)
                        {
                            // Closes the clip q that was opened above for these same field kinds.
                            doc.Write("Q\r\n");
                        }

                        // EMC for @ text library (not for radio button)
                        if (_field is PdfTextFieldBase && _field.Text.Length > 0)
                        {
                            // EMC closes the /Tx marked content opened for a text field with text.
                            doc.Write("EMC\r\n");
                        }
                    }
                }

                doc._sw.Flush();
                // Returns the buffered operators as a string decoded with
                // FontSubSet.GetDefaultString, the counterpart of the GetDefaultBytes call in
                // GetData.
                return C1.Util.FontSubSet.GetDefaultString(ms.ToArray());
            }
            finally
            {
                doc._sw.Dispose();
                doc._sw = sw;
                ms.Dispose();
            }
        }
        /// <summary>
        /// Builds the content stream for the image view: nested q/Q around a cm that maps the
        /// image's unit square to width x height at rc's corner, then Do on /Im{imageIndex}.
        /// doc._sw is redirected and restored as in GetTextData.
        /// </summary>
        private byte[] GetImageData(C1PdfDocument doc, int imageIndex, int width, int height, RectangleF rc)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = doc._sw;

            doc._sw = new StreamWriter(ms);

            try
            {
                // draw image
                doc.Write("q\r\n");
                doc.Write("q\r\n");

                doc.Write("{0} 0 0 {1} {2} {3} cm\r\n",
                    doc.FmtDouble(width),
                    doc.FmtDouble(height),
                    doc.FmtDouble(rc.Left),
                    doc.FmtDouble(rc.Top));

                doc.Write("/Im{0} Do\r\n", imageIndex);

                doc.Write("Q\r\n");
                doc.Write("Q\r\n");

                doc._sw.Flush();
                return ms.ToArray();
            }
            finally
            {
                doc._sw.Dispose();
                doc._sw = sw;
                ms.Dispose();
            }
        }
        /// <summary>
        /// Appends a full circle path centered in rc, made of four cubic Bezier quarter arcs. d = r
        /// / 1.8106 is about 0.5523 r, the usual control-point distance for a quarter circle.
        /// Example: 20 x 14 with divisor 2 and degree 1 gives r = 6 and d ≈ 3.31. The cm moves the
        /// origin to the center, which is why callers wrap the call in q/Q.
        /// </summary>
        private void DrawCircle(C1PdfDocument doc, RectangleF rc, float divisor, float degree, FieldBorderWidth fbw)
        {
            float r = Math.Min(rc.Width, rc.Height) / divisor - degree;
            float d = r / 1.8106f;

            if (fbw != FieldBorderWidth.Zero)
            {
                // A non-zero border width also sets the line width to its integer value.
                doc.Write("{0} w\r\n", (int)fbw);
            }
            doc.Write("1 0 0 1 {0} {1} cm\r\n", doc.FmtDouble(rc.Width / 2), doc.FmtDouble(rc.Height / 2));

            doc.Write("{0} 0 m\r\n", doc.FmtDouble(r));
            doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(d));
            doc.Write("-{1} {0} -{0} {1} -{0} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(d));
            doc.Write("-{0} -{1} -{1} -{0} 0 -{0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(d));
            doc.Write("{1} -{0} {0} -{1} {0} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(d));
        }
        /// <summary>
        /// Appends a half circle path rotated 45 degrees (q ≈ cos 45°) and centered in rc; a
        /// negative divisor makes r negative, which mirrors the arc onto the other half. The radius
        /// shrinks by the line allowance, 1.5 by default or 0.5 plus the border width, so a 20 x 20
        /// field at the default gives 8.5 for divisor 2 and -8.5 for -2.
        /// </summary>
        private void DrawRing(C1PdfDocument doc, RectangleF rc, float divisor, FieldBorderWidth fbw)
        {
            float line = 1.5f;

            if (fbw != FieldBorderWidth.Zero)
            {
                doc.Write("{0} w\r\n", (int)fbw);

                line = .5f + (int)fbw;
            }

            float value = divisor / Math.Abs(divisor) * (line);
            float r = Math.Min(rc.Width, rc.Height) / divisor - value;
            float d = r / 1.8106f;
            float q = 0.7071f;

            doc.Write("{0} {0} {1} {0} {2} {3} cm\r\n", doc.FmtDouble(q), doc.FmtDouble(-q), doc.FmtDouble(rc.Width / 2), doc.FmtDouble(rc.Height / 2));
            doc.Write("{0} 0 m\r\n", doc.FmtDouble(r));
            doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(d));
            doc.Write("{3} {0} {1} {2} {1} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(-r), doc.FmtDouble(d), doc.FmtDouble(-d));
        }
        /// <summary>
        /// Lays out text inside rc and emits it one character at a time through TextOut. It returns
        /// 0 for an empty rectangle or an image-only button, otherwise the end index of the last
        /// line drawn, or int.MaxValue when BreakLines yields no lines. drawFont re-emits the font
        /// command at the start of each line's text object.
        /// </summary>
        private int DrawText(C1PdfDocument doc, RectangleF rc, string text, bool drawFont)
        {
            if (rc.Width <= 0 || rc.Height <= 0)
            {
                return 0;
            }

            // Falls back to 14-point Arial when the field has no font, and sizes glyphs with the
            // PDF font's own Font when one exists.
            Font font = _field.Font != null ? _field.Font : new Font("Arial", 14);
            Font fontPdf = _font != null ? _font.Font != null ? _font.Font : font : font;

            if (drawFont)
            {
                doc.SetFont(fontPdf);
                doc.Write(doc._cmdFont);
            }

            // get params
            StringFormat sf = new StringFormat(StringFormat.GenericDefault);

            sf.FormatFlags |= StringFormatFlags.NoClip;
            // List boxes anchor their text at the top; every other field centers it vertically.
            sf.LineAlignment = _field is PdfListBox ?
                StringAlignment.Near : StringAlignment.Center;
            

            if ((_field is PdfTextBox) && ((PdfTextBox)_field).IsMultiline)
            {
                sf.LineAlignment = StringAlignment.Near;
                // Multiline text boxes start at the top and lose half the font size at both top
                // and bottom: Inflate(0, -6) for a 12-point font shrinks a 40-high rectangle to
                // 28.
                rc.Inflate(0, -_field.Font.SizeInPoints / 2);
            }

            // override string format by layout
            if (_field is PdfPushButton)
            {
                // Push-button layouts put the text on the side away from the image; ImageOnly
                // draws no text and returns 0.
                switch (((PdfPushButton)_field).Layout)
                {
                    case ButtonLayout.ImageLeftTextRight:
                        sf.Alignment = StringAlignment.Far;
                        sf.LineAlignment = StringAlignment.Center;
                        break;
                    case ButtonLayout.ImageTopTextBottom:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Far;
                        break;
                    case ButtonLayout.TextLeftImageRight:
                        sf.Alignment = StringAlignment.Near;
                        sf.LineAlignment = StringAlignment.Center;
                        break;
                    case ButtonLayout.TextOnly:
                    case ButtonLayout.TextOverImage:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        break;
                    case ButtonLayout.TextTopImageBottom:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Near;
                        break;
                    case ButtonLayout.ImageOnly:
                        return 0;
                }
            }
            else if (_field is PdfSignature)
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
            }
            else
            {
                sf.Alignment = _field is PdfTextBox ?
                    ((PdfTextBox)_field).Alignment : StringAlignment.Near;
            }

            // get origin
            PointF ptOrigin = new PointF(rc.X, rc.Bottom);

            // get spcing of line
            float fLS = doc.GetLineSpacing(_field.Font);

            // calculate line to be draw
            PointF[] pts = doc.BreakLines(text, _field.Font, rc, sf, 0);

            // get font size and height for rendering
            float F, X, Y;

            // F is the baseline's drop below the top of a line: the line spacing times the ascent
            // share of the font metrics. Example: spacing 12, ascent 900, leading 0 and height
            // 1100 give F ≈ 9.82; only a font size above 4F/3 ≈ 13.1 would replace it.
            if (_font != null && _font.Height > 0)
            {
                int H = _font.Height;
                int A = _font.Ascent;
                int L = _font.ExternalLeading;

                F = fLS * ((float)(A + L) / (H + L));

                if (fontPdf.Size > 4 * F / 3)
                {
                    // F was too small
                    F = (float)fontPdf.Size;
                }
            }
            else
            {
                // default font size
                F = (float)fontPdf.Size;
            }

            // get vertical alignment point

            if (sf.LineAlignment != StringAlignment.Near)
            {
                // Lines start at rc.Bottom, the top edge in PDF's upward y, and pts gives each
                // line's start index in X and its length in Y. Centered text drops by half the
                // spare height: a 30-high rect with one line at spacing 12 leaves 18, so the
                // origin moves down 9, and Far moves it the whole 18. Text taller than rc stays
                // anchored at the top.
                float fall = pts.Length * fLS;
                float fremain = rc.Height - fall;

                if (fremain > 0)
                {
                    switch (sf.LineAlignment)
                    {
                        case StringAlignment.Center:
                            ptOrigin.Y -= fremain / 2;
                            break;
                        case StringAlignment.Far:
                            ptOrigin.Y -= fremain;
                            break;
                    }
                }
            }

            // draw text 

            X = ptOrigin.X;
            Y = ptOrigin.Y;

            // first is false only for the first line; every later line closes the previous text
            // object and opens a new one.
            bool first = false;
            int nBeginByte = int.MaxValue;

            foreach (PointF pt in pts)
            {
                if (first)
                {
                    doc.Write("ET\r\n");
                    doc.Write("BT\r\n");

                    if (drawFont)
                    {
                        doc.Write(doc._cmdFont);
                    }
                }
                first = true;

                // A line goes through GetTrimmedString when it reaches the end of the text or when
                // the next line would fall below rc's bottom edge plus one font size. Either case
                // also ends the loop once the line is drawn.
                bool atBoundOfRegion = (pt.X + pt.Y >= text.Length);
                bool atBottomOfRect = ptOrigin.Y - fLS < rc.Y + fontPdf.Size;

                // check whether text in rectangle or not.
                // if exceed, trim text and '...' will be attached.
                string strLine = text.Substring((int)pt.X, (int)pt.Y);
                if (atBoundOfRegion | atBottomOfRect)
                {
                    strLine = doc.GetTrimmedString(strLine, atBoundOfRegion, font, (int)rc.Width, sf);
                }

                float fPrevK = 0;
                SortedList<float, string> infos = new SortedList<float, string>();

                // Each character's advance is the width of "[c]" less the width of "[]". infos
                // maps each running offset to its character, and after the loop fPrevK holds the
                // whole line's width.
                float fWidthT = doc.MeasureString("[]", font).Width;

                for (int i = 0; i < strLine.Length; i++)
                {
                    string chT = strLine.Substring(i, 1);

                    infos.Add(fPrevK, strLine.Substring(i, 1));

                    fPrevK += doc.MeasureString(string.Format("[{0}]", chT), font).Width - fWidthT;
                }

                // align text
                if (sf.Alignment != StringAlignment.Near)
                {
                    // The line width found above is used to center or right-align the line inside
                    // rc.
                    switch (sf.Alignment)
                    {
                        case StringAlignment.Center:
                            ptOrigin.X += (rc.Width - fPrevK) / 2;
                            break;
                        case StringAlignment.Far:
                            ptOrigin.X += rc.Width - fPrevK;
                            break;
                    }
                }

                // The first character is placed by an absolute move to the line origin, lowered by
                // F. Each later one moves right by the difference between offsets, with a vertical
                // move of F - F = 0 inside TextOut. For "ab" with widths 5 and 6, that gives Td x
                // (y - F), then Td 5 0.
                foreach (float fK in infos.Keys)
                {
                    string strT = infos[fK];

                    if (fK > 0)
                    {
                        ptOrigin = new PointF(fK - fPrevK, F);
                    }
                    fPrevK = fK;

                    TextOut(doc, strT, ptOrigin, fontPdf.Size, F);
                }

                // The next line's origin is one line spacing lower, back at the original x.
                Y -= fLS;
                ptOrigin.X = X;
                ptOrigin.Y = Y;

                if (atBoundOfRegion | atBottomOfRect)
                {
                    // Stopping after a trimmed line returns the index where that line's source
                    // text ends.
                    nBeginByte = (int)(pt.X + pt.Y);
                    break;
                }
            }

            return nBeginByte;
        }
        /// <summary>
        /// Writes a Td move to pt lowered by baseHeight, then a Tj that shows the text; null or
        /// empty text writes nothing at all.
        /// </summary>
        private void TextOut(C1PdfDocumentBase doc, string text, PointF pt, float fontSize, float baseHeight)
        {
            if (text == null || text.Length == 0)
            {
                return;
            }

            // process for tabulation char
            text = C1PdfDocument.Tabulation(text);

            // align Y-pos
            pt.Y -= baseHeight;

            // write text position
            string fmt = string.Format("{0} {1} Td\r\n",
                doc.FmtDouble(pt.X), doc.FmtDouble(pt.Y));
            string cmd = " Tj\r\n";

            doc.Write(fmt);

            // text value
            byte[] b;
        
            // Text fields, signatures and push buttons write the TextToBytes result as a hex
            // string of its first two bytes, padding a single byte with 00; DrawText passes one
            // character per call. Other fields write their default-encoded bytes through
            // WriteData.
            if (_field is PdfTextFieldBase || _field is PdfSignature || _field is PdfPushButton)
            {
                b = doc.TextToBytes(text, false);
                doc.Write(string.Format("<{0}{1}>", b[0].ToString("X2"), b.Length > 1 ? b[1].ToString("X2") : "00"));
            }
            else
            {
                b = C1.Util.FontSubSet.GetDefaultBytes(text);
                doc.WriteData(b, null, false);
            }

            // command
            doc.Write(cmd);
        }
        /// <summary>
        /// Maps a CheckmarkType to the one character drawn with the ZapfDingbats font, both for CA
        /// and for the checked view; an unknown type falls back to the Check code.
        /// </summary>
        private static string GetRadioCheckSymbol(CheckmarkType type)
        {
            switch (type)
            {
                case CheckmarkType.Check:
                    return "4";
                case CheckmarkType.Circle:
                    return "l";
                case CheckmarkType.Cross:
                    return "8";
                case CheckmarkType.Diamond:
                    return "u";
                case CheckmarkType.Square:
                    return "n";
                case CheckmarkType.Star:
                    return "H";
                default:
                    return "4"; // check
            }
        }
    }
}
