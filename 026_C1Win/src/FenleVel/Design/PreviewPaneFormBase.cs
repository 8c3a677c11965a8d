namespace C1.Win.FenleVel.Design {
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal abstract class PreviewPaneFormBase : C1.Win.FenleVel.Design.DropDownFormBase {
		/// <summary>
		/// Narrows the base Control to FenleVelPane; the cast throws if another control type is
		/// assigned.
		/// </summary>
		public new FenleVelPane Control {
			get {
				return (FenleVelPane)base.Control;
			}
		}
	}
}
