using System.ComponentModel.Design;
using System.Windows.Forms;

#if NET472 || NET6_0

using C1.Win.Design.Server.Designers;
using C1.Win.Design.Server.Designers.Actions;
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.Design.Server.Designers.Templates.Action;
using C1.Win.Design.Server.Designers.Templates.Commands;
using C1.Win.Design.Server.Interfaces;
using C1.Win.Design.Server.Services;
using C1.Win.Design.Server.Util;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
#endif
#if NET6_0
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Protocol.Values;
#endif


namespace C1.Win.Sizer.Design.Server.Designers
{
  internal class C1SizerLightDesigner : C1ComponentDesigner
  {
    private C1SizerLight _sizer;

    public override void Initialize(IComponent component)
    {
      _sizer = (C1SizerLight)component;
      base.Initialize(component);

      if (ComponentChangeService != null)
        ComponentChangeService.ComponentAdded += new ComponentEventHandler(ChangeService_ComponentAdded);
    }


    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (ComponentChangeService != null)
          ComponentChangeService.ComponentAdded -= new ComponentEventHandler(ChangeService_ComponentAdded);
      }

      base.Dispose(disposing);
    }

    // set form's AutoResize property to true on adding
    private void ChangeService_ComponentAdded(object sender, ComponentEventArgs e)
    {
      if (e.Component != _sizer)
        return;

      if(Host == null)
        return;

      // add autoresize to the containing form
      Form form = Host.RootComponent as Form;
      if (form == null)
        return;

      IExtenderProvider ep = _sizer as IExtenderProvider;
      if (ep == null || !ep.CanExtend(form))
        return;

      using (DesignerTransaction transact = Host.CreateTransaction("SetAutoResize"))
      {
        ComponentChangeService.OnComponentChanging(form, null);
        _sizer.SetAutoResize(form, true);
        ComponentChangeService.OnComponentChanged(form, null, null, null);
        transact.Commit();
      }
    }
  }
}
