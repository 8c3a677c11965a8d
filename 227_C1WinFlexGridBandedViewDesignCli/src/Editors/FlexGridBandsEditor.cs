/*
 * Modal property editor for a banded grid's bands. It asks the designer session for the band
 * model, shows it in a BandEditorForm, and on OK sends the edited bands back with a
 * SetBandsRequest. That request is wrapped in change-service notifications inside a designer
 * transaction. Cancel, or any exception, cancels the transaction instead.
 */
using Microsoft.DotNet.DesignTools.Client;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.Win.FlexGrid.BandedView.Design.Client.Designers;
using C1.Win.FlexGrid.BandedView.Design.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.FlexGrid;
using Microsoft.DotNet.DesignTools.Client.Extensions;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.WinForms.Utilities.Shared;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Values;

namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
    internal class FlexGridBandsEditor : UITypeEditor
    {
        internal IServiceProvider Provider { get; private set; }
        
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Provider = provider;
            IWindowsFormsEditorService editorService = null;
            var obj = context.Instance as ComponentProxy;
            // The dialog service is looked up only when a provider exists and the edited instance
            // is a ComponentProxy. Without it, the model request is still sent, but no form is
            // shown and the transaction is never committed.
            if (provider != null && obj != null)
            {
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }
            
            if (context.GetService(typeof(IDesignerHost)) is IDesignerHost designerHost)
            {
              var  changeService = designerHost.GetRequiredService<IComponentChangeService>();
              using (var transaction = designerHost.CreateTransaction("Edit FlexGridBandEditor"))
              {
                  var session = provider.GetRequiredService<DesignerSession>();
                  var response = session.Client.SendRequest<BandEditorModelResponse>(new BandEditorModelRequest(context.Instance));
                  BandEditorForm form = null;
                  if (editorService != null)
                  {
                      try
                      {
                          form = new BandEditorForm(provider, obj,response);
                          if (editorService.ShowDialog(form) == System.Windows.Forms.DialogResult.OK)
                          {
                              // The changing and changed notifications bracket the update so the
                              // designer sees the property change inside the transaction.
                              changeService.OnComponentChanging(context.Instance, context.PropertyDescriptor);
                              session.Client.SendRequest<SetBandsResponse>(new SetBandsRequest(context.Instance, form.Bands));
                              changeService.OnComponentChanged(context.Instance, context.PropertyDescriptor, null, null);
                              transaction.Commit();
                          }
                          else
                          {
                              transaction.Cancel();
                          }
                      }
                      catch (Exception)
                      {
                          // Any failure while building or showing the form, or while sending the
                          // bands, is swallowed and the transaction is rolled back.
                          transaction.Cancel();
                      }
                      finally
                      {
                          // The form is disposed whether the dialog was accepted, cancelled or
                          // failed.
                          if (form != null)
                              form.Dispose();
                      }
                  }
              }
            }

            // The original value is returned unchanged, because the new bands are applied by the
            // SetBandsRequest rather than through the return value.
            return value;
        }
    }
}
