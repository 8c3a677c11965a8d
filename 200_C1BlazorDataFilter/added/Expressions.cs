using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.DataCollection
{
    /// <summary>
    /// The members of the combination expression (145's Expression.cs, read into this edition) that 200's
    /// conditional filter and its presenters call: the condition rows edit the combination in place, and
    /// the presenters redraw when it changes.
    /// </summary>
    public partial class CombinationExpression : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void AddExpression(Expression expression)
        {
            Expressions.Add(expression);
            OnPropertyChanged(nameof(Expressions));
        }

        /// <summary>
        /// Returns false and raises nothing when the expression is not in the list.
        /// </summary>
        public bool RemoveExpression(Expression expression)
        {
            if (!Expressions.Remove(expression)) return false;
            OnPropertyChanged(nameof(Expressions));
            return true;
        }

        public void ClearExpressions()
        {
            if (Expressions.Count == 0) return;
            Expressions.Clear();
            OnPropertyChanged(nameof(Expressions));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The full-text filter's expression: an operation on the text with the case and whole-word options.
    /// </summary>
    public class TextExpression : OperationExpression
    {
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }

        protected override FilterExpression GetFilterExpression()
        {
            return new FilterTextExpression(PropertyName, FilterOperation, Value, MatchCase, MatchWholeWord);
        }
    }

    internal static class VirtualizationEx
    {
        extension(ISupportVirtualization collection)
        {
            /// <summary>
            /// A collection that loads its item ranges on demand (LoadAsync) is virtualizing: the filters
            /// then cannot list every value. Only the virtual collections implement the interface.
            /// </summary>
            public bool IsVirtualizing => collection != null;
        }
    }
}
