/*
 * Keeps the "start at sign-in" toggle, whether it can be used, and its hint text in step with an
 * optional startup service. LoadAsync and user toggles both end in ApplyStatus, which writes the
 * service's reported status back into the observable properties. The write to IsAutoStartEnabled
 * happens while _suppressAutoStartHandler is set, so a programmatic update is not treated as a
 * user request to change the setting.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Base;
using System.Threading.Tasks;

namespace Pelbenor.ai.UI.Settings;

public partial class GeneralSettingsPageViewModel : BasePageViewModel
{
    #region 私有變數

    /// <summary>
    /// Null when no service is registered; every load and apply then returns early, and the toggle
    /// stays disabled.
    /// </summary>
    private readonly IStartupSettingService? _startupSettingService;
    private bool _suppressAutoStartHandler;

    #endregion

    #region 屬性

    public bool CanUseRunInBackground => true;

    #endregion

    #region 觀察者

    /// <summary>開關目前是否為開啟。</summary>
    [ObservableProperty]
    private bool _isAutoStartEnabled;

    /// <summary>開關是否可操作。</summary>
    [ObservableProperty]
    private bool _isAutoStartToggleEnabled;

    /// <summary>顯示於「開機自動啟動」設定列的狀態說明 / 操作提示。</summary>
    [ObservableProperty]
    private string _autoStartHint = "";

    /// <summary>
    /// Computed on read; OnAutoStartHintChanged raises its notification so bindings refresh.
    /// </summary>
    public bool HasAutoStartHint => !string.IsNullOrEmpty(AutoStartHint);

    #endregion

    public GeneralSettingsPageViewModel() : base()
    {
        _startupSettingService = App.TryGetService<IStartupSettingService>();
        // 初始不可操作；載入完成後依實際狀態啟用 / 停用
        _isAutoStartToggleEnabled = false;
    }

    #region Load / Apply

    public async Task LoadAsync()
    {
        if (_startupSettingService is null) return;

        try
        {
            var status = await _startupSettingService.GetStatusAsync();
            ApplyStatus(status);
        }
        catch
        {
            // 無法查詢時維持不可操作，避免顯示誤導狀態
        }
    }

    /// <summary>依元件狀態同步開關；靜默套用，避免誤觸切換處理。</summary>
    private void ApplyStatus(AutoStartStatus status)
    {
        _suppressAutoStartHandler = true;
        IsAutoStartEnabled = IStartupSettingService.IsOn(status);
        _suppressAutoStartHandler = false;

        IsAutoStartToggleEnabled = IStartupSettingService.CanToggle(status);
        // Only DisabledByUser produces a hint; every other status clears it, which makes
        // HasAutoStartHint false.
        AutoStartHint = status switch
        {
            AutoStartStatus.DisabledByUser => "已在 Windows 設定的「啟動」頁面停用，請至該頁面重新開啟。",
            _ => ""
        };
    }

    private async Task ApplyAutoStartChangeAsync(bool requested)
    {
        if (_startupSettingService is null) return;

        // Blocks further clicks while the request runs; ApplyStatus re-enables the toggle
        // according to the returned status. If both the set and the re-query fail, it stays
        // disabled.
        IsAutoStartToggleEnabled = false;
        try
        {
            var status = await _startupSettingService.SetEnabledAsync(requested);
            ApplyStatus(status);
        }
        catch
        {
            // 套用失敗時還原為實際狀態
            try
            {
                var status = await _startupSettingService.GetStatusAsync();
                ApplyStatus(status);
            }
            catch
            {
            }
        }
    }

    #endregion

    #region 更新方法

    partial void OnIsAutoStartEnabledChanged(bool value)
    {
        if (_suppressAutoStartHandler) return;
        // The setter cannot await, so the switch shows the requested value until ApplyStatus
        // writes the real one.
        _ = ApplyAutoStartChangeAsync(value);
    }

    partial void OnAutoStartHintChanged(string value)
    {
        OnPropertyChanged(nameof(HasAutoStartHint));
    }

    #endregion
}
