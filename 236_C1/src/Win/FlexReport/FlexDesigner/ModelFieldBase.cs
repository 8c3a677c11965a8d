namespace C1.Win.FlexReport.FlexDesigner
{
    using C1.Util.DX;

    /// <summary>
    /// Designer model of one field placed in a sub-section. The owner can be replaced through
    /// ChangeOwner, while the bounds and designer are set only by derived classes.
    /// </summary>
    internal abstract class ModelFieldBase
    {
        public ModelFieldBase(ModelSubSection ssec)
        {
            Owner = ssec;
        }

        public ModelSubSection Owner { get; private set; }
        public RectF Bounds { get; protected set; }
        public FieldBaseDesigner Designer { get; protected set; }

        public abstract bool IsDummy { get; }

        public abstract FieldBase Field { get; }

        public abstract string Text { get; }

        /// <summary>
        /// Only the reference is replaced; nothing here adds the field to the new sub-section or
        /// removes it from the old one.
        /// </summary>
        public void ChangeOwner(ModelSubSection newOwner)
        {
            Owner = newOwner;
        }

        /// <summary>
        /// Does nothing by default; derived models that keep bounds taken from the field override
        /// it.
        /// </summary>
        public virtual void UpdateBoundsFromField()
        {
        }

        // Return the resulting bounds if specified bounds were to be used.
        public abstract RectF SetBounds(RectF bounds);

        // Return the bounds (with new width and height) after resize.
        public abstract RectF SetSize(float width, float height);

        // Return the bounds (with new width and height) after move.
        public abstract RectF SetLocation(float x, float y);
    }
}
