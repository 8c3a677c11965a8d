/*
 * Design-time designer for the rules manager component: it stores the component in Initialize,
 * adds an action list to the smart-tag panel, and offers two commands on the Rules collection.
 * EditRules opens the editor for the Rules property. RemoveRules empties the collection inside a
 * designer transaction and raises change notifications, so the host records the edit. The nested
 * action list only forwards each command to the designer.
 */
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using System.ComponentModel.Design;
using C1.Win.RulesManager.Localization;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Services;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.RulesManager.Design.Server.Designers
{
	internal class C1RulesManagerDesigner : C1ControlDesigner
	{
		/// <summary>
		/// Set in Initialize; RemoveRules relies on it being assigned first.
		/// </summary>
		private C1RulesManager _rulesManager;

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				var collections = new DesignerActionListCollection();
				// Base actions come first, then the rules actions.
				collections.AddRange(base.ActionLists);
				collections.Add(new RulesManagerActionList(this));
				return collections;
			}
		}

		public override void Initialize(IComponent component)
		{
			// The cast throws if the component is not a C1RulesManager.
			_rulesManager = (C1RulesManager)component;

			base.Initialize(component);
		}

		public void EditRules()
		{
			InvokePropertyEditor(nameof(C1RulesManager.Rules));
		}

		public void RemoveRules()
		{
			var host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			// With no designer host, nothing is removed.
			if (host != null)
			{
				var changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
				using (DesignerTransaction transaction = host.CreateTransaction("RemoveRules"))
				{
					// A separate list copy, so the old-value argument below still holds the rules
					// after Clear empties the live collection.
					var oldRules = _rulesManager.Rules.Select(x => x).ToList();

					var prop = TypeDescriptor.GetProperties(_rulesManager)[nameof(C1RulesManager.Rules)];
					// Changing must be raised before the collection is mutated, and Changed after.
					changeService.OnComponentChanging(_rulesManager, prop);

					_rulesManager.Rules.Clear();

					changeService.OnComponentChanged(_rulesManager, prop, oldRules, _rulesManager.Rules);

					// If anything above throws, disposing the uncommitted transaction cancels it.
					transaction.Commit();
				}
			}
		}


		/// <summary>
		/// Smart-tag list whose items call back into the designer.
		/// </summary>
		internal class RulesManagerActionList : DesignerActionList
		{
			private C1RulesManagerDesigner _designer;

			public RulesManagerActionList(C1RulesManagerDesigner designer)
				: base(designer.Component)
			{
				_designer = designer;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				var coll = new DesignerActionItemCollection();

				// The item finds its target method by the name given here, so renaming EditRules
				// or RemoveRules here must be matched below; the final true also shows it as a
				// designer verb.
				coll.Add(new DesignerActionMethodItem(
				   this,
				   nameof(EditRules),
				   DesignStrings.EditRules,
				   nameof(C1RulesManager.Rules),
				   true));

				coll.Add(new DesignerActionMethodItem(
				   this,
				   nameof(RemoveRules),
				   DesignStrings.RemoveRules,
				   nameof(C1RulesManager.Rules),
				   true));

				return coll;
			}

			/// <summary>
			/// Must stay public with this exact name for the lookup by name above.
			/// </summary>
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void EditRules()
			{
				_designer.EditRules();
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void RemoveRules()
			{
				_designer.RemoveRules();
			}
		}
	}
}
