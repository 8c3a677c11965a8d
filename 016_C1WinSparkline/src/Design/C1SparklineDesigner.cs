/*
 * Adds design-time support to the sparkline control. On initialization it stores the component and
 * adds an about verb to the designer's verbs. It also exposes a lazily created action list holding
 * a C1SparklineActionList, which shows the same about box from the smart tag. Both captions come
 * from a localized format string filled with the component's type name.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.Sparkline.Design
{
    /// <summary>
    /// Provides support for C1Sparkline designer functionality.
    /// </summary>
    public class C1SparklineDesigner : ControlDesigner
    {
        private C1Sparkline _sparkline;
        private DesignerActionListCollection _actions;

        #region Overrides

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            if (!(component is System.Windows.Forms.Control)) throw new ArgumentException();
            _sparkline = component as C1Sparkline;
            Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_sparkline.GetType().Name), AboutBox));
        }

        /// <summary>
        /// Gets the design-time action lists supported by the component associated with the designer.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Created on first access and reused afterwards, so the designer host gets the
                // same collection each time.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new C1SparklineActionList(this));
                }
                return _actions;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Gets the control verb text using the convention "About" + component name.
        /// </summary>
        internal static string GetAboutVerbCaption(string name)
        {
            // Formats with the current culture; with a format of "About {0}" and the type name
            // C1Sparkline the caption becomes "About C1Sparkline".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                Localization.DesignStrings.StrAboutVerbCaption, name);
        }


        #endregion

        #region Smart Tag Actions (Verbs) Handlers

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void AboutBox(object sender, EventArgs e)
        {
            _sparkline.ShowAboutBox();
        }


        #endregion
    }
}
