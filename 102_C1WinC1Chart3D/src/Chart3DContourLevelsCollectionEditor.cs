/*
 * Edits contour levels with a manual undo. EditValue clones each level's style and records its
 * level before the dialog opens, and the cancel handler only raises a flag. After a cancelled
 * dialog, the recorded fill, line color, pattern, thickness and level are copied back. The
 * returned collection is notified of changes whether or not the edit was cancelled.
 */
using System.ComponentModel;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class Chart3DContourLevelsCollectionEditor : c1PreorderedReadOnlyCollectionEditor
    {
        private Chart3DContourLevelsCollection _coll;
        private Chart3DContourStyle[] _styles;
        private double[] _vals;
        private bool _cancel = false;
        public Chart3DContourLevelsCollectionEditor(System.Type type)
            : base(type)
        {

        }

        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object obj)
        {
            // Reset on every call so a cancel from an earlier session does not trigger a restore.
            _cancel = false;
            if (obj is Chart3DContourLevelsCollection)
            {
                _coll = (Chart3DContourLevelsCollection)obj;
                int count = _coll.Count;
                _styles = new Chart3DContourStyle[count];
                _vals = new double[count];
                for (int i = 0; i < count; i++)
                {
                    // Cloned so that edits the dialog makes to the live style do not reach the
                    // snapshot.
                    _styles[i] = (Chart3DContourStyle)((System.ICloneable)_coll[i].Style).Clone();
                    _vals[i] = _coll[i].Level;
                }
            }
            object newValue = base.EditValue(context, provider, obj);
            if (_cancel && _coll != null && _styles != null)
            {
                // Restores only indices present in both the snapshot and the collection; e.g. 5
                // saved and 4 now restores indices 0 through 3.
                int mincount = System.Math.Min(_coll.Count, _styles.Length);
                for (int i = 0; i < mincount; i++)
                {
                    _coll[i].Style.FillColor = _styles[i].FillColor;
                    _coll[i].Style.LineStyle.Color = _styles[i].LineStyle.Color;
                    _coll[i].Style.LineStyle.Pattern = _styles[i].LineStyle.Pattern;
                    _coll[i].Style.LineStyle.Thickness = _styles[i].LineStyle.Thickness;
                    _coll[i].m_level = _vals[i];
                }
            }
            Chart3DContourLevelsCollection newColls = null;
            if (newValue is Chart3DContourLevelsCollection)
                newColls = (Chart3DContourLevelsCollection)newValue;
            if (newColls != null)
                newColls.NotifyChanges();
            return newValue;
        }

        protected override void OnCancelButtonClick(object sender, System.EventArgs e)
        {
            _cancel = true;
        }
    }

}
