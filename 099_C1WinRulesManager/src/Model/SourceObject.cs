/*
 * Wraps a formattable view together with a C1CalcEngine built on RulesEngine. The engine reads the
 * view through a ViewSource whose alias "CurrentValue" maps to the field being formatted. The
 * object keeps an ordered list of rules, each paired with the numeric minimum and maximum found in
 * the cells the rule applies to. Boundaries are computed when a rule is added or replaced, using
 * the row count and field list captured at construction or at the last FullUpdate. Each mutating
 * call can optionally ask the view to repaint.
 */
using System.Collections.Generic;
using System.Globalization;
using C1.CalcEngine;
using C1.Win.CoditionalFormatting;
using C1.Win.RulesManager.Model.Engine;

namespace C1.Win.RulesManager.Model
{
    /// <summary>
    /// Wraps a formattable view together with the calculation engine used to evaluate
    /// the rules. Also contains a list of the applying rules and the rules
    /// boundaries.
    /// </summary>
    /// <seealso cref="ISourceObject">ISourceObject Interface</seealso>
    internal class SourceObject : ISourceObject
    {
        /// <summary>
        /// Index of the last row, so an empty view gives -1 and every boundary scan covers no rows.
        /// </summary>
        private int _lastItem;
        /// <summary>
        /// Snapshot of the view's field names. Boundary scans read only columns that appear in it.
        /// </summary>
        private IEnumerable<string> _fields;
        private IList<IRuleInfo> _ruleInfos;
        private const string c_currentValueName = "CurrentValue";

        #region Constructors

        /// <summary>
        /// Creates a <see cref="SourceObject"/> for the specified view and prepares its
        /// calculation engine.
        /// </summary>
        /// <param name="view">The <see cref="IFormattableView"/> object that is going to be
        /// used to handle the rules.</param>
        public SourceObject(IFormattableView view)
        {
            _ruleInfos = new List<IRuleInfo>();
            // With a null view, View and Engine stay null and every computed boundary is
            // BoundaryValue.Empty.
            if (view != null)
            {
                View = view;
                var source = new ViewSource(view) { CurrentFieldAlies = c_currentValueName };
                Engine = new C1CalcEngine(new RulesEngine()) { DataSource = source };

                _lastItem = view.GetItemCount() - 1;
                _fields = view.GetFieldNames();
            }
        }

        #endregion

        /// <summary>
        /// Used only to parse cell text while boundaries are computed. Changing it affects only
        /// boundaries computed afterwards.
        /// </summary>
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        /// <inheritdoc cref="ISourceObject.View"/>
        public IFormattableView View { get; private set; }
        /// <inheritdoc cref="ISourceObject.Engine"/>
        public C1CalcEngine Engine { get; private set; }

        #region Rules

        /// <inheritdoc cref="ISourceObject.AddRule"/>
        public void AddRule(int idx, IRule rule, bool update = true)
        {
            // idx may equal Count, which appends the rule. Any other out-of-range index is ignored
            // silently, with no repaint.
            if (idx >= 0 && idx <= _ruleInfos.Count)
            {
                _ruleInfos.Insert(idx, new RuleInfo(rule, GetBoundaryValue(rule)));
                if (update)
                {
                    UpdateView();
                }
            }
        }
        /// <inheritdoc cref="ISourceObject.RemoveRule"/>
        public void RemoveRule(int idx, bool update = true)
        {
            if (idx >= 0 && idx < _ruleInfos.Count)
            {
                _ruleInfos.RemoveAt(idx);
                if (update)
                {
                    UpdateView();
                }
            }
        }
        /// <inheritdoc cref="ISourceObject.MoveRule"/>
        public void MoveRule(int oldIdx, int newIdx, bool update = true)
        {
            // Both indexes must name existing rules. Because the rule is removed before it is
            // inserted, moving from 0 to 2 in [A,B,C] gives [B,C,A].
            if (oldIdx >= 0 && oldIdx < _ruleInfos.Count
                && newIdx >= 0 && newIdx < _ruleInfos.Count)
            {
                IRuleInfo rule = _ruleInfos[oldIdx];
                _ruleInfos.RemoveAt(oldIdx);
                _ruleInfos.Insert(newIdx, rule);
                if (update)
                {
                    UpdateView();
                }
            }
        }
        /// <inheritdoc cref="ISourceObject.UpdateRule"/>
        public void UpdateRule(int idx, IRule rule, bool update = true)
        {
            if (idx >= 0 && idx < _ruleInfos.Count)
            {
                // When the stored info already matches the rule, its boundaries are kept and the
                // rescan of the view is skipped. The repaint still happens if requested.
                if (!_ruleInfos[idx].Match(rule))
                {
                    _ruleInfos[idx] = new RuleInfo(rule, GetBoundaryValue(rule));
                }
                if (update)
                {
                    UpdateView();
                }
            }
        }
        /// <inheritdoc cref="ISourceObject.UpdateRules"/>
        public void UpdateRules(IEnumerable<IRule> rules, bool update = true)
        {
            // Clears the list first, so null or empty input leaves no rules.
            _ruleInfos.Clear();
            if (rules != null)
            {
                foreach (IRule rule in rules)
                {
                    _ruleInfos.Add(new RuleInfo(rule, GetBoundaryValue(rule)));
                }
            }
            if (update)
            {
                UpdateView();
            }
        }
        /// <inheritdoc cref="ISourceObject.UpdateView"/>
        public void UpdateView()
        {
            if (View != null)
            {
                View.UpdateView();
            }
        }
        /// <inheritdoc cref="ISourceObject.FullUpdate"/>
        public void FullUpdate(IEnumerable<IRule> rules, bool update = true)
        {
            // Gives the engine a fresh ViewSource and recaptures the row count and fields before
            // the rules' boundaries are recomputed, so the new boundaries reflect the view's
            // current data.
            if (View != null)
            {
                var source = new ViewSource(View) { CurrentFieldAlies = c_currentValueName };
                Engine.DataSource = source;

                _lastItem = View.GetItemCount() - 1;
                _fields = View.GetFieldNames();
            }

            UpdateRules(rules, update);
        }
        /// <inheritdoc cref="ISourceObject.GetBoundaries"/>
        public BoundaryValue GetBoundaries(int idx)
        {
            if (idx >= 0 && idx < _ruleInfos.Count)
            {
                return _ruleInfos[idx].Boundaries;
            }
            // An out-of-range index returns BoundaryValue.Empty rather than throwing.
            return BoundaryValue.Empty;
        }

        private BoundaryValue GetBoundaryValue(IRule rule)
        {
            bool firstFound = true;
            var boundaries = BoundaryValue.Empty;
            if (View != null && rule?.AppliesTo != null)
            {
                // A rule with an empty AppliesTo covers every field and every row.
                if (rule.AppliesTo.Count == 0)
                {
                    UpdateBoundaries(_fields, 0, _lastItem, ref boundaries, ref firstFound);
                }
                else
                {
                    foreach (var range in rule.AppliesTo)
                    {
                        if (range is ItemRange ir)
                        {
                            // Rows are clamped to the view. With _lastItem at 9, a range of 5 to
                            // 20 scans rows 5 to 9. In an empty view, firstRow becomes 0 and
                            // lastRow -1, so no rows are read.
                            var firstRow = System.Math.Max(0, System.Math.Min(ir.FirstItem, _lastItem));
                            var lastRow = System.Math.Min(ir.LastItem, _lastItem);
                            UpdateBoundaries(_fields, firstRow, lastRow, ref boundaries, ref firstFound);
                            continue;
                        }
                        if (range is FieldRange fr)
                        {
                            UpdateBoundaries(fr.Fields, 0, _lastItem, ref boundaries, ref firstFound);
                            continue;
                        }
                        if (range is CustomItemRange cir)
                        {
                            // Restricts the scan to both the range's rows, clamped as for
                            // ItemRange, and its own fields.
                            var firstRow = System.Math.Max(0, System.Math.Min(cir.FirstItem, _lastItem));
                            var lastRow = System.Math.Min(cir.LastItem, _lastItem);
                            UpdateBoundaries(cir.Fields, firstRow, lastRow, ref boundaries, ref firstFound);
                            continue;
                        }
                    }
                }
            }
            // Ranges of any other type are skipped. All ranges feed the same boundaries and the
            // same firstFound flag, so Min and Max span every range. If no numeric cell is found,
            // Empty is returned.
            return boundaries;
        }
        private void UpdateBoundaries(IEnumerable<string> columns, int firstRow, int lastRow, ref BoundaryValue boundaries, ref bool firstFound)
        {
            // A range with no fields contributes nothing.
            if (columns == null)
            {
                return;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                foreach (string column in columns)
                {
                    bool find = false;
                    // Columns that are not in the captured field list are not read.
                    foreach (var name in _fields)
                    {
                        if (name == column)
                        {
                            find = true;
                            break;
                        }
                    }
                    if (find)
                    {
                        var value = View.GetValue(row, column)?.ToString();
                        // Cell text is parsed with NumberStyles.Float under Culture, so the
                        // decimal separator follows that culture. Text that is not numeric is
                        // ignored.
                        if(value != null && float.TryParse(value, NumberStyles.Float, Culture, out float floatValue))
                        {
                            // The first parsed value seeds both Min and Max. For example, cells
                            // "3", "abc", "1.5" and "8" give Min 1.5 and Max 8.
                            if (firstFound)
                            {
                                firstFound = false;
                                boundaries.Min = floatValue;
                                boundaries.Max = floatValue;
                            }
                            else
                            {
                                boundaries.Min = System.Math.Min(boundaries.Min, floatValue);
                                boundaries.Max = System.Math.Max(boundaries.Max, floatValue);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
