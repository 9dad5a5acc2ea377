#pragma warning disable 1591

namespace Pelbenor.ai.Lanneno_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {

        /// <summary>
        /// List of IXamlMetadataProvider objects for external namespaces.
        /// If a type is not found here, all of these providers will be checked as a fallback.
        /// </summary>
        private global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if(_otherProviders == null)
                {
                    global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> otherProviders = new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider>();
                    global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider noAppProvider = null;
                    noAppProvider = new global::Microsoft.UI.Xaml.XamlTypeInfo.XamlControlsXamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    noAppProvider = new global::CommunityToolkit.WinUI.Controls.ColorPickerRns.CommunityToolkit_WinUI_Controls_ColorPicker_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    noAppProvider = new global::CommunityToolkit.WinUI.Controls.SegmentedRns.CommunityToolkit_WinUI_Controls_Segmented_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    noAppProvider = new global::CommunityToolkit.WinUI.Controls.SettingsControlsRns.CommunityToolkit_WinUI_Controls_SettingsControls_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    noAppProvider = new global::CommunityToolkit.WinUI.Controls.SizersRns.CommunityToolkit_WinUI_Controls_Sizers_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    noAppProvider = new global::DevWinUI.DevWinUI_Controls_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    noAppProvider = new global::DevWinUI.DevWinUI_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    noAppProvider = new global::WinUI.TableView.WinUI_TableView_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    noAppProvider = new global::WinUIEx.WinUIEx_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(noAppProvider);
                    _otherProviders = otherProviders;
                }
                return _otherProviders;
            }
        }



        /// <summary>
        /// Returns a type by name from external namespaces.
        /// The external XAML metadata providers are called in order, and the first constructible result is returned.
        /// If the only matches have IsConstructible == false, then we'll return the last non-null match we find.
        /// </summary>
        private global::Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
          global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
          global::Microsoft.UI.Xaml.Markup.IXamlType foundType = null;
          foreach (global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
          {
              xamlType = provider.GetXamlType(typeName);
              if(xamlType != null)
              {
                  if(xamlType.IsConstructible)
                  {
                      return xamlType;
                  }
                  foundType = xamlType;
              }
          }
          return foundType;
        }

        /// <summary>
        /// Returns a type from external namespaces.
        /// The external XAML metadata providers are called in order, and the first constructible result is returned.
        /// If the only matches have IsConstructible == false, then we'll return the last non-null match we find.
        /// </summary>
        private global::Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(global::System.Type type)
        {
          global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
          global::Microsoft.UI.Xaml.Markup.IXamlType foundType = null;
          foreach (global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
          {
              xamlType = provider.GetXamlType(type);
              if(xamlType != null)
              {
                  if(xamlType.IsConstructible)
                  {
                      return xamlType;
                  }
                  foundType = xamlType;
              }
          }
          return foundType;
        }

        object get_0_XamlControlsResources_UseCompactResources (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance).UseCompactResources;
        }
        private void set_0_XamlControlsResources_UseCompactResources (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance).UseCompactResources = (bool)Value;
        }
        object get_1_Color_A (object instance)
        {
            return ((global::Windows.UI.Color)instance).A;
        }
        private void set_1_Color_A (object instance, object Value)
        {
            global::Windows.UI.Color that = (global::Windows.UI.Color)instance;
            that.A = (byte)Value;
        }
        object get_2_Color_R (object instance)
        {
            return ((global::Windows.UI.Color)instance).R;
        }
        private void set_2_Color_R (object instance, object Value)
        {
            global::Windows.UI.Color that = (global::Windows.UI.Color)instance;
            that.R = (byte)Value;
        }
        object get_3_Color_G (object instance)
        {
            return ((global::Windows.UI.Color)instance).G;
        }
        private void set_3_Color_G (object instance, object Value)
        {
            global::Windows.UI.Color that = (global::Windows.UI.Color)instance;
            that.G = (byte)Value;
        }
        object get_4_Color_B (object instance)
        {
            return ((global::Windows.UI.Color)instance).B;
        }
        private void set_4_Color_B (object instance, object Value)
        {
            global::Windows.UI.Color that = (global::Windows.UI.Color)instance;
            that.B = (byte)Value;
        }
        object get_5_BoolToObjectConverter_TrueValue (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Converters.BoolToObjectConverter)instance).TrueValue;
        }
        private void set_5_BoolToObjectConverter_TrueValue (object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Converters.BoolToObjectConverter)instance).TrueValue = Value;
        }
        object get_6_BoolToObjectConverter_FalseValue (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Converters.BoolToObjectConverter)instance).FalseValue;
        }
        private void set_6_BoolToObjectConverter_FalseValue (object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Converters.BoolToObjectConverter)instance).FalseValue = Value;
        }
        object get_7_PersonPicture_BadgeGlyph (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeGlyph;
        }
        private void set_7_PersonPicture_BadgeGlyph (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeGlyph = (string)Value;
        }
        object get_8_PersonPicture_BadgeImageSource (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeImageSource;
        }
        private void set_8_PersonPicture_BadgeImageSource (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeImageSource = (global::Microsoft.UI.Xaml.Media.ImageSource)Value;
        }
        object get_9_PersonPicture_BadgeNumber (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeNumber;
        }
        private void set_9_PersonPicture_BadgeNumber (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeNumber = (int)Value;
        }
        object get_10_PersonPicture_BadgeText (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeText;
        }
        private void set_10_PersonPicture_BadgeText (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeText = (string)Value;
        }
        object get_11_PersonPicture_Contact (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).Contact;
        }
        private void set_11_PersonPicture_Contact (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).Contact = (global::Windows.ApplicationModel.Contacts.Contact)Value;
        }
        object get_12_PersonPicture_DisplayName (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).DisplayName;
        }
        private void set_12_PersonPicture_DisplayName (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).DisplayName = (string)Value;
        }
        object get_13_PersonPicture_Initials (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).Initials;
        }
        private void set_13_PersonPicture_Initials (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).Initials = (string)Value;
        }
        object get_14_PersonPicture_IsGroup (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).IsGroup;
        }
        private void set_14_PersonPicture_IsGroup (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).IsGroup = (bool)Value;
        }
        object get_15_PersonPicture_PreferSmallImage (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).PreferSmallImage;
        }
        private void set_15_PersonPicture_PreferSmallImage (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).PreferSmallImage = (bool)Value;
        }
        object get_16_PersonPicture_ProfilePicture (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).ProfilePicture;
        }
        private void set_16_PersonPicture_ProfilePicture (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).ProfilePicture = (global::Microsoft.UI.Xaml.Media.ImageSource)Value;
        }
        object get_17_PersonPicture_TemplateSettings (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).TemplateSettings;
        }
        object get_18_SplitButton_Command (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.SplitButton)instance).Command;
        }
        private void set_18_SplitButton_Command (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.SplitButton)instance).Command = (global::System.Windows.Input.ICommand)Value;
        }
        object get_19_SplitButton_CommandParameter (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.SplitButton)instance).CommandParameter;
        }
        private void set_19_SplitButton_CommandParameter (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.SplitButton)instance).CommandParameter = Value;
        }
        object get_20_SplitButton_Flyout (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.SplitButton)instance).Flyout;
        }
        private void set_20_SplitButton_Flyout (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.SplitButton)instance).Flyout = (global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)Value;
        }
        object get_21_TeachingTip_ActionButtonStyle (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ActionButtonStyle;
        }
        private void set_21_TeachingTip_ActionButtonStyle (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ActionButtonStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        object get_22_TeachingTip_CloseButtonStyle (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).CloseButtonStyle;
        }
        private void set_22_TeachingTip_CloseButtonStyle (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).CloseButtonStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        object get_23_TeachingTip_ActionButtonCommand (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ActionButtonCommand;
        }
        private void set_23_TeachingTip_ActionButtonCommand (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ActionButtonCommand = (global::System.Windows.Input.ICommand)Value;
        }
        object get_24_TeachingTip_ActionButtonCommandParameter (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ActionButtonCommandParameter;
        }
        private void set_24_TeachingTip_ActionButtonCommandParameter (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ActionButtonCommandParameter = Value;
        }
        object get_25_TeachingTip_ActionButtonContent (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ActionButtonContent;
        }
        private void set_25_TeachingTip_ActionButtonContent (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ActionButtonContent = (object)Value;
        }
        object get_26_TeachingTip_CloseButtonCommand (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).CloseButtonCommand;
        }
        private void set_26_TeachingTip_CloseButtonCommand (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).CloseButtonCommand = (global::System.Windows.Input.ICommand)Value;
        }
        object get_27_TeachingTip_CloseButtonCommandParameter (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).CloseButtonCommandParameter;
        }
        private void set_27_TeachingTip_CloseButtonCommandParameter (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).CloseButtonCommandParameter = Value;
        }
        object get_28_TeachingTip_CloseButtonContent (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).CloseButtonContent;
        }
        private void set_28_TeachingTip_CloseButtonContent (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).CloseButtonContent = (object)Value;
        }
        object get_29_TeachingTip_HeroContent (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).HeroContent;
        }
        private void set_29_TeachingTip_HeroContent (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).HeroContent = (global::Microsoft.UI.Xaml.UIElement)Value;
        }
        object get_30_TeachingTip_HeroContentPlacement (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).HeroContentPlacement;
        }
        private void set_30_TeachingTip_HeroContentPlacement (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).HeroContentPlacement = (global::Microsoft.UI.Xaml.Controls.TeachingTipHeroContentPlacementMode)Value;
        }
        object get_31_TeachingTip_IconSource (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).IconSource;
        }
        private void set_31_TeachingTip_IconSource (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).IconSource = (global::Microsoft.UI.Xaml.Controls.IconSource)Value;
        }
        object get_32_TeachingTip_IsLightDismissEnabled (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).IsLightDismissEnabled;
        }
        private void set_32_TeachingTip_IsLightDismissEnabled (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).IsLightDismissEnabled = (bool)Value;
        }
        object get_33_TeachingTip_IsOpen (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).IsOpen;
        }
        private void set_33_TeachingTip_IsOpen (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).IsOpen = (bool)Value;
        }
        object get_34_TeachingTip_PlacementMargin (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).PlacementMargin;
        }
        private void set_34_TeachingTip_PlacementMargin (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).PlacementMargin = (global::Microsoft.UI.Xaml.Thickness)Value;
        }
        object get_35_TeachingTip_PreferredPlacement (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).PreferredPlacement;
        }
        private void set_35_TeachingTip_PreferredPlacement (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).PreferredPlacement = (global::Microsoft.UI.Xaml.Controls.TeachingTipPlacementMode)Value;
        }
        object get_36_TeachingTip_ShouldConstrainToRootBounds (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ShouldConstrainToRootBounds;
        }
        private void set_36_TeachingTip_ShouldConstrainToRootBounds (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).ShouldConstrainToRootBounds = (bool)Value;
        }
        object get_37_TeachingTip_Subtitle (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).Subtitle;
        }
        private void set_37_TeachingTip_Subtitle (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).Subtitle = (string)Value;
        }
        object get_38_TeachingTip_TailVisibility (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).TailVisibility;
        }
        private void set_38_TeachingTip_TailVisibility (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).TailVisibility = (global::Microsoft.UI.Xaml.Controls.TeachingTipTailVisibility)Value;
        }
        object get_39_TeachingTip_Target (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).Target;
        }
        private void set_39_TeachingTip_Target (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).Target = (global::Microsoft.UI.Xaml.FrameworkElement)Value;
        }
        object get_40_TeachingTip_TemplateSettings (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).TemplateSettings;
        }
        object get_41_TeachingTip_Title (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).Title;
        }
        private void set_41_TeachingTip_Title (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TeachingTip)instance).Title = (string)Value;
        }
        object get_42_AnimatedIcon_Source (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).Source;
        }
        private void set_42_AnimatedIcon_Source (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).Source = (global::Microsoft.UI.Xaml.Controls.IAnimatedVisualSource2)Value;
        }
        object get_43_AnimatedIcon_FallbackIconSource (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).FallbackIconSource;
        }
        private void set_43_AnimatedIcon_FallbackIconSource (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).FallbackIconSource = (global::Microsoft.UI.Xaml.Controls.IconSource)Value;
        }
        object get_44_AnimatedIcon_MirroredWhenRightToLeft (object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).MirroredWhenRightToLeft;
        }
        private void set_44_AnimatedIcon_MirroredWhenRightToLeft (object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).MirroredWhenRightToLeft = (bool)Value;
        }
        object get_45_AnimatedIcon_State (object instance)
        {
            return global::Microsoft.UI.Xaml.Controls.AnimatedIcon.GetState((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_45_AnimatedIcon_State (object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Controls.AnimatedIcon.SetState((global::Microsoft.UI.Xaml.DependencyObject)instance, (string)Value);
        }
        object get_46_SwitchAccountView_MyLanguageHelper (object instance)
        {
            return ((global::Pelbenor.ai.UI.Account.SwitchAccountView)instance).MyLanguageHelper;
        }
        object get_47_SwitchAccountView_ViewModel (object instance)
        {
            return ((global::Pelbenor.ai.UI.Account.SwitchAccountView)instance).ViewModel;
        }
        object get_48_WindowEx_WindowContent (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).WindowContent;
        }
        private void set_48_WindowEx_WindowContent (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).WindowContent = (object)Value;
        }
        object get_49_WindowEx_MinWidth (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).MinWidth;
        }
        private void set_49_WindowEx_MinWidth (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).MinWidth = (double)Value;
        }
        object get_50_WindowEx_MinHeight (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).MinHeight;
        }
        private void set_50_WindowEx_MinHeight (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).MinHeight = (double)Value;
        }
        object get_51_WindowEx_PersistenceId (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).PersistenceId;
        }
        private void set_51_WindowEx_PersistenceId (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).PersistenceId = (string)Value;
        }
        object get_52_BaseWindow_MyDispatcherQueue (object instance)
        {
            return ((global::Pelbenor.ai.UI.Base.BaseWindow)instance).MyDispatcherQueue;
        }
        object get_53_BaseWindow_MyResourceProvider (object instance)
        {
            return ((global::Pelbenor.ai.UI.Base.BaseWindow)instance).MyResourceProvider;
        }
        object get_54_BaseWindow_ActiveTheme (object instance)
        {
            return ((global::Pelbenor.ai.UI.Base.BaseWindow)instance).ActiveTheme;
        }
        object get_55_WindowEx_AppWindow (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).AppWindow;
        }
        object get_56_WindowEx_TaskBarIcon (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).TaskBarIcon;
        }
        private void set_56_WindowEx_TaskBarIcon (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).TaskBarIcon = (global::WinUIEx.Icon)Value;
        }
        object get_57_WindowEx_Title (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).Title;
        }
        private void set_57_WindowEx_Title (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).Title = (string)Value;
        }
        object get_58_WindowEx_IsTitleBarVisible (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).IsTitleBarVisible;
        }
        private void set_58_WindowEx_IsTitleBarVisible (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsTitleBarVisible = (bool)Value;
        }
        object get_59_WindowEx_IsMinimizable (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).IsMinimizable;
        }
        private void set_59_WindowEx_IsMinimizable (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsMinimizable = (bool)Value;
        }
        object get_60_WindowEx_IsMaximizable (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).IsMaximizable;
        }
        private void set_60_WindowEx_IsMaximizable (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsMaximizable = (bool)Value;
        }
        object get_61_WindowEx_IsResizable (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).IsResizable;
        }
        private void set_61_WindowEx_IsResizable (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsResizable = (bool)Value;
        }
        object get_62_WindowEx_IsVisibleInTray (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).IsVisibleInTray;
        }
        private void set_62_WindowEx_IsVisibleInTray (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsVisibleInTray = (bool)Value;
        }
        object get_63_WindowEx_WindowState (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).WindowState;
        }
        private void set_63_WindowEx_WindowState (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).WindowState = (global::WinUIEx.WindowState)Value;
        }
        object get_64_WindowEx_IsShownInSwitchers (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).IsShownInSwitchers;
        }
        private void set_64_WindowEx_IsShownInSwitchers (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsShownInSwitchers = (bool)Value;
        }
        object get_65_WindowEx_IsAlwaysOnTop (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).IsAlwaysOnTop;
        }
        private void set_65_WindowEx_IsAlwaysOnTop (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsAlwaysOnTop = (bool)Value;
        }
        object get_66_WindowEx_Presenter (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).Presenter;
        }
        object get_67_WindowEx_PresenterKind (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).PresenterKind;
        }
        private void set_67_WindowEx_PresenterKind (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).PresenterKind = (global::Microsoft.UI.Windowing.AppWindowPresenterKind)Value;
        }
        object get_68_WindowEx_Width (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).Width;
        }
        private void set_68_WindowEx_Width (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).Width = (double)Value;
        }
        object get_69_WindowEx_Height (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).Height;
        }
        private void set_69_WindowEx_Height (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).Height = (double)Value;
        }
        object get_70_WindowEx_MaxWidth (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).MaxWidth;
        }
        private void set_70_WindowEx_MaxWidth (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).MaxWidth = (double)Value;
        }
        object get_71_WindowEx_MaxHeight (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).MaxHeight;
        }
        private void set_71_WindowEx_MaxHeight (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).MaxHeight = (double)Value;
        }
        object get_72_WindowEx_Backdrop (object instance)
        {
            return ((global::WinUIEx.WindowEx)instance).Backdrop;
        }
        private void set_72_WindowEx_Backdrop (object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).Backdrop = (global::WinUIEx.SystemBackdrop)Value;
        }
        object get_73_SwitchAccountWindow_SelectedSession (object instance)
        {
            return ((global::Pelbenor.ai.UI.Account.SwitchAccountWindow)instance).SelectedSession;
        }
        object get_74_SwitchAccountWindow_MyLanguageHelper (object instance)
        {
            return ((global::Pelbenor.ai.UI.Account.SwitchAccountWindow)instance).MyLanguageHelper;
        }
        object get_75_StatusPill_PillBackground (object instance)
        {
            return ((global::Pelbenor.ai.UI.BackgroundTaskManager.StatusPill)instance).PillBackground;
        }
        private void set_75_StatusPill_PillBackground (object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.BackgroundTaskManager.StatusPill)instance).PillBackground = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        object get_76_StatusPill_PillForeground (object instance)
        {
            return ((global::Pelbenor.ai.UI.BackgroundTaskManager.StatusPill)instance).PillForeground;
        }
        private void set_76_StatusPill_PillForeground (object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.BackgroundTaskManager.StatusPill)instance).PillForeground = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        object get_77_StatusPill_Text (object instance)
        {
            return ((global::Pelbenor.ai.UI.BackgroundTaskManager.StatusPill)instance).Text;
        }
        private void set_77_StatusPill_Text (object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.BackgroundTaskManager.StatusPill)instance).Text = (string)Value;
        }
        object get_78_SwitchPresenter_SwitchCases (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).SwitchCases;
        }
        private void set_78_SwitchPresenter_SwitchCases (object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).SwitchCases = (global::CommunityToolkit.WinUI.Controls.CaseCollection)Value;
        }
        object get_79_SwitchPresenter_Value (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).Value;
        }
        private void set_79_SwitchPresenter_Value (object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).Value = (object)Value;
        }
        object get_80_SwitchPresenter_CurrentCase (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).CurrentCase;
        }
        object get_81_Case_Content (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.Case)instance).Content;
        }
        private void set_81_Case_Content (object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.Case)instance).Content = (object)Value;
        }
        object get_82_SwitchPresenter_TargetType (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).TargetType;
        }
        private void set_82_SwitchPresenter_TargetType (object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).TargetType = (global::System.Type)Value;
        }
        object get_83_Case_Value (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.Case)instance).Value;
        }
        private void set_83_Case_Value (object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.Case)instance).Value = (object)Value;
        }
        object get_84_Case_IsDefault (object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.Case)instance).IsDefault;
        }
        private void set_84_Case_IsDefault (object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.Case)instance).IsDefault = (bool)Value;
        }
        object get_85_TableView_AutoGenerateColumns (object instance)
        {
            return ((global::WinUI.TableView.TableView)instance).AutoGenerateColumns;
        }
        private void set_85_TableView_AutoGenerateColumns (object instance, object Value)
        {
            ((global::WinUI.TableView.TableView)instance).AutoGenerateColumns = (bool)Value;
        }
        object get_86_TableView_CanFilterColumns (object instance)
        {
            return ((global::WinUI.TableView.TableView)instance).CanFilterColumns;
        }
    }
}

#pragma warning restore 1591
