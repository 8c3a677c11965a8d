using System;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms.Design.Behavior; // for BehaviorService
using System.ComponentModel.Design;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Design;
using System.Diagnostics;
using C1.Util.Licensing;

#if DESIGN

using EnvDTE;
using VSLangProj;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView.Design
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1TreeViewDesigner : System.Windows.Forms.Design.ControlDesigner, ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
	{
		#region ** fields

		private C1TreeView _tv;
		private PropertyDescriptor _pd;
		private DesignerActionListCollection _actions;
		IComponentChangeService _cs;

		#endregion

        void Cs_ComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            CheckExpressions(e.Component as C1TreeView);
        }

		#region ** static methods

		internal static string GetAboutVerbCaption(string name)
		{
			return string.Format(CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
		}

		#endregion

		#region ** internal methods

		internal void EditNodes()
		{
			Edit("Nodes", _tv.Nodes);
		}

		internal void EditColumns()
		{
			Edit("Columns", _tv.Columns);
		}

		internal void CheckAll()
		{
			if (_tv.Nodes.Count == 0)
			{
				return;
			}

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host != null)
			{
				IComponentChangeService changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
				using (DesignerTransaction transaction = host.CreateTransaction("CheckAll"))
				{
					C1TreeView tv = new C1TreeView();
					Populate(_tv.Nodes, tv.Nodes);
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_tv)["Nodes"];
					changeService.OnComponentChanging(_tv, pd);
					changeService.OnComponentChanged(_tv, pd, _tv.Nodes, tv.Nodes);
					_tv.CheckAll();
					transaction.Commit();
				}
			}
		}

		internal void UncheckAll()
		{
			if (_tv.Nodes.Count == 0)
			{
				return;
			}

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host != null)
			{
				IComponentChangeService changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
				using (DesignerTransaction transaction = host.CreateTransaction("UncheckAll"))
				{
					C1TreeView tv = new C1TreeView();
					Populate(_tv.Nodes, tv.Nodes);
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_tv)["Nodes"];
					changeService.OnComponentChanging(_tv, pd);
					changeService.OnComponentChanged(_tv, pd, _tv.Nodes, tv.Nodes);
					_tv.UncheckAll();
					transaction.Commit();
				}
			}
		}

		#endregion

		#region ** interface overrides
		public override void Initialize(IComponent c)
		{
			base.Initialize(c);
			if (!(c is Control))
			{
				throw new ArgumentException();
			}
			_tv = c as C1TreeView;

			//verbs
			Verbs.Add(new DesignerVerb(DesignStrings.EditNodes, (s,e) => { EditNodes(); }));
			Verbs.Add(new DesignerVerb(DesignStrings.EditColumns, (s,e) => { EditColumns(); }));
			Verbs.Add(new DesignerVerb(DesignStrings.CheckAll, (s,e) => { CheckAll(); }));
			Verbs.Add(new DesignerVerb(DesignStrings.UncheckAll, (s,e) => { UncheckAll(); }));
			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(c.GetType().Name), (s, e) => { _tv.ShowAboutBox(); }));

			// Detach event if attach twice
			if (_cs != null)
			{
				_cs.ComponentChanging -= new ComponentChangingEventHandler(Cs_ComponentChanging);
			}

			// Check expressions on component changes.
			_cs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (_cs != null)
			{
                _cs.ComponentChanging += new ComponentChangingEventHandler(Cs_ComponentChanging);
			}			
		}

	    protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_cs != null)
                {
                    _cs.ComponentChanging -= new ComponentChangingEventHandler(Cs_ComponentChanging);
                }
            }

            base.Dispose(disposing);
        }

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new TreeViewDesignerActionList(this));
				}
				return _actions;
			}
		}

		#endregion

		#region ** implementation

		private void Populate(C1TreeNodeCollection src, C1TreeNodeCollection dst)
		{
			foreach (C1TreeNode node in src)
			{
				C1TreeNode clone = ((ICloneable)node).Clone() as C1TreeNode;
				dst.Add(clone);
				Populate(node.Nodes, clone.Nodes);
			}
		}

		private void Edit(string propertyName, object property)
		{
			_pd = TypeDescriptor.GetProperties(_tv).Find(propertyName, false);
			if (_pd != null)
			{
				HideUI();
				UITypeEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
				editor.EditValue(this, this, property);
			}
		}

		private void HideUI()
		{
			ISite site = _tv.Site;
			if (site != null)
			{
				DesignerActionUIService designerActionUIService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
				if (designerActionUIService != null)
				{
					designerActionUIService.HideUI(_tv);
				}
			}
		}

		#endregion

		#region ** IServiceProvider implementation
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			ISite site = _tv.Site;
			if (site != null)
			{
				return site.GetService(serviceType);
			}
			return null;
		}
		#endregion

		#region ** ITypeDescriptorContext implementation
		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				ISite site = _tv.Site;
				if (site == null)
				{
					return null;
				}
				else
				{
					return site.Container;
				}
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return _tv;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return _pd;
			}
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool flag = false;
			if (service != null)
			{
				try
				{
					service.OnComponentChanging(_tv, _pd);
					flag = true;
				}
				catch (InvalidOperationException exception1)
				{
					DisplayError(exception1);
				}
			}
			return flag;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService service1 = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (service1 != null)
			{
				service1.OnComponentChanged(_tv, this._pd, null, null);
			}
		}
		#endregion

		#region ** IWindowsFormsEditorService

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(System.Windows.Forms.Form dialog)
		{
			return dialog.ShowDialog();
		}

		#endregion
	
        #region ** C1ExpressionEditor

        /// <summary>
        /// Checks the expressions in the specified TreeView, and adds a
        /// reference to the ExpressionEditor assembly if needed.
        /// </summary>
        /// <param name="treeView">The tree view to check.</param>
        private void CheckExpressions(C1TreeView treeView)
        {
            if (treeView == null)
                return;

            foreach(C1TreeColumn col in treeView.Columns)
            {
                if (col.ExpressionInfo.AllowEdit != null || 
                    col.ExpressionInfo.Expressions != null)
                {
                    AddExpressionEditorReference(this);
                    break;
                }
            }
        }

        internal static void AddExpressionEditorReference(IServiceProvider provider)
        {
            try
            {
                DTE dte = provider.GetService(typeof(DTE)) as DTE;
                if (dte == null || dte.ActiveDocument == null || dte.ActiveDocument.ProjectItem == null || dte.ActiveDocument.ProjectItem.ContainingProject == null)
                    return;

                // reference to the project that owns the document
                Project project = dte.ActiveDocument.ProjectItem.ContainingProject;

                // ensure we have a VSProject to work with
                VSProject vsProject = (VSProject)project.Object;
                if (vsProject == null)
                    return;

                // check if the reference is already there
                foreach (Reference r in vsProject.References)
                    if (r.Name == "C1.Win.ExpressionEditor.4.5.2")
                        return;

                // get a reference to the assembly that contains the editor
                Type type = null;

                var loader = new C1.Reflection.AssemblyLoader("C1.Win.ExpressionEditor.4.5.2");
                if (loader != null)
                {
                    if (loader.LoadType("C1.Win.ExpressionEditor.C1ExpressionEditor"))
                        type = loader.Types["C1.Win.ExpressionEditor.C1ExpressionEditor"];
                    else
                        return;
                }
              
                if (type == null)
                    return;
                Assembly assm = Assembly.GetAssembly(type);

                if (assm != null)
                {
                    // the reference is not in the project, add it
                    string path = new Uri(assm.CodeBase).LocalPath;
                    vsProject.References.Add(path);
                }
            }
            catch (Exception x)
            {
                Debug.WriteLine("Error adding a reference to the ExpressionEditor:" + x.ToString());
            }
        }

        #endregion
    }
}
#endif
