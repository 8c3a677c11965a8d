/*
 * Coalesces change notifications raised while an update is open into at most one event. Callers
 * open and close nesting levels with ++ and --. While a level is open and no event is being
 * raised, IsActive is true, and changes go to ProcessChanged instead of straight out.
 * ProcessChanged moves a three-state machine. When the last level closes, Flush emits either the
 * single stored Modify event or one Reset, through a wrapper that marks the raise as in progress.
 */
using System;

namespace C1.LiveLinq.Collections
{
    internal class BatchUpdate<T>
    {
        /// <summary>
        /// NoChanges means nothing is pending. SingleItemChange means only Modify events for one
        /// item have arrived. AllItems means anything else, reported as a Reset.
        /// </summary>
        private enum State
        {
            NoChanges,
            SingleItemChange,
            AllItems
        }

        private readonly Action<SourceChangeEventArgs<T>> _onChanged;
        private State _state;
        
        private SourceChangeEventArgs<T> _singleItemChange;

        private int _level;

        private bool _raisingEvent;

        public BatchUpdate(Action<SourceChangeEventArgs<T>> onChanged)
        {
            // Every flushed event passes through Raise, which holds _raisingEvent true for the
            // callback and clears it in finally even if a handler throws.
            _onChanged = (e) => Raise(onChanged, e);
        }

        private static SourceChangeEventArgs<T> ClearPropertyDescriptor(SourceChangeEventArgs<T> e)
        {
            return e;
        }

        private void Raise(Action<SourceChangeEventArgs<T>> handler, SourceChangeEventArgs<T> e)
        {
            _raisingEvent = true;
            try
            {
                handler(e);
            }
            finally
            {
                _raisingEvent = false;
            }
        }

        public void ProcessChanged(SourceChangeEventArgs<T> e)
        {
            switch (_state)
            {
                case State.NoChanges:
                    // Only a Modify can be kept as a single event. An Add, Remove or Reset forces
                    // a full Reset on flush.
                    if (e.ChangeType == SourceChangeType.Modify)
                    {
                        _state = State.SingleItemChange;
                        _singleItemChange = ClearPropertyDescriptor(e);
                    }
                    else
                    {
                        _state = State.AllItems;
                    }

                    break;
                case State.SingleItemChange:
                    // Example: a Modify on A followed by another Modify on A keeps one event. A
                    // Modify on A followed by a Modify on B, or by any non-Modify, escalates to
                    // AllItems.
                    if (e.ChangeType != _singleItemChange.ChangeType || !Equals(_singleItemChange.Item, e.Item))
                    {
                        _state = State.AllItems;
                        break;
                    }

                    // same state
                    goto case State.AllItems;
                case State.AllItems:
                    // same state
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Flush()
        {
            switch (_state)
            {
                case State.SingleItemChange:
                    _onChanged(_singleItemChange);
                    _singleItemChange = null;
                    // After emitting, the goto reaches the NoChanges case, which clears the state
                    // so the next batch starts empty.
                    goto case State.NoChanges;

                case State.AllItems:
                    _onChanged(SourceChangeEventArgs<T>.Reset);
                    goto case State.NoChanges;

                case State.NoChanges:
                    _state = State.NoChanges;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public bool IsActive
        {
            // Returns false while a batched event is being raised, so changes made from inside
            // that handler go out immediately instead of into the batch being flushed.
            get { return _level > 0 && !_raisingEvent; }
        }

        public static BatchUpdate<T> operator ++(BatchUpdate<T> update)
        {
            ++update._level;
            return update;
        }

        public static BatchUpdate<T> operator --(BatchUpdate<T> update)
        {
            // Only the step that brings the level to zero flushes. Inner closes of nested batches
            // just decrement.
            if (--update._level == 0)
            {
                update.Flush();
            }

            return update;
        }
    }

}
