/*
 * Connects a rule list to the formattable views it is attached to. Each attached view gets a
 * SourceObject, and every change to Rules is forwarded to all sources. When a view raises
 * ItemFormatting, enabled, valid rules are evaluated in list order with that view's engine, and
 * the styles of matching rules are merged into the item's style. BeginUpdate and EndUpdate keep a
 * nesting count; while it is non-zero, sources are called with notify set to false and field lists
 * are not refreshed. The final EndUpdate re-sends the whole rule list to every source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.Win.CoditionalFormatting;
using C1.Win.RulesManager.Model.Engine;

namespace C1.Win.RulesManager.Model
{
    internal class RulesModel : BaseNotifyPropertyChanged, IRulesModel
    {
        /// <summary>
        /// Occurs when the rules have changed.
        /// </summary>
        public event ListChangedEventHandler RulesChanged;

        /// <summary>
        /// Occurs before the tooltip is shown.
        /// </summary>
        public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;

        /// <summary>
        /// Raises the <see cref="BeforeTooltipShow"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnBeforeTooltipShow(BeforeTooltipShowEventArgs e)
        {
            BeforeTooltipShow?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="BeforeTooltipShow"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public void RaiseBeforeTooltipShow(BeforeTooltipShowEventArgs e)
        {
            OnBeforeTooltipShow(e);
        }

        /// <summary>
        /// Nesting depth of BeginUpdate calls; zero means not updating.
        /// </summary>
        private int _update;

        /// <summary>
        /// Always starts with c_currentValueName, followed by the distinct field names of the
        /// attached views.
        /// </summary>
        List<string> _fields;

        CultureInfo _culture;

        public RulesModel()
        {
            _culture = CultureInfo.CurrentCulture;
            _fields = new List<string>();
            _fields.Add(c_currentValueName);
            _sources = new List<SourceObject>();

            Expressions = new ExpressionsModel(this);
            // The Rules property initializer has already run by this point, so Rules is not null.
            Rules.ListChanged += OnRulesChanged;
        }

        public RuleCollection Rules { get; private set; } = new RuleCollection();

        /// <summary>
        /// Turns each list change into a per-source call. The last argument is !IsUpdating, so
        /// views are told to refresh only outside an update.
        /// </summary>
        private void OnRulesChanged(object sender, ListChangedEventArgs e)
        {
            void sourcesUpdate(Action<SourceObject> act)
            {
                if ((_sources != null) && (_sources.Count > 0))
                    foreach (var s in _sources)
                        act(s);
            }
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // The rule is read after insertion, so Rules[e.NewIndex] is the added rule.
                    var newRule = Rules[e.NewIndex];
                    sourcesUpdate(s => s.AddRule(e.NewIndex, newRule, !IsUpdating));
                    break;
                case ListChangedType.ItemDeleted:
                    // The rule is already gone, so only its former index is passed.
                    sourcesUpdate(s => s.RemoveRule(e.NewIndex, !IsUpdating));
                    break;
                case ListChangedType.ItemMoved:
                    // For a priority move from 3 to 2, OldIndex is 3 and NewIndex is 2.
                    sourcesUpdate(s => s.MoveRule(e.OldIndex, e.NewIndex, !IsUpdating));
                    break;
                case ListChangedType.ItemChanged:
                    var updRule = Rules[e.NewIndex];
                    sourcesUpdate(s => s.UpdateRule(e.NewIndex, updRule, !IsUpdating));
                    break;
                default:
                    // Any other change type, such as a reset, resends the full list.
                    sourcesUpdate(s => s.UpdateRules(Rules, !IsUpdating));
                    break;
            }

            // Listeners are told only after every source has been updated.
            RulesChanged?.Invoke(this, e);
            OnPropertyChanged(nameof(Rules));
        }

        /// <summary>
        /// Earlier rules win conflicts because MergeStyles only fills what is still empty. A true
        /// StopIfTrue match ends the walk.
        /// </summary>
        private void OnItemFormatting(object sender, ItemFormattingEventArgs e)
        {
            var source = GetSource(sender);
            if (e == null || source == null || source.Engine == null)
                return;

            // An incoming style that already implements IItemStyleEx is modified in place.
            var style = e.Style as IItemStyleEx;

            for (int i = 0; i < Rules.Count; i++)
            {
                var rule = Rules[i];

                if (!rule.IsValid || !rule.Enabled)
                    continue;

                // Runs at most once, at the first enabled, valid rule. It copies a plain style
                // into an ItemStyle so later merges have an IItemStyleEx to write to.
                if (style == null && e.Style != null)
                {
                    style = new ItemStyle();
                    style.FontStyle = e.Style.FontStyle;
                    style.TextAlignment = e.Style.TextAlignment;
                    style.ForeColor = e.Style.ForeColor;
                    style.BorderColor = e.Style.BorderColor;
                    style.Icon = e.Style.Icon;
                }

                if (!IsInRange(e, rule))
                    continue;

                // The engine's data source, CurrentIndex and Expression are shared per source and
                // overwritten for each rule, so they must be set before every TryEvaluate.
                var vs = source.Engine.DataSource as ViewSource;
                if (vs != null)
                    vs.CurrentField = e.Field;

                source.Engine.CurrentIndex = e.Item;
                source.Engine.Expression = rule.Expression;

                object val = null;
                // Only a boolean true counts as a match. Failed evaluation or any other result
                // skips the rule.
                if (source.Engine.TryEvaluate(ref val) && ((val is bool) && ((bool)val)))
                {
                    // Passing i lets gradient points resolve against this rule's boundaries from
                    // the source.
                    style = MergeStyles(style, rule.Style, source, i);

                    //Update value in gradient.
                    if (style.Gradient != null && vs != null)
                    {
                        var v = vs.GetValue(e.Item, e.Field)?.ToString();

                        // The cell text is parsed with the model Culture, so with a German culture
                        // "1,5" gives 1.5.
                        if (v != null && float.TryParse(v, NumberStyles.Float, Culture, out var f))
                            style.Gradient.CurrentValue = f;
                    }

                    // Rules with a larger index are not evaluated for this item.
                    if (rule.StopIfTrue)
                    {
                        e.Style = style;
                        return;
                    }
                }
            }

            e.Style = style;
        }

        /// <summary>
        /// Only the source whose view raised the event is fully rebuilt. Fields are then regathered
        /// from all views.
        /// </summary>
        private void OnDataChanged(object sender, ListChangedEventArgs e)
        {
            if (_sources.Count == 0)
                return;

            foreach (var item in _sources)
            {
                if (item.View == sender)
                    item.FullUpdate(Rules, true);
            }

            UpdateFields();
            Expressions.Update();
            OnPropertyChanged("Sources");
        }

        /// <summary>
        /// main holds what earlier, higher-priority rules produced, and other fills only the parts
        /// still empty. At the first match (main null), other is cloned, so merges from later rules
        /// write into the clone rather than into the rule's own style object.
        /// </summary>
        private IItemStyleEx MergeStyles(IItemStyleEx main, IItemStyleEx other, ISourceObject source, int ruleIndex)
        {
            if (other == null)
                return main;

            if (main == null)
            {
                main = (IItemStyleEx)((ICloneable)other).Clone();

                if (main.Gradient != null)
                {
                    var boundary = source.GetBoundaries(ruleIndex);

                    if (main.Gradient.BackgroundPoints != null)
                    {
                        for (var i = 0; i < main.Gradient.BackgroundPoints.Length; i++)
                            main.Gradient.BackgroundPoints[i] = UpdateActualValue(main.Gradient.BackgroundPoints[i], boundary);
                    }

                    if (main.Gradient.HistogramPoints != null)
                    {
                        for (var i = 0; i < main.Gradient.HistogramPoints.Length; i++)
                            main.Gradient.HistogramPoints[i] = UpdateActualValue(main.Gradient.HistogramPoints[i], boundary);
                    }

                    if (main.Gradient.IconPoints != null)
                    {
                        for (var i = 0; i < main.Gradient.IconPoints.Length; i++)
                            main.Gradient.IconPoints[i] = UpdateActualValue(main.Gradient.IconPoints[i], boundary);
                    }
                }

                return main;
            }

            // Font flags accumulate: Bold from one rule and Italic from another give Bold |
            // Italic.
            main.FontStyle |= other.FontStyle;

            if (main.ForeColor.IsEmpty)
                main.ForeColor = other.ForeColor;

            if (main.BorderColor.IsEmpty)
                main.BorderColor = other.BorderColor;

            // The default ContentAlignment value is 0, which the code treats as unset.
            if (main.TextAlignment == default(System.Drawing.ContentAlignment))
                main.TextAlignment = other.TextAlignment;

            if (other.Gradient != null)
            {
                var boundary = source.GetBoundaries(ruleIndex);

                if (main.Gradient == null)
                    main.Gradient = new GradientSettings();

                if (main.Gradient.BackgroundPoints == null || (main.Gradient.BackgroundPoints.Length == 0))
                {
                    if (other.Gradient.BackgroundPoints != null && other.Gradient.BackgroundPoints.Length != 0)
                    {
                        main.Gradient.BackgroundPoints = new GradientPoint[other.Gradient.BackgroundPoints.Length];
                        for (var i = 0; i < other.Gradient.BackgroundPoints.Length; i++)
                            main.Gradient.BackgroundPoints[i] = UpdateActualValue(other.Gradient.BackgroundPoints[i], boundary);
                    }
                }

                // An empty HistogramColor marks "no histogram yet". Color, gradient flag and
                // points are then taken together from other.
                if (main.Gradient.HistogramColor.IsEmpty)
                {
                    main.Gradient.HistogramColor = other.Gradient.HistogramColor;
                    main.Gradient.IsGradientHistogram = other.Gradient.IsGradientHistogram;

                    if (other.Gradient.HistogramPoints != null && other.Gradient.HistogramPoints.Length != 0)
                    {
                        main.Gradient.HistogramPoints = new GradientPoint[other.Gradient.HistogramPoints.Length];
                        for (var i = 0; i < other.Gradient.HistogramPoints.Length; i++)
                            main.Gradient.HistogramPoints[i] = UpdateActualValue(other.Gradient.HistogramPoints[i], boundary);
                    }
                }

                if (main.Gradient.IconList == IconListKey.None)
                {
                    main.Gradient.IconList = other.Gradient.IconList;

                    if (other.Gradient.IconPoints != null && other.Gradient.IconPoints.Length != 0)
                    {
                        main.Gradient.IconPoints = new GradientPoint[other.Gradient.IconPoints.Length];
                        for (var i = 0; i < other.Gradient.IconPoints.Length; i++)
                            main.Gradient.IconPoints[i] = UpdateActualValue(other.Gradient.IconPoints[i], boundary);
                    }
                }
            }

            // A plain icon is taken only when no icon list is set, so a gradient icon set keeps
            // precedence.
            if (main.Gradient == null || (main.Gradient.IconList == IconListKey.None))
            {
                if (main.Icon == null)
                    main.Icon = other.Icon;
            }

            // A later plain BackColor is skipped if main already has a background gradient point
            // with a non-default Type and a visible, non-transparent color.
            if (main.BackColor.IsEmpty)
            {
                bool apply = true;
                if (main.Gradient != null && main.Gradient.BackgroundPoints != null && main.Gradient.BackgroundPoints.Length != 0)
                {
                    foreach (var p in main.Gradient.BackgroundPoints)
                    {
                        if (p.Type != default(GradientPointType) && !p.Color.IsEmpty && p.Color != System.Drawing.Color.Transparent)
                        {
                            apply = false;
                        }
                    }
                }
                if(apply)
                    main.BackColor = other.BackColor;
            
            }

            return main;
        }

        /// <summary>
        /// Resolves a point's ActualValue from the rule's data range. For Min 10, Max 50 and a
        /// Percent point of 25, the result is 10 + 40 × 0.25 = 20. Types without a case keep their
        /// own Value.
        /// </summary>
        private GradientPoint UpdateActualValue(GradientPoint point, BoundaryValue boundary)
        {
            switch (point.Type)
            {
                case GradientPointType.MaxValue:
                    point.ActualValue = boundary.Max;
                    break;
                case GradientPointType.MinValue:
                    point.ActualValue = boundary.Min;
                    break;
                case GradientPointType.Percent:
                    point.ActualValue = boundary.Min + (boundary.Max - boundary.Min) * (point.Value * 0.01f);
                    break;
                default:
                    point.ActualValue = point.Value;
                    break;
            }
            return point;
        }

        private SourceObject GetSource(object obj)
        {
            if (obj is IFormattableView)
            {
                if (_sources.Count == 0)
                    return null;

                // First() throws if sources exist but none wraps obj.
                return _sources.Where(x => x.View == obj).First();
            }

            return null;
        }

        /// <summary>
        /// Does nothing while updating. Otherwise it appends only names not already in _fields.
        /// </summary>
        private void AddFields(SourceObject source)
        {
            if (IsUpdating || source == null)
                return;

            foreach (var item in source.View.GetFieldNames())
            {
                if (!_fields.Contains(item))
                    _fields.Add(item);
            }
        }

        /// <summary>
        /// Rebuilds from scratch, keeping c_currentValueName first. It is skipped entirely while
        /// updating.
        /// </summary>
        private void UpdateFields()
        {
            if (IsUpdating)
                return;

            _fields.Clear();
            _fields.Add(c_currentValueName);

            foreach (var item in _sources)
            {
                AddFields(item);
            }
        }

        /// <summary>
        /// A null AppliesTo matches nothing and an empty one matches every item. Otherwise the rule
        /// applies when any non-null range contains the item and field.
        /// </summary>
        private bool IsInRange(ItemFormattingEventArgs e, IRule rule)
        {
            if (rule?.AppliesTo == null)
                return false;

            if (rule.AppliesTo.Count == 0)
                return true;

            foreach (var r in rule.AppliesTo)
            {
                if (r != null)
                {
                    if (r.IsInRange(e.Item, e.Field))
                        return true;
                }
            }

            return false;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // EndUpdate raises this with an empty name, which pushes the whole rule list to each
            // source. _update is already 0 then, so notify is true.
            if (string.IsNullOrEmpty(args.PropertyName))
            {
                foreach (var item in _sources)
                    item.UpdateRules(Rules, !IsUpdating);
            }
        }

        const string c_currentValueName = "CurrentValue";

        IList<SourceObject> _sources;

        public CultureInfo Culture
        {
            get => _culture;
            set
            {
                // This is a reference comparison, so a different but equal CultureInfo object
                // still updates every source.
                if (!ReferenceEquals(_culture, value))
                {
                    _culture = value;

                    foreach (var item in _sources)
                    {
                        item.Culture = Culture;
                        item.UpdateRules(Rules, !IsUpdating);
                    }

                    OnPropertyChanged(nameof(Culture));
                }
            }
        }

        public object DataSource
        {
            get
            {
                // Only the first attached source's data source is reported.
                if (_sources == null || _sources.Count == 0)
                    return null;

                return _sources[0].Engine.DataSource;
            }
        }

        public IEnumerable<string> Fields => _fields;

        public IExpressionsModel Expressions { get; private set; }

        /// <summary>
        /// Returns false for non-views and for views with no matching source.
        /// </summary>
        public bool IsAttached(object obj)
        {
            if (obj is IFormattableView)
            {
                if (_sources.Count == 0)
                    return false;

                var sources = _sources.Where(x => x.View == obj);

                if (sources == null || sources.Count() == 0)
                    return false;

                var source = _sources.First();

                return source != null;
            }

            return false;
        }

        /// <summary>
        /// Non-views and views already attached are ignored. The ordered steps are: subscribe,
        /// create the source, push the rules, merge field names, refresh expressions, then raise
        /// "Sources".
        /// </summary>
        public void AttachObject(object obj)
        {
            var view = obj as IFormattableView;
            if (view != null)
            {
                foreach (var item in _sources)
                {
                    if (item.View == obj)
                        return;
                }

                view.ItemFormatting += OnItemFormatting;
                view.DataChanged += OnDataChanged;

                var source = new SourceObject(view);
                _sources.Add(source);

                source.UpdateRules(Rules, !IsUpdating);

                AddFields(source);
                Expressions.Update();

                OnPropertyChanged("Sources");
            }
        }

        /// <summary>
        /// Handlers are always unsubscribed. With disposing true it returns right after, leaving
        /// the source in _sources.
        /// </summary>
        public void DetachObject(object obj, bool disposing = false)
        {
            var view = obj as IFormattableView;
            if (view != null)
            {
                view.ItemFormatting -= OnItemFormatting;
                view.DataChanged -= OnDataChanged;

                if (disposing)
                    return;

                for (int i = 0; i < _sources.Count; i++)
                {
                    var source = _sources[i];
                    if (source.View == obj)
                    {
                        _sources.Remove(source);
                        UpdateFields();
                        Expressions.Update();

                        if (!IsUpdating)
                            source.UpdateView();

                        OnPropertyChanged("Sources");
                    }
                }
            }
        }

        public bool IsObjectSupported(object obj)
        {
            return obj is IFormattableView;
        }

        /// <summary>
        /// Gets a value indicating whether the model is updating.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsUpdating
        {
            get { return _update != 0; }
        }

        /// <summary>
        /// Begin update.
        /// </summary>
        public virtual void BeginUpdate()
        {
            _update++;
        }

        /// <summary>
        /// End update.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Begin, Begin, End leaves the count at 1 and raises nothing; the next End reaches 0
            // and raises the change. Extra End calls clamp the count at 0 and still raise it.
            if (--_update <= 0)
            {
                _update = 0;
                OnPropertyChanged(string.Empty);
            }
        }

        #region IDisposable

        /// <summary>
        /// Releases the resources used by this <see cref="RulesModel"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by an instance of the <see cref="RulesModel"/> class and 
        /// optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Runs inside BeginUpdate and EndUpdate, so source calls get notify false. Views are
            // detached from last to first, and Rules is unhooked before Clear, so the clear is not
            // forwarded. EndUpdate then sends the emptied rule list to the sources still held in
            // _sources.
            if (disposing)
            {
                BeginUpdate();
                if (_sources.Count > 0)
                {
                    for (var i = _sources.Count - 1; i >= 0; i--)
                    {
                        DetachObject(_sources[i].View, disposing);
                    }
                }
                if (Rules != null)
                {
                    Rules.ListChanged -= OnRulesChanged;
                    Rules.Clear();
                }
                EndUpdate();
            }
        }
        #endregion
    }
}
