/*
 * Builds a WinUI flyout menu of summary templates and raises an event with the template the user
 * clicks. Callers await LoadTemplatesAsync before BuildMenuFlyout; otherwise both lists are empty
 * and only the disabled placeholder item appears. The service returns two lists, system and user.
 * BuildMenuFlyout walks them recursively, turning folders into submenus and skipping disabled
 * entries. Each leaf item keeps its template in Tag, and the click handler reads it back to raise
 * TemplateSelected.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Helpers;

/// <summary>
/// Helper class for creating and populating Summary template menus
/// </summary>
public class SummaryTemplateMenuHelper
{
    private readonly ISummaryTemplateService _summaryTemplateService;
    private readonly LanguageHelper _languageHelper;

    /// <summary>
    /// Raised with the template stored in the clicked item's Tag.
    /// </summary>
    public event EventHandler<SummaryTemplateItem>? TemplateSelected;

    public SummaryTemplateMenuHelper()
    {
        // Both dependencies are resolved from the app's service container once, at construction.
        _summaryTemplateService = App.GetService<ISummaryTemplateService>();
        _languageHelper = App.GetService<LanguageHelper>();
    }

    private List<SummaryTemplateItem> _systemTemplates = [];
    private List<SummaryTemplateItem> _userTemplates = [];

    public async Task LoadTemplatesAsync()
    {
        // Exceptions are swallowed. If the system load throws, neither list is reassigned. If only
        // the user load throws, the new system list is kept alongside the previous user list.
        try
        {
            _systemTemplates = await _summaryTemplateService.LoadSystemTemplatesAsync();
            _userTemplates = await _summaryTemplateService.LoadUserTemplatesAsync();
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Clears the flyout first, so the method can be called again after a reload. With
    /// isBuildSystemOnly, system templates go directly at the top level with no folder, and user
    /// templates are left out.
    /// </summary>
    public void BuildMenuFlyout(MenuFlyout menuFlyout, bool isBuildSystemOnly = false)
    {
        menuFlyout.Items.Clear();

        string systemTemplatesText = _languageHelper.System_Templates_;
        string userTemplatesText = _languageHelper.My_Templates_;
        string noTemplatesText = "No templates available";

        if (_systemTemplates.Any())
        {
            if (isBuildSystemOnly)
            {
                BuildMenuFromTemplates(_systemTemplates, menuFlyout.Items);
            }
            else
            {
                var systemFolderItem = new MenuFlyoutSubItem { Text = systemTemplatesText };
                BuildMenuFromTemplates(_systemTemplates, systemFolderItem.Items);
                menuFlyout.Items.Add(systemFolderItem);
            }
        }

        if (!isBuildSystemOnly && _userTemplates.Any())
        {
            var userFolderItem = new MenuFlyoutSubItem { Text = userTemplatesText };
            BuildMenuFromTemplates(_userTemplates, userFolderItem.Items);
            menuFlyout.Items.Add(userFolderItem);
        }

        // For example, in system-only mode with every system template disabled, nothing is added
        // and the placeholder appears. In folder mode, an empty system submenu still counts as an
        // item.
        if (menuFlyout.Items.Count == 0)
        {
            var noTemplatesItem = new MenuFlyoutItem
            {
                Text = noTemplatesText,
                IsEnabled = false
            };
            menuFlyout.Items.Add(noTemplatesItem);
        }
    }

    private void BuildMenuFromTemplates(List<SummaryTemplateItem> templates, IList<MenuFlyoutItemBase> menuItems)
    {
        foreach (var template in templates)
        {
            // Compared with true, so a null IsDisabled counts as enabled.
            if (template.IsDisabled == true)
                continue;

            if (template.IsFolder)
            {
                string folderTitle;
                // Built-in entries get a localized title. Other entries show their stored Title.
                if (template.IsSysBuiltIn == true)
                {
                    folderTitle = SummaryTemplateTitleHelper.GetLocalizedTitle(template);
                }
                else
                {
                    folderTitle = template.Title;
                }
                var folderItem = new MenuFlyoutSubItem
                {
                    Text = folderTitle
                };

                if (template.Children != null && template.Children.Any())
                {
                    BuildMenuFromTemplates(template.Children, folderItem.Items);
                }

                // A folder is added only if its recursion produced at least one item, so folders
                // holding only disabled or empty entries disappear.
                if (folderItem.Items.Any())
                {
                    menuItems.Add(folderItem);
                }
            }
            else
            {
                string itemTitle;
                if (template.IsSysBuiltIn == true)
                {
                    itemTitle = SummaryTemplateTitleHelper.GetLocalizedTitle(template);
                }
                else
                {
                    itemTitle = template.Title;
                }
                var menuItem = new MenuFlyoutItem
                {
                    Text = itemTitle,
                    Tag = template
                };

                // Each rebuild creates new items, and the handler is attached to each new item.
                menuItem.Click += OnTemplateMenuItemClick;
                menuItems.Add(menuItem);
            }
        }
    }

    private void OnTemplateMenuItemClick(object sender, RoutedEventArgs e)
    {
        // Clicks on items whose Tag is not a template are ignored.
        if (sender is MenuFlyoutItem menuItem && menuItem.Tag is SummaryTemplateItem template)
        {
            TemplateSelected?.Invoke(this, template);
        }
    }
}
