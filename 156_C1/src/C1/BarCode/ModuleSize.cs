namespace C1.BarCode
{
    /// <summary>
    /// Application of BarCode module size
    /// </summary>
    public class ModuleSize
    {
        /// <summary>
        /// Gets or sets BarWide
        /// </summary>
		public int BarWide
		{
			get
			{
                return _barWide;
			}
			// Every assignment notifies the attached owner, even when the value has not changed.
			set
			{
                _barWide = value;
                NotifyChangeValue();
			}
		}
        /// <summary>
        /// Gets or sets BarNarrow
        /// </summary>
        public int BarNarrow
        {
            get
            {
                return _barNarrow;
            }
            set
            {
                _barNarrow = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleSize" /> class.
        /// </summary>
        public ModuleSize()
        {
        }
        /// <summary>
        /// Takes narrow width first, then wide, and does not notify because no INotify is attached
        /// yet.
        /// </summary>
        public ModuleSize(int barNarrow, int barWide)
        {
            _barWide = barWide;
            _barNarrow = barNarrow;
        }

        /// <summary>
        /// Initializes INotify
        /// </summary>
        internal void SetNotify(INotify notify)
        {
            // Only one listener is kept, and a later call replaces the earlier one.
            m_Notify = notify;
        }
        /// <summary>
        /// Call INotify method
        /// </summary>
        protected void NotifyChangeValue()
        {
            if (m_Notify != null)
            {
                m_Notify.ChangeValue(this);
            }
        }
        /// <summary>
        /// Return the string that displays the values 
        /// </summary>
        /// <returns>Return the string that displays the values BarWide. BarNarrow.</returns>
        public override string ToString()
        {
            return string.Format("Narrow={0};Wide={1}", _barNarrow, _barWide);
        }

        private INotify m_Notify;

        /// <summary>
        /// Defaults give a wide bar twice the narrow width: Narrow=1, Wide=2.
        /// </summary>
        private int _barWide = 2;
        private int _barNarrow = 1;

    }
}
