using System;

#if !COMPACTFRAMEWORK
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.FenleVel.Resources2;

namespace C1.Win.FenleVel
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class PreviewToolsCreator
    {
        private IDesignerHost _host;
        private IContainer _container;
        private IComponentChangeService _ccs;
        private string _prefix = string.Empty;

        public PreviewToolsCreator(IDesignerHost host, IContainer container)
        {
            _host = host;
            _container = container;
            _ccs = _host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
        }

        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        public void CreatePreview(FenleVelPane previewPane)
        {
            Control parent = previewPane.Parent;
            if (parent == null) return;

            ToolStripContainer container = null;
            try
            {
                parent.SuspendLayout();

                if (parent is ToolStripContentPanel &&
                    parent.Controls.Count == 1)
                {
                    container = ((ToolStripContentPanel)parent).Parent as ToolStripContainer;
                    if (string.IsNullOrEmpty(Prefix))
                    {
                        _setPrefix(container);
                    }
                }
                else
                {
                    container = (ToolStripContainer)_createComponent(
                        typeof(ToolStripContainer), "fenleVelControl");
                    if (string.IsNullOrEmpty(Prefix))
                    {
                        _setPrefix(container);
                    }

                    container.SuspendLayout();

                    MemberDescriptor member = TypeDescriptor.GetProperties(parent)["Controls"];

                    if (_ccs != null) { _ccs.OnComponentChanging(parent, member); }
                    parent.Controls.Add(container);
                    if (_ccs != null) { _ccs.OnComponentChanged(parent, member, null, null); }

                    member = TypeDescriptor.GetProperties(container.ContentPanel)["Controls"];

                    if (_ccs != null) { _ccs.OnComponentChanging(container.ContentPanel, member); }
                    container.ContentPanel.Controls.Add(previewPane);
                    if (_ccs != null) { _ccs.OnComponentChanged(container.ContentPanel, member, null, null); }

                    _setValue(container, "Location", previewPane.Location);
                    Size size = previewPane.Size;
                    if (size.Width < C1PrintPreviewControl.DefaultControlSize.Width)
                    {
                        size.Width = C1PrintPreviewControl.DefaultControlSize.Width;
                    }
                    if (size.Height < C1PrintPreviewControl.DefaultControlSize.Height)
                    {
                        size.Height = C1PrintPreviewControl.DefaultControlSize.Height;
                    }
                    _setValue(container, "Size", size);
                    _setValue(container, "Dock", previewPane.Dock);
                    _setValue(container, "Anchor", previewPane.Anchor);

                    container.ResumeLayout(true);
                }

                container.SuspendLayout();

                _setValue(previewPane, "Dock", DockStyle.Fill);

                TabControl navigationPane = (TabControl)_createComponent(
                    typeof(TabControl), "navigationPane");
                Splitter leftSplitter = (Splitter)_createComponent(
                    typeof(Splitter), "leftSplitter");
                Splitter rightSplitter = (Splitter)_createComponent(
                    typeof(Splitter), "rightSplitter");
                FenleVelTextSearchPanel textSearchPanel = (FenleVelTextSearchPanel)_createComponent(
                    typeof(FenleVelTextSearchPanel), "textSearchPanel");

                navigationPane.SuspendLayout();
                leftSplitter.SuspendLayout();
                rightSplitter.SuspendLayout();
                textSearchPanel.SuspendLayout();

                try
                {
                    MemberDescriptor member = TypeDescriptor.GetProperties(container.ContentPanel)["Controls"];

                    if (_ccs != null) { _ccs.OnComponentChanging(container.ContentPanel, member); }

                    container.ContentPanel.Controls.Add(navigationPane);
                    container.ContentPanel.Controls.Add(leftSplitter);
                    container.ContentPanel.Controls.Add(rightSplitter);
                    container.ContentPanel.Controls.Add(textSearchPanel);

                    if (_ccs != null) { _ccs.OnComponentChanged(container.ContentPanel, member, null, null); }

                    leftSplitter.BringToFront();

                    _setValue(navigationPane, "Dock", DockStyle.Left);
                    _setValue(leftSplitter, "Dock", DockStyle.Left);
                    _setValue(rightSplitter, "Dock", DockStyle.Right);
                    _setValue(rightSplitter, "Visible", false);
                    _setValue(textSearchPanel, "Dock", DockStyle.Right);
                    _setValue(textSearchPanel, "PreviewPane", previewPane);
                    _setValue(textSearchPanel, "Visible", false);

                    TabPage thumbnailPage = (TabPage)_createComponent(
                        typeof(TabPage), "thumbnailPage");
                    TabPage outlinePage = (TabPage)_createComponent(
                        typeof(TabPage), "outlinePage");

                    member = TypeDescriptor.GetProperties(navigationPane)["TabPages"];

                    if (_ccs != null) { _ccs.OnComponentChanging(navigationPane, member); }

                    navigationPane.TabPages.Add(thumbnailPage);
                    navigationPane.TabPages.Add(outlinePage);

                    if (_ccs != null) { _ccs.OnComponentChanged(navigationPane, member, null, null); }

                    _setValue(navigationPane, "SelectedTab", thumbnailPage);
                    _setValue(thumbnailPage, "Text", Strings.PrintPreviewControl.ThumbnailViewCaption);
                    _setValue(outlinePage, "Text", Strings.PrintPreviewControl.OutlineViewCaption);

                    FenleVelThumbnailView thumbnailView = (FenleVelThumbnailView)_createComponent(
                        typeof(FenleVelThumbnailView), "thumbnailView");

                    FenleVelOutlineView outlineView = (FenleVelOutlineView)_createComponent(
                        typeof(FenleVelOutlineView), "outlineView");

                    member = TypeDescriptor.GetProperties(thumbnailPage)["Controls"];
                    if (_ccs != null) { _ccs.OnComponentChanging(thumbnailPage, member); }
                    thumbnailPage.Controls.Add(thumbnailView);
                    if (_ccs != null) { _ccs.OnComponentChanged(thumbnailPage, member, null, null); }

                    member = TypeDescriptor.GetProperties(outlinePage)["Controls"];
                    if (_ccs != null) { _ccs.OnComponentChanging(outlinePage, member); }
                    outlinePage.Controls.Add(outlineView);
                    if (_ccs != null) { _ccs.OnComponentChanged(outlinePage, member, null, null); }

                    _setValue(thumbnailView, "PreviewPane", previewPane);
                    _setValue(thumbnailView, "Dock", DockStyle.Fill);

                    _setValue(outlineView, "PreviewPane", previewPane);
                    _setValue(outlineView, "Dock", DockStyle.Fill);

                    container.TopToolStripPanel.SuspendLayout();
                    CreateToolbars(container.TopToolStripPanel);
                    container.TopToolStripPanel.ResumeLayout(true);

                    container.BottomToolStripPanel.SuspendLayout();
                    CreateStatus(container.BottomToolStripPanel);
                    container.BottomToolStripPanel.ResumeLayout(true);

                }
                finally
                {
                    navigationPane.ResumeLayout(true);
                    leftSplitter.ResumeLayout(true);
                    rightSplitter.ResumeLayout(true);
                    textSearchPanel.ResumeLayout(true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                container.ResumeLayout(true);
                parent.ResumeLayout(true);
            }
        }

        public List<ToolStrip> CreateToolbars(Control container)
        {
            ToolStrip fileStrip = (ToolStrip)_createComponent(
                typeof(ToolStrip), "fileStrip");

            ToolStrip pageStrip = (ToolStrip)_createComponent(
                typeof(ToolStrip), "pageStrip");

            ToolStrip navigationStrip = (ToolStrip)_createComponent(
                typeof(ToolStrip), "navigationStrip");

            ToolStrip zoomStrip = (ToolStrip)_createComponent(
                typeof(ToolStrip), "zoomStrip");

            ToolStrip textStrip = (ToolStrip)_createComponent(
                typeof(ToolStrip), "textStrip");

            MemberDescriptor member = TypeDescriptor.GetProperties(container)["Controls"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(container, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
            }

            if (container is ToolStripPanel)
            {
                container.Controls.Add(pageStrip);
                container.Controls.Add(fileStrip);
                container.Controls.Add(navigationStrip);
                container.Controls.Add(textStrip);
                container.Controls.Add(zoomStrip);
            }
            else
            {
                container.Controls.Add(textStrip);
                container.Controls.Add(zoomStrip);
                container.Controls.Add(navigationStrip);
                container.Controls.Add(pageStrip);
                container.Controls.Add(fileStrip);
            }

            if (_ccs != null) { _ccs.OnComponentChanged(container, member, null, null); }

            _createFileStrip(fileStrip);
            _createPageStrip(pageStrip);
            _createNavigationStrip(navigationStrip);
            _createZoomStrip(zoomStrip);
            _createTextStrip(textStrip);

            return new List<ToolStrip>( 5 ) { fileStrip, pageStrip, navigationStrip, zoomStrip, textStrip };
        }

        public StatusStrip CreateStatus(Control container)
        {
            MemberDescriptor member = TypeDescriptor.GetProperties(container)["Controls"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(container, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
            }

            StatusStrip statusStrip = (StatusStrip)_createComponent(
                typeof(StatusStrip), "statusStrip");

            container.Controls.Add(statusStrip);

            if (_ccs != null) { _ccs.OnComponentChanged(container, member, null, null); }

            _setValue(statusStrip, "LayoutStyle", ToolStripLayoutStyle.HorizontalStackWithOverflow);

            ToolStripProgressBar progressBar = (ToolStripProgressBar)_createComponent(
                typeof(ToolStripProgressBar), "progressBar");
            progressBar.Tag = "FenleVelProgressBar";

            ToolStripStatusLabel statusText = (ToolStripStatusLabel)_createComponent(
                typeof(ToolStripStatusLabel), "statusText");
            statusText.Tag = "FenleVelStatusLabel";

            member = TypeDescriptor.GetProperties(statusStrip)["Items"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(statusStrip, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
            }

            statusStrip.Items.Add(progressBar);
            statusStrip.Items.Add(statusText);

            if (_ccs != null) { _ccs.OnComponentChanged(statusStrip, member, null, null); }

            _setValue(progressBar, "Minimum", 0);
            _setValue(progressBar, "Maximum", 100);
            _setValue(progressBar, "Alignment", ToolStripItemAlignment.Right);

            _setValue(statusText, "Alignment", ToolStripItemAlignment.Left);

            return statusStrip;
        }


        #region Internals
        private void _setPrefix(Component c)
        {
            if (c.Site != null && !string.IsNullOrEmpty(c.Site.Name))
            {
                _prefix = c.Site.Name;
            }
            else
            {
                _prefix = "fenleVel";
            }
        }

        private void _setValue(object component, string prop, object value)
        {
            TypeDescriptor.GetProperties(component)[prop].SetValue(component, value);
        }

        private object _createComponent(Type type, string baseName)
        {
            if (_host != null)
            {
                return _host.CreateComponent(type, _makeUniqueName(baseName));
            }
            else
            {
                return Activator.CreateInstance(type);
            }
        }

        private string _makeUniqueName(string baseName)
        {
            if (!string.IsNullOrEmpty(_prefix))
            {
                baseName = _prefix + "_" + baseName;
            }
            baseName = baseName.Replace('.', '_');
            if (_container == null) return baseName;

            if (_container.Components[baseName] == null)
                return baseName;

            int index = 1;
            while (true)
            {
                string name = baseName + index.ToString();
                if (_container.Components[name] == null)
                    return name;
                index++;
            }
        }

        private void _setupToolStripItem(ToolStripItem item,
            FenleVelActionEnum actionEnum, bool setText, bool setTooltipAsText)
        {
            FenleVelAction action = FenleVelAction.FromAction(actionEnum);

            _setValue(item, "Tag", action.Tag);
            _setValue(item, "Image", action.Image);
            _setValue(item, "ImageTransparentColor", System.Drawing.Color.Magenta);
            _setValue(item, "ToolTipText", action.ToolTip);
            if (setText)
            {
                _setValue(item, "Text", setTooltipAsText ? action.ToolTip : action.Text);
            }
        }

        private void _setupToolStripItem(ToolStripItem item,
            FenleVelActionEnum actionEnum, bool setText)
        {
            _setupToolStripItem(item, actionEnum, setText, false);
        }

        private void _setupToolStripItem(ToolStripItem item,
            FenleVelActionEnum actionEnum)
        {
            _setupToolStripItem(item, actionEnum, true, false);
        }

        private void _createTextStrip(ToolStrip textStrip)
        {
            ToolStripItem btnHandTool = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnHandTool");
            ToolStripItem btnSelectTextTool = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnSelectTextTool");
            ToolStripItem btnFind = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnFind");

            MemberDescriptor member = TypeDescriptor.GetProperties(textStrip)["Items"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(textStrip, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }

            textStrip.Items.Add(btnHandTool);
            textStrip.Items.Add(btnSelectTextTool);
            textStrip.Items.Add(btnFind);

            if (_ccs != null) { _ccs.OnComponentChanged(textStrip, member, null, null); }

            _setupToolStripItem(btnHandTool, FenleVelActionEnum.HandTool);
            _setupToolStripItem(btnSelectTextTool, FenleVelActionEnum.SelectTextTool);
            _setupToolStripItem(btnFind, FenleVelActionEnum.Find);
        }

        private void _createZoomStrip(ToolStrip zoomStrip)
        {
            ToolStripSplitButton btnZoomTool = (ToolStripSplitButton)_createComponent(
                typeof(ToolStripSplitButton), "btnZoomTool");
            ToolStripMenuItem itemZoomInTool = (ToolStripMenuItem)_createComponent(
                typeof(ToolStripMenuItem), "itemZoomInTool");
            ToolStripMenuItem itemZoomOutTool = (ToolStripMenuItem)_createComponent(
                typeof(ToolStripMenuItem), "itemZoomOutTool");
            ToolStripItem btnZoomOut = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnZoomOut");
            ToolStripTextBox txtZoomFactor = (ToolStripTextBox)_createComponent(
                typeof(ToolStripTextBox), "txtZoomFactor");
            ToolStripDropDownButton dropZoomFactor = (ToolStripDropDownButton)_createComponent(
                typeof(ToolStripDropDownButton), "dropZoomFactor");
            ToolStripItem btnZoomIn = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnZoomIn");

            MemberDescriptor member = TypeDescriptor.GetProperties(zoomStrip)["Items"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(zoomStrip, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }

            zoomStrip.Items.Add(btnZoomTool);
            zoomStrip.Items.Add(btnZoomOut);
            zoomStrip.Items.Add(txtZoomFactor);
            zoomStrip.Items.Add(dropZoomFactor);
            zoomStrip.Items.Add(btnZoomIn);

            if (_ccs != null) { _ccs.OnComponentChanged(zoomStrip, member, null, null); }

            _setupToolStripItem(btnZoomTool, FenleVelActionEnum.ZoomInTool, false);
            member = TypeDescriptor.GetProperties(btnZoomTool)["DropDownItems"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(btnZoomTool, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }

            btnZoomTool.DropDownItems.Add(itemZoomInTool);
            btnZoomTool.DropDownItems.Add(itemZoomOutTool);

            if (_ccs != null) { _ccs.OnComponentChanged(btnZoomTool, member, null, null); }

            _setupToolStripItem(itemZoomInTool, FenleVelActionEnum.ZoomInTool, true, true);
            _setupToolStripItem(itemZoomOutTool, FenleVelActionEnum.ZoomOutTool, true, true);
            _setupToolStripItem(btnZoomOut, FenleVelActionEnum.ZoomOut, true);

            using (C1.FenleVel.GraphicsHolder gh = C1.FenleVel.GraphicsHolder.FromScreen())
            {
                int width = (int)gh.Graphics.MeasureString("99999", txtZoomFactor.Font).Width;
                _setValue(txtZoomFactor, "Size", new Size(width, txtZoomFactor.Height));
            }

            FenleVelAction action = FenleVelAction.FromAction(FenleVelActionEnum.ZoomFactor);
            _setValue(txtZoomFactor, "Tag", action.Tag);
            _setValue(dropZoomFactor, "Tag", action.Tag);

            _setupToolStripItem(btnZoomIn, FenleVelActionEnum.ZoomIn, true);
        }

        private void _createNavigationStrip(ToolStrip navigationStrip)
        {
            ToolStripItem btnGoFirst = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnGoFirst");
            ToolStripItem btnGoPrev = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnGoPrev");
            ToolStripLabel lblPage = (ToolStripLabel)_createComponent(
                typeof(ToolStripLabel), "lblPage");
            ToolStripTextBox txtPageNo = (ToolStripTextBox)_createComponent(
                typeof(ToolStripTextBox), "txtPageNo");
            ToolStripLabel lblOfPages = (ToolStripLabel)_createComponent(
                typeof(ToolStripLabel), "lblOfPages");
            ToolStripItem btnGoNext = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnGoNext");
            ToolStripItem btnGoLast = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnGoLast");

            ToolStripItem btnHistoryPrev = (ToolStripItem)_createComponent(
                typeof(ToolStripSplitButton), "btnHistoryPrev");
            ToolStripItem btnHistoryNext = (ToolStripItem)_createComponent(
                typeof(ToolStripSplitButton), "btnHistoryNext");

            MemberDescriptor member = TypeDescriptor.GetProperties(navigationStrip)["Items"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(navigationStrip, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }

            navigationStrip.Items.Add(btnGoFirst);
            navigationStrip.Items.Add(btnGoPrev);
            navigationStrip.Items.Add(lblPage);
            navigationStrip.Items.Add(txtPageNo);
            navigationStrip.Items.Add(lblOfPages);
            navigationStrip.Items.Add(btnGoNext);
            navigationStrip.Items.Add(btnGoLast);
            navigationStrip.Items.Add(btnHistoryPrev);
            navigationStrip.Items.Add(btnHistoryNext);

            if (_ccs != null) { _ccs.OnComponentChanged(navigationStrip, member, null, null); }

            _setupToolStripItem(btnGoFirst, FenleVelActionEnum.GoFirst);
            _setupToolStripItem(btnGoPrev, FenleVelActionEnum.GoPrev);

            FenleVelAction action = FenleVelAction.FromAction(FenleVelActionEnum.GoPageLabel);
            _setValue(lblPage, "Tag", action.Tag);
            _setValue(lblPage, "Text", Strings.ToolsIntegrator.LabelPage);

            action = FenleVelAction.FromAction(FenleVelActionEnum.GoPageNumber);
            _setValue(txtPageNo, "Tag", action.Tag);

            using (C1.FenleVel.GraphicsHolder gh = C1.FenleVel.GraphicsHolder.FromScreen())
            {
                int width = (int)gh.Graphics.MeasureString("99999", txtPageNo.Font).Width;
                _setValue(txtPageNo, "Size", new Size(width, txtPageNo.Height));
            }

            action = FenleVelAction.FromAction(FenleVelActionEnum.GoPageCount);
            _setValue(lblOfPages, "Tag", action.Tag);
            _setValue(lblOfPages, "Text", string.Format(
                Strings.ToolsIntegrator.OfPagesFmt, 0));
            
            _setupToolStripItem(btnGoNext, FenleVelActionEnum.GoNext);
            _setupToolStripItem(btnGoLast, FenleVelActionEnum.GoLast);
            _setupToolStripItem(btnHistoryPrev, FenleVelActionEnum.HistoryPrev);
            _setupToolStripItem(btnHistoryNext, FenleVelActionEnum.HistoryNext);
        }

        private void _createPageStrip(ToolStrip pageStrip)
        {
            ToolStripItem btnPageSingle = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnPageSingle");
            ToolStripItem btnPageContinuous = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnPageContinuous");
            ToolStripItem btnPageFacing = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnPageFacing");
            ToolStripItem btnPageFacingContinuous = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnPageFacingContinuous");

            MemberDescriptor member = TypeDescriptor.GetProperties(pageStrip)["Items"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(pageStrip, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }

            pageStrip.Items.Add(btnPageSingle);
            pageStrip.Items.Add(btnPageContinuous);
            pageStrip.Items.Add(btnPageFacing);
            pageStrip.Items.Add(btnPageFacingContinuous);

            if (_ccs != null) { _ccs.OnComponentChanged(pageStrip, member, null, null); }

            _setupToolStripItem(btnPageSingle, FenleVelActionEnum.PageSingle);
            _setupToolStripItem(btnPageContinuous, FenleVelActionEnum.PageContinuous);
            _setupToolStripItem(btnPageFacing, FenleVelActionEnum.PageFacing);
            _setupToolStripItem(btnPageFacingContinuous, FenleVelActionEnum.PageFacingContinuous);
        }

        private void _createFileStrip(ToolStrip fileStrip)
        {
            ToolStripItem btnFileOpen = (ToolStripItem)_createComponent(
                typeof(ToolStripSplitButton), "btnFileOpen");
            ToolStripItem btnFileSave = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnFileSave");
            ToolStripItem btnPageSetup = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnPageSetup");
            ToolStripItem btnPrint = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnPrint");
            ToolStripItem btnReflow = (ToolStripItem)_createComponent(
                typeof(ToolStripButton), "btnReflow");

            MemberDescriptor member = TypeDescriptor.GetProperties(fileStrip)["Items"];

            if (_ccs != null)
            {
                try
                {
                    _ccs.OnComponentChanging(fileStrip, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }

            fileStrip.Items.Add(btnFileOpen);
            fileStrip.Items.Add(btnFileSave);
            fileStrip.Items.Add(btnPageSetup);
            fileStrip.Items.Add(btnPrint);
            fileStrip.Items.Add(btnReflow);

            if (_ccs != null) { _ccs.OnComponentChanged(fileStrip, member, null, null); }

            _setupToolStripItem(btnFileOpen, FenleVelActionEnum.FileOpen);
            _setupToolStripItem(btnFileSave, FenleVelActionEnum.FileSave);
            _setupToolStripItem(btnPageSetup, FenleVelActionEnum.PageSetup);
            _setupToolStripItem(btnPrint, FenleVelActionEnum.Print);
            _setupToolStripItem(btnReflow, FenleVelActionEnum.Reflow);
        }
        #endregion
    }
}
#endif
