/*
 * A view-model base that keeps the creating thread's dispatcher queue and the resource and
 * language services. It switches messenger participation through IsActive and turns an LLM
 * completion result into a localized message.
 */
using Microsoft.UI.Dispatching;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using static Pelbenor.ai.Core.Llm.ILlmService;

namespace Pelbenor.ai.UI.Base;

public partial class BasePageViewModel : ObservableRecipient
{
    public DispatcherQueue MyDispatcherQueue { get; }
    public ResourceProvider MyResourceProvider { get; }
    public LanguageHelper MyLanguageHelper { get; }

    public BasePageViewModel()
    {
        MyDispatcherQueue = DispatcherQueue.GetForCurrentThread();

        MyResourceProvider = App.GetService<ResourceProvider>();

        MyLanguageHelper = App.GetService<LanguageHelper>();
    }

    public virtual void ActivateMessenger()
    {
        // In ObservableRecipient, setting IsActive to true calls OnActivated, which registers
        // message handlers by default. Setting it to false calls OnDeactivated, which unregisters
        // them.
        IsActive = true;
    }
    public virtual void DeactivateMessenger()
    {
        IsActive = false;
    }

    /// <summary>
    /// 根據 LLM 服務的完成狀態生成錯誤或攔截訊息字串，若無錯誤或攔截則返回空字串。
    /// </summary>
    /// <param name="info">LLM 服務的完成資訊</param>
    /// <returns>錯誤或攔截訊息字串；若無問題則為空字串</returns>
    public string GetLlmServiceCompleteInfoString(ServiceCompleteInfo info)
    {
        // Blocked is checked first, so a result that is both blocked and in error shows the
        // content-restriction text.
        if (info.IsBlocked)
        {
            return MyResourceProvider.Locale.Output_temporarily_unavailable_due_to_LLM_content_restrictions_;
        }

        if (info.IsError)
        {
            // A null Error still produces the localized error label, followed by a colon and
            // nothing after it.
            return $"{MyResourceProvider.Locale.Error_}: {info.Error?.Message}";
        }

        return "";
    }
}
