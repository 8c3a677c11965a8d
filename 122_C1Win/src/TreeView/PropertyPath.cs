/*
 * Maps tree levels to names and converts between that map and a backslash-separated path string.
 * SetPath rebuilds the map while the overridden notification methods count suppressed change
 * events instead of raising them, then raises a single Reset if anything changed. GetValue falls
 * back to the nearest lower level, so a short path still answers for deeper levels.
 */
using C1.Win.Collections.ObjectModel;
using System;
using System.Collections.Specialized;
using System.Linq;

namespace C1.Win.TreeView
{
    /// <summary>
    ///     Represents a dictionary that can be used for filtering or grouping the path of the node.
    /// </summary>
    public class PropertyPath : ObservableDictionary<int, string>
    {
        /// <summary>
        ///     Returns a path of nodes associated with the node depth.
        /// </summary>
        /// <returns>path string</returns>
        public string GetPathString()
        {
            // Negative keys are ignored; without any non-negative key the path is empty.
            var level = Keys.Where(x => x >= 0);
            if (level.Count() == 0)
            {
                return string.Empty;
            }

            // The array spans every level up to the highest key. Missing levels stay null and join
            // as empty segments, so keys 0:A and 2:C give A, an empty segment and C, separated by
            // backslashes.
            var values = new string[System.Linq.Enumerable.Max(level) + 1];
            foreach (var key in level)
            {
                values[key] = this[key];
                if (values[key] == null)
                {
                    values[key] = string.Empty;
                }
            }

            return string.Join("\\", values);
        }

        /// <summary>
        ///     Sets the path from the passed string.
        /// </summary>
        /// <param name="path">A path to the node.</param>
        public void SetPath(string path)
        {
            // Counting restarts at zero, so only changes made by this call decide whether Reset
            // fires.
            _collectionChangedOccurred = 0;
            _stopCollectionChanged = true;
            Clear();
            if (!string.IsNullOrEmpty(path))
            {
                var levels = path.Split('\\');
                for (int i = 0; i < levels.Length; i++)
                {
                    Add(i, levels[i]);
                }
                var lastLevel = levels.Last();
                // Brackets around the last segment are removed only when something lies between
                // them: a last segment [B] is stored as B, while a bare [] is kept as is.
                if (lastLevel.Length > 2 && lastLevel[0] == '[' && lastLevel[lastLevel.Length - 1] == ']')
                {
                    this[levels.Length - 1] = lastLevel.Substring(1, lastLevel.Length - 2); // skip []
                }
            }
            _stopCollectionChanged = false;
            if (_collectionChangedOccurred > 0)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        ///     Returns the level name of the tree hierarchy mapped with the value defined in TreeDefinition[n].
        /// </summary>
        /// <param name="level">Tree Level.</param>
        /// <returns></returns>
        public string GetValue(int level)
        {
            if (ContainsKey(level))
            {
                return this[level] != null ? this[level] : string.Empty;
            }

            // DefaultIfEmpty(0) supplies a key 0 for an empty map; the ContainsKey check below
            // then turns that key into an empty result.
            var lessLevels = Keys
                .DefaultIfEmpty(0)
                .Where(x => x >= 0)
                .OrderBy(key => key)
                .Where(key => key < level);

            if (lessLevels.Count() == 0)
            {
                return string.Empty;
            }

            // Uses the highest stored level below the requested one; with keys 0:A and 1:B,
            // GetValue(3) returns B.
            var lastLessLevel = lessLevels.Last();
            if (ContainsKey(lastLessLevel))
            {
                return this[lastLessLevel] != null ? this[lastLessLevel] : string.Empty;
            }

            return string.Empty;
        }

        public override string ToString()
        {
            return GetPathString();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // While SetPath runs, notifications are counted instead of raised.
            if (_stopCollectionChanged)
            {
                ++_collectionChangedOccurred;
            }
            else
            {
                base.OnCollectionChanged(e);
            }
        }        

        protected override void OnItemChanged(ItemChangedEventArgs<ObservableKeyValuePair<int, string>> e)
        {
            // Item edits made during SetPath are counted the same way, so they also lead to the
            // single Reset.
            if (_stopCollectionChanged)
            {
                ++_collectionChangedOccurred;
            }
            else
            {
                base.OnItemChanged(e);
            }
        }
        
        private int _collectionChangedOccurred;
        private bool _stopCollectionChanged;
    }
}
