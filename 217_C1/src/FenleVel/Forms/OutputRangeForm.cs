/*
 * Edits an output range: the user picks all pages, a from–to page range or a typed page list, and
 * can set inverted order. SetOutputRange loads an OutputRange into the controls and
 * BuildOutputRange turns them back into a new one. The three radio buttons share the form as
 * parent, so checking one clears the others. Editing a spinner or the list text checks the
 * matching button, which is how BuildOutputRange knows which field to read. The OK handler checks
 * the chosen input and only then closes the dialog with DialogResult.OK; Cancel closes it through
 * the button's own DialogResult.
 */
using System;

using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.Localization;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Forms
{
    [EndUserLocalizeOptions]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class OutputRangeForm : BaseForm
    {	
        public OutputRangeForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it is handed this form, whose controls only
            // exist once that call has built them.
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(OutputRangeForm));
        }

        public virtual void SetOutputRange(OutputRange range)
        {
            // The maximums are set first: NumericUpDown throws for a value outside
            // Minimum..Maximum, and the spinners start at its default Maximum of 100.
            m_numToPageNumber.Maximum = range.MaxPageNumber;
            m_numFromPageNumber.Maximum = range.MaxPageNumber;

            // A type with no case here leaves whichever button is already checked. The PageList
            // case fills the text from range.ToString(), and the resulting TextChanged event
            // checks the list button again.
            switch (range.Type)
            {
                case OutputRangeTypeEnum.All:
                    m_rbtnAll.Checked = true;
                    break;
                case OutputRangeTypeEnum.PageList:
                    m_rbtnPageList.Checked = true;
                    m_txtPageList.Text = range.ToString();
                    break;
                case OutputRangeTypeEnum.PageRange:
                    m_rbtnPageRange.Checked = true;
                    m_numFromPageNumber.Value = range.FromPage;
                    m_numToPageNumber.Value = range.ToPage;
                    break;
            }
            // The inverted flag is copied for every type, including All.
            m_chkInverted.Checked = range.Inverted;
        }

        /// <summary>
        /// The first checked radio button decides which constructor is used, and the spinner values
        /// are cast from decimal to int. It returns null only when no button is checked.
        /// </summary>
        public virtual OutputRange BuildOutputRange()
        {
            OutputRange range;

            if (m_rbtnAll.Checked)
                range = new OutputRange();
            else if (m_rbtnPageRange.Checked)
                range = new OutputRange((int)m_numFromPageNumber.Value, (int)m_numToPageNumber.Value);
            else if (m_rbtnPageList.Checked)
                range = new OutputRange(m_txtPageList.Text);
            else
                return null;

            // Inverted is set on the new range whichever type was chosen.
            range.Inverted = m_chkInverted.Checked;
            return range;
        }

        /// <summary>
        /// A non-null customType wins over defaultType. Either type needs a public parameterless
        /// constructor and must derive from OutputRangeForm, or the cast throws.
        /// </summary>
        public static OutputRangeForm CreateForm(Type customType, Type defaultType)
        {
            if (customType != null)
                return (OutputRangeForm)Activator.CreateInstance(customType);
            else
                return (OutputRangeForm)Activator.CreateInstance(defaultType);
        }


        /// <summary>
        /// Disabling a button does not uncheck it, so a disabled choice can still be the one
        /// BuildOutputRange reads.
        /// </summary>
        public bool AllowAll
        {
            get
            {
                return m_rbtnAll.Enabled;
            }
            set
            {
                m_rbtnAll.Enabled = value;
            }
        }

        public bool AllowPageRange
        {
            get
            {
                return m_rbtnPageRange.Enabled;
            }
            set
            {
                // The labels and spinners are toggled with the button so that range input cannot
                // be edited while the choice is off.
                m_rbtnPageRange.Enabled = value;
                m_lblFrom.Enabled = value;
                m_numFromPageNumber.Enabled = value;
                m_lblTo.Enabled = value;
                m_numToPageNumber.Enabled = value;
            }
        }

        public bool AllowPageList
        {
            get
            {
                return m_rbtnPageList.Enabled;
            }
            set
            {
                m_rbtnPageList.Enabled = value;
                m_txtPageList.Enabled = value;
            }
        }

        public bool AllowInverted
        {
            get
            {
                return m_chkInverted.Enabled;
            }
            set
            {
                m_chkInverted.Enabled = value;
            }
        }

        /// <summary>
        /// The getter reads only the To spinner. The setter keeps both spinners on the same
        /// maximum.
        /// </summary>
        public int MaxPageNumber
        {
            get
            {
                return (int)m_numToPageNumber.Maximum;
            }
            set
            {
                m_numToPageNumber.Maximum = value;
                m_numFromPageNumber.Maximum = value;
            }
        }

        /// <summary>
        /// Both spinners raise this handler, so changing either one selects the page range.
        /// </summary>
        private void m_numFromPageNumber_ValueChanged(object sender, EventArgs e)
        {
            m_rbtnPageRange.Checked = true;
        }

        private void m_txtPagesList_TextChanged(object sender, EventArgs e)
        {
            m_rbtnPageList.Checked = true;
        }

        /// <summary>
        /// Any rejected input shows an error, moves focus to the bad field and returns without
        /// setting DialogResult, so the dialog stays open. For example, from 5 to 3 fails because 5
        /// &gt; 3, while from 3 to 3 passes.
        /// </summary>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            if (m_rbtnPageRange.Checked)
            {
                if ((int)m_numFromPageNumber.Value > (int)m_numToPageNumber.Value)
                {
                    ActiveControl = m_numFromPageNumber;
                    MessageBox.Show(this, Strings.OutputRangeForm.InvalidPagesRange, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else if (m_rbtnPageList.Checked)
            {
                // The list text counts as invalid when ParseString returns null for it.
                if (OutputRange.ParseString(m_txtPageList.Text) == null)
                {
                    ActiveControl = m_txtPageList;
                    MessageBox.Show(this, Strings.OutputRangeForm.InvalidPagesList, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }            

            // Setting DialogResult on the modal form closes it, and ShowDialog then returns OK.
            DialogResult = DialogResult.OK;
        }
    }
}
