/*
 * Extends the form style with child spacing, margins and an empty-area background color, each kept
 * in the inherited property store under its own name string and read back with a cast. The
 * constructor seeds all four properties, so the getters' casts always find a stored value. Each
 * property has a ShouldSerialize and Reset pair that the Windows Forms designer locates by name,
 * so the property is written out only when IsDefaultProperty reports a change. ApplyToStyle copies
 * the inherited settings onto a framework style and then adds DPI-scaled margins.
 */
using C1.Framework;
using C1.Win.RulesManager.Localization;
using SmartAssembly.Attributes;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.RulesManager.Styles
{
    /// <summary>
    /// Defines a common set of style properties that can be inherited by style that derive from it.
    /// </summary>
    public class CommonStyle : FormStyle
    {
        /// <summary>
        /// Initial values pass through the setters and therefore through SetProperty, the same as
        /// any later assignment.
        /// </summary>
        internal CommonStyle()
        {
            ChildSpacingHorz = 0;
            ChildSpacingVert = 0;
            // Thickness.Empty and Color.Empty start the element with no margins and no fill colour
            // of its own.
            Margins = Thickness.Empty;
            EmptyBackColor = Color.Empty;
        }

        #region public interface

        /// <summary>
        /// Returns false without changes when dst is null. Otherwise it applies the FormStyle
        /// settings first and then writes Margins, so the scaled margin is the last value this
        /// method assigns to dst.Margins.
        /// </summary>
        public override bool ApplyToStyle(Framework.Style dst)
        {
            if (dst == null)
                return false;

            base.ApplyToStyle(dst);

            // The stored Margins stay unscaled, and only the copy sent to dst passes through
            // Util.HighDpi.Scale, so repeated applies do not compound the scaling.
            dst.Margins = Util.HighDpi.Scale(Margins);

            return true;
        }
        #endregion

        /// <summary>
        /// Gets or sets the amount of horizontal space between child elements.
        /// </summary>
        [C1Description("Style.ChildSpacingHorz", "Gets or sets the amount of horizontal space between child elements.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int ChildSpacingHorz
        {
            // The string key must match the name used by the ShouldSerialize and Reset helpers
            // below.
            get { return (int)GetProperty("ChildSpacingHorz"); }
            set { SetProperty(value, "ChildSpacingHorz"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeChildSpacingHorz()
        {
            // Returning false here keeps the designer from writing this property into generated
            // code.
            return !IsDefaultProperty("ChildSpacingHorz");
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetChildSpacingHorz()
        {
            // The designer calls this from its Reset command for the property.
            ResetProperty("ChildSpacingHorz");
        }

        /// <summary>
        /// Gets or sets the amount of vertical space between child elements.
        /// </summary>
        [C1Description("Style.ChildSpacingVert", "Gets or sets the amount of vertical space between child elements.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int ChildSpacingVert
        {
            get { return (int)GetProperty("ChildSpacingVert"); }
            set { SetProperty(value, "ChildSpacingVert"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeChildSpacingVert()
        {
            return !IsDefaultProperty("ChildSpacingVert");
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetChildSpacingVert()
        {
            ResetProperty("ChildSpacingVert");
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetMargins()
        {
            ResetProperty("Margins");
        }

        ///<summary>
        /// Gets or sets the System.Drawing.Color used to paint the empty space background
        ///</summary>
        [C1Description("Style.EmptyBackColor", " Gets or sets the System.Drawing.Color used to paint the empty space background")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color EmptyBackColor
        {
            // Color.Empty from the constructor is a stored value, so this unboxing cast succeeds
            // before any colour is set.
            get { return (Color)GetProperty("EmptyBackColor"); }
            set { SetProperty(value, "EmptyBackColor"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeEmptyBackColor()
        {
            return !IsDefaultProperty("EmptyBackColor");
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetEmptyBackColor()
        {
            ResetProperty("EmptyBackColor");
        }
    }
}
