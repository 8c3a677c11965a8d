/*
 * Tooltip editor dialog that binds the shared editing UI of TooltipBaseEditorForm to one ribbon
 * control, reached through the ToolTipEditor that created it. OwnerTip, Context and Images all
 * read through that editor's RibbonControl and Context. ToolTipEditor.EditValue sets these before
 * showing the form and clears them afterwards. New images go into the control's ToolTipSettings,
 * or into the effective tooltip when an external tooltip is used. The settings can also be
 * snapshotted to XML bytes and restored.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Ribbon.Classes;
using C1.Win.C1Ribbon.Localization;
using C1.Win.SuperTooltip;
using C1.Win.SuperTooltip.Design;
using System.Xml;

namespace C1.Win.C1Ribbon.Design
{
    internal class ToolTipEditorForm : TooltipBaseEditorForm
    {
        private ToolTipEditor _toolTipEditor;
        /// <summary>
        /// Holds the XML bytes written by SaveTooltipSettings and read back by LoadTooltipSettings.
        /// It is null until the first save.
        /// </summary>
        private byte[] _storedSettings = null;

        internal ToolTipEditorForm(ToolTipEditor toolTipEditor)
        {
            _toolTipEditor = toolTipEditor;
            InitializeTooltipForm();
        }

        public override C1SuperTooltipBase OwnerTip
        {
            get
            {
                return _toolTipEditor.RibbonControl.EffectiveTooltip;
            }
        }

        public override ITypeDescriptorContext Context
        {
            get
            {
                return _toolTipEditor.Context;
            }
        }

        public override ImageCollection Images
        {
            get
            {
                return OwnerTip.Images;
            }
        }

        public override ImageEntry GetNewImage()
        {
            // A null entry is returned as null, and an entry lacking a key or an image is
            // discarded as null.
            ImageEntry entry = ImageEntry.NewEntry();
            if (entry != null)
            {
                if (string.IsNullOrEmpty(entry.Key) || entry.Image == null)
                {
                    entry = null;
                }
                else if (!_toolTipEditor.RibbonControl.IsExternalTooltip)
                {
                    // Images live in the control's own settings unless an external tooltip is
                    // used. An existing entry with the same key is returned instead of the new
                    // one, so no duplicate key is added.
                    ToolTipSettings toolTipSettings = _toolTipEditor.RibbonControl.ToolTipSettings;
                    int index = toolTipSettings.Images.IndexOf(entry.Key);
                    if (index >= 0)
                    {
                        entry = toolTipSettings.Images[index];
                    }
                    else
                    {
                        // With a change service, the add is bracketed by OnComponentChanging and
                        // OnComponentChanged for the Images property so the designer is notified.
                        // Without a service, the image is added directly.
                        IComponentChangeService service = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
                        if (service == null)
                        {
                            toolTipSettings.Images.Add(entry);
                        }
                        else
                        {
                            PropertyDescriptor pd = TypeDescriptor.GetProperties(toolTipSettings).Find("Images", false);
                            service.OnComponentChanging(toolTipSettings, pd);
                            toolTipSettings.Images.Add(entry);
                            service.OnComponentChanged(toolTipSettings, pd, null, null);
                        }
                    }
                }
                else
                {
                    // With an external tooltip, the same key lookup and add are applied to the
                    // effective tooltip's Images.
                    C1SuperTooltipBase tip = OwnerTip;
                    int index = tip.Images.IndexOf(entry.Key);
                    if (index >= 0)
                    {
                        entry = tip.Images[index];
                    }
                    else
                    {
                        IComponentChangeService service = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
                        if (service == null)
                        {
                            tip.Images.Add(entry);
                        }
                        else
                        {
                            PropertyDescriptor pd = TypeDescriptor.GetProperties(tip).Find("Images", false);
                            service.OnComponentChanging(tip, pd);
                            tip.Images.Add(entry);
                            service.OnComponentChanged(tip, pd, null, null);
                        }
                    }
                }
            }

            return entry;
        }

        protected override void SaveTooltipSettings()
        {
            // Closing the writer flushes it, so ToArray captures the complete XML.
            MemoryStream stream = new MemoryStream();
            XmlWriter writer = XmlWriter.Create(stream);
            _toolTipEditor.RibbonControl.ToolTipSettings.Save(writer);
            writer.Close();
            _storedSettings = stream.ToArray();
            stream.Dispose();
        }

        protected override void LoadTooltipSettings()
        {
            // Parses the last snapshot and passes its top-level toolTipSettings element to Load.
            // This needs SaveTooltipSettings to have run first, since the snapshot starts out
            // null.
            MemoryStream stream = new MemoryStream(_storedSettings);
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            XmlNode node = doc.SelectSingleNode("toolTipSettings");
            _toolTipEditor.RibbonControl.ToolTipSettings.Load(node);
            stream.Dispose();
        }
    }
}
