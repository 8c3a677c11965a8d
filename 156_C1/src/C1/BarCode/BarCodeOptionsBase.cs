/*
 * Common base for the per-symbology option objects. It holds the barcode that should hear about
 * changes, plus helpers that compare encodings by code page, with null standing for the UTF-8
 * default. Subclasses call NotifyChangeValue from their setters, and it forwards to the registered
 * INotify so the owning barcode marks its engine stale. Equality is defined by runtime type plus
 * ToString text.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace C1.BarCode
{
    public abstract class BarCodeOptionsBase : ICloneable
    {
        internal static readonly Encoding DEFAULT_ENCODING;
        
        static BarCodeOptionsBase()
        {
            DEFAULT_ENCODING = Encoding.UTF8;
        }

        private INotify m_Notify;

        /// <summary>
        /// Returns whether the stored encoding changed, and currentValue must not be null. Null
        /// means UTF-8: a current UTF-8 with null gives false, while a current ASCII with null
        /// stores UTF-8 and gives true.
        /// </summary>
        internal static bool SetEncoding(ref Encoding currentValue, Encoding value)
        {
            if (value == null && currentValue.CodePage == DEFAULT_ENCODING.CodePage || 
                value != null && (currentValue.CodePage == value.CodePage)) 
            {
                return false;
            }

            currentValue = value ?? DEFAULT_ENCODING;
            return true;
        }

        internal static bool AreEncodingEqual(Encoding v1, Encoding v2)
        {
            if (v1 == null && v2 == null)
            {
                return true;
            }

            if (v1 == null || v2 == null)
            {
                return false;
            }

            return v1.CodePage == v2.CodePage;
        }

        internal static bool IsDefaultEncoding(Encoding encoding)
        {
            return encoding == null || AreEncodingEqual(encoding, DEFAULT_ENCODING);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetNotify(INotify notify)
        {
            m_Notify = notify;
        }

        protected void NotifyChangeValue()
        {
            if (m_Notify != null)
            {
                m_Notify.ChangeValue(this);
            }
        }

        public abstract object Clone();

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param>
        public override bool Equals(object obj)
        {
            // Two Ean128Fnc1Options that both print "300;0;2" are equal, while options of
            // different types never are, even with equal text.
            return obj != null && obj.GetType() == GetType() && obj.ToString() == ToString();
        }

        public abstract void AssignFrom(BarCodeOptionsBase source);

        /// <summary>
        /// Does nothing by default; option classes that drive a BarEngine override it to copy their
        /// settings onto it.
        /// </summary>
        internal virtual void UpdateBarEngine(BarEngine engine) { }
    }
}
