using System.Reflection;
using SmartAssembly.Attributes;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using C1.Win.Themes;
using C1.Framework;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines styles that influence the appearance of buttons of RulesManager.
	/// </summary>
	public class ButtonsStyle : BaseC1FrameworkStyle
	{
		internal ButtonsStyle()
			: base()
		{
            // ImageButton and CheckBox use ClickableElementStyle, which has no Font; the other
            // buttons use ButtonElementStyle, which adds one.
            SplitButton = new ButtonElementStyle();
            AcceptButton = new ButtonElementStyle();
            CancelButton = new ButtonElementStyle();
            ImageButton = new ClickableElementStyle();
            CheckBox = new ClickableElementStyle();
            AddRuleButton = new ButtonElementStyle();
            TabButton = new ButtonElementStyle();
		}

		#region styles
		/// <summary>
		/// Gets the ButtonElementStyle containing display attributes that determine the general appearance of the SplitButton elements on the screen.
		/// </summary>
		[C1Description("Style.SplitButton", "The ButtonElementStyle containing display attributes that determine the general appearance of the SplitButton elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonElementStyle SplitButton
		{
            // Each button style is kept under a key equal to its property name, which the theme
            // data and the designer members both rely on.
            get { return (ButtonElementStyle)GetProperty("SplitButton"); }
            set { SetProperty(value, "SplitButton"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeSplitButton()
		{
			// Only button styles that differ from their defaults are written to designer code.
			return !SplitButton.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetSplitButton()
		{
			// Reset works in place on the nested style, so existing references to SplitButton
			// remain the live object.
			SplitButton.Reset();
		}

		/// <summary>
		/// Gets the ButtonElementStyle containing display attributes that determine the general appearance of the AcceptButton elements on the screen.
		/// </summary>
		[C1Description("Style.ButtonElementStyle", "The ButtonElementStyle containing display attributes that determine the general appearance of the AcceptButton elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonElementStyle AcceptButton
		{
            // Its C1Description key is "Style.ButtonElementStyle" and not "Style.AcceptButton", so
            // its localized description is looked up under that key.
            get { return (ButtonElementStyle)GetProperty("AcceptButton"); }
            set { SetProperty(value, "AcceptButton"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeAcceptButton()
		{
			return !AcceptButton.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetAcceptButton()
		{
			AcceptButton.Reset();
		}

		/// <summary>
		/// Gets the ButtonElementStyle containing display attributes that determine the general appearance of the CancelButton elements on the screen.
		/// </summary>
		[C1Description("Style.CancelButton", "The ButtonElementStyle containing display attributes that determine the general appearance of the CancelButton elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonElementStyle CancelButton
		{
            get { return (ButtonElementStyle)GetProperty("CancelButton"); }
            set { SetProperty(value, "CancelButton"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeCancelButton()
		{
			return !CancelButton.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetCancelButton()
		{
			CancelButton.Reset();
		}

		/// <summary>
		/// Gets the ClickableElementStyle containing display attributes that determine the general appearance of the ImageButton elements on the screen.
		/// </summary>
		[C1Description("Style.ImageButton", "The ClickableElementStyle containing display attributes that determine the general appearance of the ImageButton elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClickableElementStyle ImageButton
		{
            // ClickableElementStyle has no Font member, so ImageButton text settings cannot be set
            // here.
            get { return (ClickableElementStyle)GetProperty("ImageButton"); }
            set { SetProperty(value, "ImageButton"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeImageButton()
		{
			return !ImageButton.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetImageButton()
		{
			ImageButton.Reset();
		}

		/// <summary>
		/// Gets the ClickableElementStyle containing display attributes that determine the general appearance of the CheckBox elements on the screen.
		/// </summary>
		[C1Description("Style.CheckBox", "The ClickableElementStyle containing display attributes that determine the general appearance of the CheckBox elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClickableElementStyle CheckBox
		{
            // CheckBox shares the clickable four-state model (Default, Hot, Pressed, HotPressed)
            // with ImageButton.
            get { return (ClickableElementStyle)GetProperty("CheckBox"); }
            set { SetProperty(value, "CheckBox"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeCheckBox()
		{
			return !CheckBox.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetCheckBox()
		{
			CheckBox.Reset();
		}

		/// <summary>
		/// Gets the ButtonElementStyle containing display attributes that determine the general appearance of the AddRuleButton elements on the screen.
		/// </summary>
		[C1Description("Style.AddRuleButton", "The ButtonElementStyle containing display attributes that determine the general appearance of the AddRuleButton elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonElementStyle AddRuleButton
		{
            // The add-rule button gets its own style so it can look different from the accept and
            // cancel buttons.
            get { return (ButtonElementStyle)GetProperty("AddRuleButton"); }
            set { SetProperty(value, "AddRuleButton"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeAddRuleButton()
		{
			return !AddRuleButton.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetAddRuleButton()
		{
			AddRuleButton.Reset();
		}

		/// <summary>
		/// Gets the ButtonElementStyle containing display attributes that determine the general appearance of the tab button on the screen.
		/// </summary>
		[C1Description("Style.TabButton", "The ButtonElementStyle containing display attributes that determine the general appearance of the tab button on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonElementStyle TabButton
		{
            // Same pattern as the other ButtonElementStyle members: the key equals the property
            // name.
            get { return (ButtonElementStyle)GetProperty("TabButton"); }
            set { SetProperty(value, "TabButton"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeTabButton()
		{
			return !TabButton.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetTabButton()
		{
			TabButton.Reset();
		}
		#endregion
	}
}
