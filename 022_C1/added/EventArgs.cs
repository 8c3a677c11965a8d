// The designer's event arguments, written from how the designer raises them: field creation with the rectangle the
// user drew, deletion/move/resize that handlers may cancel or restrict, and the rendering of fields and section
// headers that handlers may take over (Handled) or leave to the default drawing (Render).
using System;
using System.ComponentModel;
using System.Drawing;
using C1.C1Report;

namespace C1.Win.C1ReportDesigner
{
    /// <summary>Arguments of the CreateField event.</summary>
    public class CreateFieldEventArgs : EventArgs
    {
        public CreateFieldEventArgs(Section section, Rectangle clientRect, Rectangle sectionRect, object createFieldInfo)
        {
            Section = section;
            ClientRect = clientRect;
            FieldRect = sectionRect;
            CreateFieldInfo = createFieldInfo;
        }

        /// <summary>Gets the section the field is dropped into.</summary>
        public Section Section { get; private set; }
        /// <summary>Gets the rectangle drawn, in client pixels.</summary>
        public Rectangle ClientRect { get; private set; }
        /// <summary>Gets the rectangle drawn, in twips within the section.</summary>
        public Rectangle FieldRect { get; private set; }
        /// <summary>Gets the designer's CreateFieldInfo.</summary>
        public object CreateFieldInfo { get; private set; }
    }

    /// <summary>Arguments of the DeleteField event.</summary>
    public class DeleteFieldEventArgs : CancelEventArgs
    {
    }

    /// <summary>Arguments of the MoveCopyFields event.</summary>
    public class MoveCopyFieldsEventArgs : EventArgs
    {
        /// <summary>Gets or sets whether the fields may be moved.</summary>
        public bool AllowMove { get; set; } = true;
        /// <summary>Gets or sets whether the fields may be copied.</summary>
        public bool AllowCopy { get; set; } = true;
    }

    /// <summary>Arguments of the ResizeFieldSection event.</summary>
    public class ResizeFieldSectionEventArgs : CancelEventArgs
    {
        public ResizeFieldSectionEventArgs(HitTestInfo hitTestInfo)
        {
            HitTestInfo = hitTestInfo;
        }

        /// <summary>Gets where the resize starts.</summary>
        public HitTestInfo HitTestInfo { get; private set; }
    }

    /// <summary>Arguments of the RenderField event.</summary>
    public class RenderFieldEventArgs : EventArgs
    {
        readonly C1ReportDesigner _designer;

        public RenderFieldEventArgs(C1ReportDesigner designer, Graphics graphics, Rectangle bounds, Field field, Section section, string text)
        {
            _designer = designer;
            Graphics = graphics;
            Bounds = bounds;
            Field = field;
            Section = section;
            Text = text;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public Field Field { get; private set; }
        public Section Section { get; private set; }
        /// <summary>Gets or sets the text drawn.</summary>
        public string Text { get; set; }
        /// <summary>Gets or sets whether the handler drew the field (so the default drawing is skipped).</summary>
        public bool Handled { get; set; }

        /// <summary>Draws the field the default way: background, design-time content (text or picture), border.</summary>
        public void Render()
        {
            Graphics g = Graphics;
            Rectangle rc = Bounds;
            if (Field.BackColor.A > 0)
                using (Brush b = new SolidBrush(Field.BackColor))
                    g.FillRectangle(b, rc);
            string text = Text;
            Image img = null;
            try { Field.GetContent(ref text, ref img, true); }
            catch (Exception) { img = null; }
            if (Field.LineSlant == LineSlantEnum.Up || Field.LineSlant == LineSlantEnum.Down)
            {
                using (Pen p = new Pen(Field.BorderColor))
                {
                    if (Field.LineSlant == LineSlantEnum.Up) g.DrawLine(p, rc.Left, rc.Bottom, rc.Right, rc.Top);
                    else g.DrawLine(p, rc.Left, rc.Top, rc.Right, rc.Bottom);
                }
                return;
            }
            if (img != null)
                g.DrawImage(img, rc);
            else if (!string.IsNullOrEmpty(text))
            {
                using (Brush b = new SolidBrush(Field.ForeColor))
                using (StringFormat sf = new StringFormat())
                {
                    int a = (int)Field.Align;
                    sf.Alignment = a / 3 == 1 ? StringAlignment.Center : a / 3 == 2 ? StringAlignment.Far : StringAlignment.Near;
                    sf.LineAlignment = a % 3 == 1 ? StringAlignment.Center : a % 3 == 2 ? StringAlignment.Far : StringAlignment.Near;
                    if (!Field.WordWrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
                    float zoom = (float)_designer.ZoomFactor;
                    using (Font font = new Font(Field.Font.FontFamily, Field.Font.SizeInPoints * zoom, Field.Font.Style))
                        g.DrawString(text, font, b, rc, sf);
                }
            }
            if (Field.BorderStyle != BorderStyleEnum.Transparent)
                using (Pen p = new Pen(Field.BorderColor))
                    g.DrawRectangle(p, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
        }
    }

    /// <summary>Arguments of the RenderSectionHeader event.</summary>
    public class RenderSectionHeaderEventArgs : EventArgs
    {
        readonly C1ReportDesigner _designer;

        public RenderSectionHeaderEventArgs(C1ReportDesigner designer, Graphics graphics, Rectangle bounds, Section section, string name, string groupCaption)
        {
            _designer = designer;
            Graphics = graphics;
            Bounds = bounds;
            Section = section;
            Name = name;
            GroupCaption = groupCaption;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public Section Section { get; private set; }
        /// <summary>Gets or sets the section name drawn.</summary>
        public string Name { get; set; }
        /// <summary>Gets or sets the group caption drawn after the name (empty for sections of no group).</summary>
        public string GroupCaption { get; set; }
        /// <summary>Gets or sets whether the handler drew the header (so the default drawing is skipped).</summary>
        public bool Handled { get; set; }

        /// <summary>Draws the header the default way: the selected, hot or default background, the name and the group caption.</summary>
        public void Render()
        {
            C1ReportDesigner.SectionHeaderAttrs attrs = _designer.SelectedSection == Section ? _designer._sectionHeaderSelected
                : _designer.HotSectionIndex >= 0 && _designer.HotSectionIndex < _designer._sectionCache.Count && _designer.SI(_designer.HotSectionIndex).Section == Section
                    ? _designer._sectionHeaderHot : _designer._sectionHeaderDefault;
            Rectangle rc = DesignerUtils.DrawArea(Graphics, attrs.Background, Bounds, _designer._borderStyleSection, attrs.BorderColor, SystemColors.Control);
            using (StringFormat sf = new StringFormat { LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            {
                rc.Inflate(-4, 0);
                using (Brush b = new SolidBrush(attrs.SectionForeColor))
                    Graphics.DrawString(Name, _designer.Font, b, rc, sf);
                if (!string.IsNullOrEmpty(GroupCaption))
                {
                    int w = (int)Graphics.MeasureString(Name + "  ", _designer.Font).Width;
                    rc.X += w;
                    rc.Width -= w;
                    using (Brush b = new SolidBrush(attrs.GroupForeColor))
                        Graphics.DrawString(GroupCaption, _designer._fontGroup, b, rc, sf);
                }
            }
        }
    }
}
