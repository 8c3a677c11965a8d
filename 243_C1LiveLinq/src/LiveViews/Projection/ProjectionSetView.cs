/*
 * Keeps an unordered projection: a dictionary maps each source row to its single result row.
 * Lookups by source row are therefore direct, and no ordinals are kept. The constructor always
 * drops order from the source arguments. Change logs are read as a map of one change entry per
 * source row and applied row by row. This view raises Add and Remove itself and routes edits
 * through the shared transformation with ordinal -1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using C1.LiveLinq.LiveViews.Transformation;

namespace C1.LiveLinq.LiveViews.Projection
{
    internal class ProjectionSetView<TSource, TResult> : ProjectionView<TSource, TResult>
    {
        private static readonly bool Tracing = Trace.IsEnabledFor(typeof(ProjectionSetView<,>));

        /// <summary>
        /// Keyed by source row, so a source row maps to at most one result row. Enumeration follows
        /// dictionary order, which is unspecified.
        /// </summary>
        private Dictionary<ViewRow<TSource>, UnaryRow<TSource, TResult>> _rows;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectionSetView{TSource, TResult}"/> class.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="transformation">An optional projection delegate.</param>
        public ProjectionSetView(UnaryViewArguments<TSource> args, UnaryTransformation<TSource, TResult> transformation)
            : base(args.DestroyOrder(), transformation)
        {
        }

        protected override void Initialize()
        {
            _rows = new Dictionary<ViewRow<TSource>, UnaryRow<TSource, TResult>>();
            base.Initialize();
        }

        protected override UnaryView<TSource, TResult> Clone(UnaryViewArguments<TSource> args)
        {
            return new ProjectionSetView<TSource, TResult>(args, _transformation.Clone());
        }

        protected override UnaryView<TSource, TResult2> Clone<TResult2>(UnaryTransformation<TSource, TResult2> transformation)
        {
            return new ProjectionSetView<TSource, TResult2>(ViewArgs.Clone(), transformation);
        }

        protected override IEnumerator<ViewRow<TResult>> GetEnumeratorCore()
        {
            foreach (var row in _rows.Values)
            {
                yield return row;
            }
        }

        public override ViewType Type
        {
            get
            {
                return ViewType.Set;
            }
        }

        protected override int GetCount()
        {
            return _rows.Count;
        }

        protected override void ProcessLog(SourceChanges<TSource> changes)
        {
            Trace.WriteLineIf(Tracing, "Processing changes");
            Trace.IncrementIndent();

            // The cast requires the set form of SourceChanges; any other subtype throws
            // InvalidCastException. Each entry holds the change recorded for one source row.
            foreach (var change in ((SourceChanges<TSource>.SetChanges)changes)._changes)
            {
                var sourceRow = change.Key;
                Trace.WriteLineIf(Tracing, "Change: {0}", change.Value);
                ProcessChange(sourceRow, change.Value);
            }

            Trace.DecrementIndent();
        }

        private void ProcessChange(
            ViewRow<TSource> sourceRow,
            ChangeMap<TSource>.Entry change
        )
        {
            switch (change.Type)
            {
                case RowChangeType.Add:
                    ProcessAddition(sourceRow);
                    break;

                case RowChangeType.Modify:
                    ProcessEdit(sourceRow, true);
                    break;

                case RowChangeType.Replace:
                    ProcessEdit(sourceRow, false);
                    break;

                case RowChangeType.Remove:
                    ProcessRemove(sourceRow, change.EditBeforeRemoving);
                    break;

                case RowChangeType.Reset:
                    Rebuild();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("changeType");
            }
        }

        private void ProcessAddition(ViewRow<TSource> sourceRow)
        {
            var item = _transformation.Transform(sourceRow.Item);
            var resultRow = CreateRow(sourceRow, item);
            try
            {
                // Dictionary.Add throws ArgumentException on a duplicate key. That exception is
                // turned into the view's duplicates-not-supported error, and the row is neither
                // stored nor announced.
                _rows.Add(sourceRow, resultRow);
            }
            catch (ArgumentException)
            {
                throw new InvalidOperationException(EMLiveViews.LiveViews_DuplicatesNotSupported.InvariantFormat(sourceRow));
            }
            OnChanged(resultRow, RowChangeType.Add);
        }

        private void ProcessEdit(
            ViewRow<TSource> sourceRow,
            bool isModification
        )
        {
            UnaryRow<TSource, TResult> resultRow;
            if (!_rows.TryGetValue(sourceRow, out resultRow))
            {
                throw new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(sourceRow));
            }

            // Passes -1 as the ordinal because this view keeps no positions.
            UpdateRow(resultRow, -1, isModification);
        }

        private void ProcessRemove(ViewRow<TSource> sourceRow, EditInfo editBeforeRemoving)
        {
            UnaryRow<TSource, TResult> resultRow;
            if (!_rows.TryGetValue(sourceRow, out resultRow))
            {
                throw new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(sourceRow));
            }
            // If the row was also edited before its removal, the edit is applied first so that the
            // row sent with the Remove change reflects it.
            if (editBeforeRemoving != null)
            {
                UpdateRow(resultRow, -1, editBeforeRemoving.IsModification);
            }

            // The entry is dropped before the Remove change is raised.
            _rows.Remove(sourceRow);
            OnChanged(resultRow, RowChangeType.Remove);
        }

        protected override void RebuildCore()
        {
            // Refills from the source contents. This method raises no Add changes itself, unlike
            // ProcessAddition.
            _rows.Clear();
            foreach (var row in Source.View)
            {
                _rows.Add(row, CreateRow(row));
            }
        }

        public override void ProcessResultSelectorChanged()
        {
            // The counter is incremented around the whole loop and decremented in finally, so it
            // is restored even if UpdateRow throws. Because it is a counter, nested suppression
            // also works.
            _transformation._suppressRaiseModified++;
            try
            {
                foreach (var row in _rows.Values)
                {
                    UpdateRow(row, -1, false);
                }
            }
            finally
            {
                _transformation._suppressRaiseModified--;
            }
        }

    }
}
