using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// Helper class for getting localized title.
/// </summary>
public static class SummaryTemplateTitleHelper
{
    /// <summary>
    /// Resolved on every access, so a change of language is picked up on the next call.
    /// </summary>
    private static LanguageHelper Lang => App.GetService<LanguageHelper>();

    /// <summary>
    /// Gets the localized title based on the template item's title and IsSysBuiltIn status.
    /// </summary>
    /// <param name="item">The summary template item.</param>
    /// <returns>The localized title if system built-in, otherwise the original title.</returns>
    public static string GetLocalizedTitle(SummaryTemplateItem item)
    {
        // Titles of user templates are shown as typed, even when they match a built-in name.
        if (item.IsSysBuiltIn != true)
        {
            return item.Title;
        }

        return GetLocalizedTitle(item.Title);
    }

    /// <summary>
    /// Gets the localized title based on the title string key.
    /// </summary>
    /// <param name="title">The title string key.</param>
    /// <returns>The localized title if found, otherwise the original title.</returns>
    public static string GetLocalizedTitle(string title)
    {
        return title switch
        {
            "General" => Lang.General_,
            "General - Detailed" => Lang.General___Detailed_,
            "Lecture" => Lang.Lecture_,
            "Meeting" => Lang.Meeting_,
            "Topic Overview" => Lang.Topic_Overview_,
            "Decision Flow" => Lang.Decision_Flow_,
            "Formal Record" => Lang.Formal_Record_,
            "Quick Highlights" => Lang.Quick_Highlights_,
            "Executive Summary" => Lang.Executive_Summary_,
            "Speech" => Lang.Speech_,
            "Key Takeaways" => Lang.Key_Takeaways_,
            "Perspective Flow" => Lang.Perspective_Flow_,
            "Interview" => Lang.Interview_,
            "Q&A Summary" => Lang.Q_A_Summary_,
            "Perspective Analysis" => Lang.Perspective_Analysis_,
            "Legal" => Lang.Legal_,
            "Case Consultation" => Lang.Case_Consultation_,
            "Healthcare" => Lang.Healthcare_,
            "Medical Consultation" => Lang.Medical_Consultation_,
            "Explanation of the Preoperative Procedure" => Lang.Explanation_of_the_Preoperative_Procedure_,
            "Explanation of the Dental Implant Procedure" => Lang.Explanation_of_the_Dental_Implant_Procedure_,
            "Explanation of the Health Check Results" => Lang.Explanation_of_the_Health_Check_Results_,
            _ => title
        };
    }
}
