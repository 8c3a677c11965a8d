// The options dialogs of the PDF (C1PdfFilter), HTML, metafile and CSV filters, in no part of this edition: written
// from their callers (the filters' CopyPropertiesToOptionsForm/CopyPropertiesFromOptionsForm and their providers'
// OptionsFormClass). Each lays its own controls above the buttons of ExportOptionsFormBase.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.Document.Export
{
    /// <summary>The options dialog of <see cref="C1PdfFilter"/>: the PDF options of its base, nothing more.</summary>
    public class PdfOptionsForm : PdfOptionsFormBase
    {
    }

    /// <summary>The options dialog of the HTML filter.</summary>
    public class HtmlOptionsForm : ExportOptionsFormBase
    {
        protected CheckBox m_chkPaged;
        protected CheckBox m_chkShowNavigator;
        protected CheckBox m_chkSingleFile;

        public HtmlOptionsForm()
        {
            m_chkPaged = new CheckBox { Text = "Paged", AutoSize = true, Location = new Point(8, 8) };
            m_chkShowNavigator = new CheckBox { Text = "Show navigator", AutoSize = true, Location = new Point(8, 30) };
            m_chkSingleFile = new CheckBox { Text = "Single file", AutoSize = true, Location = new Point(8, 52) };
            // The navigator moves between pages, so it is offered for paged output only.
            m_chkPaged.CheckedChanged += (s, e) => m_chkShowNavigator.Enabled = m_chkPaged.Checked && m_chkPaged.Enabled;
            Controls.AddRange(new Control[] { m_chkPaged, m_chkShowNavigator, m_chkSingleFile });
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Paged
        {
            get { return m_chkPaged.Checked; }
            set { m_chkPaged.Checked = value; }
        }

        /// <summary>Whether the paged choice can be changed (the document source has both kinds of output).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PagedEnabled
        {
            get { return m_chkPaged.Enabled; }
            set
            {
                m_chkPaged.Enabled = value;
                m_chkShowNavigator.Enabled = m_chkPaged.Checked;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowNavigator
        {
            get { return m_chkShowNavigator.Checked; }
            set { m_chkShowNavigator.Checked = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SingleFile
        {
            get { return m_chkSingleFile.Checked; }
            set { m_chkSingleFile.Checked = value; }
        }
    }

    /// <summary>The options dialog of the metafile filter: the kind of metafile written.</summary>
    public class EmfOptionsForm : ExportOptionsFormBase
    {
        private static readonly EmfType[] s_types = { EmfType.EmfOnly, EmfType.EmfPlusOnly, EmfType.EmfPlusDual };

        protected ComboBox m_cmbMetafileType;

        public EmfOptionsForm()
        {
            var label = new Label { Text = "Metafile type:", AutoSize = true, Location = new Point(8, 11) };
            m_cmbMetafileType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 8), Width = 160 };
            foreach (EmfType type in s_types)
                m_cmbMetafileType.Items.Add(type);
            m_cmbMetafileType.SelectedIndex = 0;
            Controls.AddRange(new Control[] { label, m_cmbMetafileType });
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EmfType MetafileType
        {
            get { return (EmfType)m_cmbMetafileType.SelectedItem; }
            set
            {
                int index = Array.IndexOf(s_types, value);
                m_cmbMetafileType.SelectedIndex = index < 0 ? 0 : index;
            }
        }
    }

    /// <summary>The options dialog of the CSV filter: the tolerance within which text is taken as one row or column.</summary>
    public class CsvOptionsForm : ExportOptionsFormBase
    {
        protected NumericUpDown m_numTolerance;

        public CsvOptionsForm()
        {
            var label = new Label { Text = "Tolerance:", AutoSize = true, Location = new Point(8, 11) };
            m_numTolerance = new NumericUpDown { Minimum = 0, Maximum = 1000, Location = new Point(110, 8), Width = 80 };
            Controls.AddRange(new Control[] { label, m_numTolerance });
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Tolerance
        {
            get { return (int)m_numTolerance.Value; }
            set { m_numTolerance.Value = Math.Max(m_numTolerance.Minimum, Math.Min(m_numTolerance.Maximum, value)); }
        }
    }
}
