/*
 * Wraps an inner barcode engine behind a lazily rebuilt facade. Setters for the value, check
 * digit, composite type and module sizing only set a dirty flag, and so do option changes that
 * arrive through INotify. Any read that needs the engine (label, FNC1 support, sizing, rendering)
 * calls InitBarCode first. InitBarCode asks the subclass for a fresh engine, copies the shared
 * settings onto it and converts the value. Render draws with the size the engine stored during its
 * last CalculateSize.
 */
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    internal abstract class BarCodeBase : IBarCode, INotify
    {
        private string m_Value = string.Empty;
        private bool m_CheckDigit = true;
        private bool m_IsAutoModuleSize = true;

        /// <summary>
        /// Set by every change and cleared only after a completed rebuild in InitBarCode; while it
        /// is true, the cached engine is stale.
        /// </summary>
        private bool m_IsDirty;
        private InnerBarCodeBase m_BarCode;
        /// <summary>
        /// Assigned by subclass constructors. Subclasses without an options object leave it null,
        /// so Options returns null for them.
        /// </summary>
        protected BarCodeOptionsBase m_Options;

        private GS1CompositeType m_GS1CompositeType;

        private double m_FixedModuleSize;

        public string CaptionLabel
        {
            get
            {
                // Reading the label builds and converts the engine if needed, so it can throw
                // whatever conversion throws, for example the base conversion's BarCodeException
                // for an empty value.
                InitBarCode();
                return m_BarCode.Label;
            }
        }

        public bool HasFnc1Support
        {
            get
            {
                InitBarCode();
                return m_BarCode.HasFnc1Support;
            }
        }

        public BarCodeOptionsBase Options
        {
            get
            {
                return m_Options;
            }
        }

        public GS1CompositeType GS1CompositeType
        {
            get
            {
                return m_GS1CompositeType;
            }
            set
            {
                if (m_GS1CompositeType == value)
                {
                    return;
                }

                m_GS1CompositeType = value;
                NotifyChangeValue(this);
            }
        }

        public bool IsAutoModuleSize
        {
            get
            {
                return m_IsAutoModuleSize;
            }
            set
            {
                if (m_IsAutoModuleSize == value)
                {
                    return;
                }

                m_IsAutoModuleSize = value;
                NotifyChangeValue(this);
            }
        }

        public double FixedModuleSize
        {
            get
            {
                return m_FixedModuleSize;
            }
            set
            {
                if (System.Math.Abs(m_FixedModuleSize - value) < double.Epsilon)
                {
                    return;
                }

                m_FixedModuleSize = value;
                NotifyChangeValue(this);
            }
        }

        /// <summary>
        /// Both values are compared together, so a repeated call with the same pair leaves the
        /// cached engine untouched.
        /// </summary>
        public void Init(string value, bool checkDigit)
        {
            if (m_Value == value && m_CheckDigit == checkDigit)
            {
                return;
            }

            m_Value = value;
            m_CheckDigit = checkDigit;
            NotifyChangeValue(this);
        }

        public void Render(IDrawingDevice dc, Color fillColor, Point location)
        {
            InitBarCode();

            m_BarCode.Render(dc, fillColor, new Point(location.X, location.Y));
        }

        public Size CalculateSize(Size desiredSize)
        {
            InitBarCode();

            m_BarCode.ClipSize = desiredSize.IsEmpty ? new Size(0, 0) : desiredSize;

            Size ret = m_BarCode.CalculateSize();
            // A width of zero from the engine is replaced by the requested width. With an empty
            // request, the width stays zero.
            if (ret.Width == 0 && !desiredSize.IsEmpty)
            {
                ret.Width = desiredSize.Width;
            }

            // A result within 0.005 of the requested size on both axes snaps to the request:
            // asking for 200×80 and getting 200.003×80 returns exactly 200×80.
            return !desiredSize.IsEmpty && System.Math.Abs(desiredSize.Width - ret.Width) <= 0.005 &&
                   System.Math.Abs(desiredSize.Height - ret.Height) <= 0.005
                ? desiredSize
                : ret;
        }

        /// <summary>
        /// Entry point for the options object that subclass constructors register; any option
        /// change just marks the engine stale.
        /// </summary>
        void INotify.ChangeValue(object sender)
        {
            NotifyChangeValue(this);
        }
        private void NotifyChangeValue(object sender)
        {
            m_IsDirty = true;
        }

        private void InitBarCode()
        {
            if (m_BarCode != null && !m_IsDirty)
            {
                return;
            }

            // Cleared only after rebuilding. If creation or ConvertCode throws, the state stays
            // dirty and the engine is rebuilt on the next call.

            m_BarCode = OnCreateBarCode();
            m_BarCode.IsAutoModuleSize = IsAutoModuleSize;
            m_BarCode.FixedMoudleSize = FixedModuleSize;
            m_BarCode.Value = m_Value;
            m_BarCode.CheckDigit = m_CheckDigit;
            m_BarCode.ConvertCode();
            m_IsDirty = false;
        }

        protected abstract InnerBarCodeBase OnCreateBarCode();
    }
}
