using C1.DataFilter;
using C1.Win.DataFilter.Localization;
using System.Windows.Forms;

namespace C1.Win.DataFilter
{
    /// <summary>
    /// Provides a way to custom filter by writing a customize <see cref="System.Windows.Forms.Control"/>.
    /// </summary>
    public abstract class CustomFilter : Filter
    {
        private Control _control;

        public CustomFilter(string propertyName = "") : base(propertyName, false)
        {
            
        }

        /// <summary>
        /// Gets or sets the customize <see cref="System.Windows.Forms.Control"/>. 
        /// </summary>
        public Control Control
        {
            get
            {
                return _control;
            }
            set
            {
                SetField(ref _control, value);
            }
        }

        /// <summary>
        /// The expression is computed from the control on each read and pushed to it on each set.
        /// </summary>
        public override Expression Expression { get { return GetExpression(); } internal set { SetExpression(value); } }

        protected abstract Expression GetExpression();

        protected abstract void SetExpression(Expression expression);
    }
}
