// Stand-in for the Visual Studio designer host API (Microsoft.VisualStudio.DesignTools.Extensibility.Actions):
// suggested-action panels, their groups and actions.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Actions
{
    public sealed class ActionToken : IEquatable<ActionToken>
    {
        public ActionToken(int value) { Value = value; }
        public int Value { get; }
        public bool Equals(ActionToken other) => other != null && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ActionToken);
        public override int GetHashCode() => Value;
    }

    /// <summary>Token ranges: host groups and properties first, providers' own tokens above them.</summary>
    public static class SuggestedActionProviderTokens
    {
        public static readonly ActionToken Token_Group_Name = new ActionToken(100);
        public static readonly ActionToken Token_Group_Specific = new ActionToken(1000);
        public static readonly ActionToken Token_Property_Name = new ActionToken(10000);
        public static readonly ActionToken Token_Property_Content = new ActionToken(11000);
    }

    public abstract class ActionBase
    {
        protected ActionBase(ActionToken token) { Token = token; }
        public ActionToken Token { get; }
    }

    public class ActionGroup : ActionBase
    {
        public ActionGroup(ActionToken token, params ActionBase[] actions) : base(token)
        {
            Actions = new List<ActionBase>(actions ?? new ActionBase[0]);
        }
        public IList<ActionBase> Actions { get; }
    }

    public class PropertyAction : ActionBase
    {
        public PropertyAction(ActionToken token, string propertyName) : base(token) { PropertyName = propertyName; }
        public PropertyAction(string propertyName) : this(null, propertyName) { }
        public string PropertyName { get; }
    }

    public class CommandAction : ActionBase
    {
        public CommandAction(string displayName, ICommand command, object commandParameter) : base(null)
        {
            DisplayName = displayName;
            Command = command;
            CommandParameter = commandParameter;
        }
        public string DisplayName { get; }
        public ICommand Command { get; }
        public object CommandParameter { get; }
    }

    public class LinkAction : ActionBase
    {
        public LinkAction(string displayName, Action action) : base(null)
        {
            DisplayName = displayName;
            Action = action;
        }
        public string DisplayName { get; }
        public Action Action { get; }
    }

    /// <summary>The panel of suggested actions the designer shows for a selected item.</summary>
    public abstract class SuggestedActionProvider : FeatureProvider
    {
        readonly List<ActionGroup> _groups = new List<ActionGroup>();
        public virtual string Header => null;
        public bool ShowNameProperty { get; set; }
        /// <summary>The item the panel is shown for; set by the host before Initialize.</summary>
        public ModelItem ModelItem { get; set; }
        public IReadOnlyList<ActionGroup> Groups => _groups;

        public virtual void Initialize()
        {
            if (ShowNameProperty)
                AddGroup(new ActionGroup(SuggestedActionProviderTokens.Token_Group_Name,
                    new PropertyAction(SuggestedActionProviderTokens.Token_Property_Name, "Name")));
        }

        public void AddGroup(ActionGroup group) => _groups.Add(group ?? throw new ArgumentNullException(nameof(group)));
    }
}
