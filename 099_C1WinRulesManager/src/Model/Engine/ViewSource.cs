/*
 * Presents a formattable view as an ISource with one extra alias field. Reading the alias reads
 * CurrentField instead, so an expression can refer to the value being formatted by a fixed name.
 * All other reads, field names and the item count pass straight through to the view.
 */
using System.Collections.Generic;
using C1.Win.CoditionalFormatting;

namespace C1.Win.RulesManager.Model.Engine
{
    internal class ViewSource : ISource
    {
        private IFormattableView _view;

        public string CurrentField { get; set; }
        public string CurrentFieldAlies { get; set; }

        public ViewSource(IFormattableView view)
        {
            this._view = view;
        }

        public object GetValue(int item, string field)
        {
            // For example, with the alias "CurrentValue" and CurrentField "Price", GetValue(3,
            // "CurrentValue") returns row 3 of Price.
            if (field == CurrentFieldAlies)
            {
                return _view.GetValue(item, CurrentField);
            }
            else
            {
                return _view.GetValue(item, field);
            }
        }

        public IEnumerable<string> GetFieldNames()
        {
            var names = _view.GetFieldNames();
            var list = names != null ? new List<string>(names) : new List<string>();
            // The alias is appended after the view's names even when it is null.
            list.Add(CurrentFieldAlies);
            return list;
        }

        public int GetItemCount()
        {
            return _view.GetItemCount();
        }
    }
}
