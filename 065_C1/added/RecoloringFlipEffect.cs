namespace C1.Win.DxToolkit
{
    /// <summary>
    /// The recolouring effect with its output mirrored left to right (glyphs of a right-to-left layout, as the
    /// pane's outline buttons).
    /// </summary>
    internal class RecoloringFlipEffect : RecoloringEffect
    {
        public override bool MirrorsOutput
        {
            get { return true; }
        }
    }
}
