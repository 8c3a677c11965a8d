/*
 * Exposes the background and foreground colors of a wrapped NodeCellStyle as an expandable
 * designer property, forwarding every get and set to it. The ShouldSerialize and Reset methods
 * follow the designer's ShouldSerializeX/ResetX naming pattern. They delegate by reflection to
 * same-named methods on the style's runtime type, so the style decides what is persisted and how
 * values are restored. When no such method exists, the ShouldSerialize forms return false and the
 * Reset forms do nothing.
 */
namespace C1.Win.TreeView.Styles
{
    using System.ComponentModel;
    using System.Drawing;
    using C1.Win.TreeView.Localization;

    /// <summary>
    /// Containing the style of Node.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ItemStyle
    {
        private NodeCellStyle _style;

        /// <summary>
        /// Constructor
        /// </summary>
        internal ItemStyle(NodeCellStyle style)
        {
            // Keeps the reference; the properties below read and write through it rather than
            // holding their own values.
            _style = style;
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> The background color of node.
        /// </summary>
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        public Color BackColor
        {
            get
            {
                return _style.BackColor;
            }

            set
            {
                _style.BackColor = value;
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            // The lookup uses the runtime type and includes non-public instance methods. The found
            // method must return bool because its result is unboxed.
            var mi = _style.GetType().GetMethod("ShouldSerializeBackColor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            return mi != null && (bool)mi.Invoke(_style, null);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBackColor()
        {
            // Looks up the style's own ResetBackColor, public or not; if the method is missing,
            // this call does nothing.
            var mi = _style.GetType().GetMethod("ResetBackColor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            if (mi != null)
            {
                mi.Invoke(_style, null);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> The foreground color of node.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
        public Color ForeColor
        {
            get
            {
                return _style.ForeColor;
            }

            set
            {
                _style.ForeColor = value;
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeForeColor()
        {
            // Uses the same lookup as ShouldSerializeBackColor, so a style without this method
            // reports that ForeColor need not be saved.
            var mi = _style.GetType().GetMethod("ShouldSerializeForeColor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            return mi != null && (bool)mi.Invoke(_style, null);
        }

        
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetForeColor()
        {
            var mi = _style.GetType().GetMethod("ResetForeColor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            if (mi != null)
            {
                mi.Invoke(_style, null);
            }
        }

        /// <summary>
        /// Virtual so that a derived item style can replace the whole-object check. The base
        /// version asks the style's own ShouldSerialize and returns false if the style has none.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual bool ShouldSerialize()
        {
            var mi = _style.GetType().GetMethod("ShouldSerialize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            return mi != null && (bool)mi.Invoke(_style, null);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual void Reset()
        {
            // Delegates to the style's parameterless Reset when it is found.
            var mi = _style.GetType().GetMethod("Reset", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            if (mi != null)
            {
                mi.Invoke(_style, null);
            }
        }
    }
}
