/*
 * Builds the list of summary template kinds a transcript can use and pairs each kind with a
 * localized display name for binding. NewCollection creates one model per kind in a fixed order
 * with empty names, then UpdateLanguage fills the names from the LanguageHelper service resolved
 * through App. GetContentTypeByName builds a fresh collection and matches a string against each
 * kind's enum member attribute value, falling back to the first entry. SummaryTemplate separately
 * exposes the same kinds as get-only instance properties.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using WinAppTools.Extensions;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Core.Models
{
    /// <summary>
    /// Holds content type values as get-only instance properties, so they can be reached through an
    /// object instance rather than only through the enum type.
    /// </summary>
    public class SummaryTemplate
    {
        public Transcript.ContentTypes General { get; }
        public Transcript.ContentTypes GeneralDetailed { get; } = Transcript.ContentTypes.GeneralDetailed;

        public Transcript.ContentTypes Meeting { get; } = Transcript.ContentTypes.Meeting;
        public Transcript.ContentTypes Meeting2 { get; } = Transcript.ContentTypes.Meeting2;
        public Transcript.ContentTypes Meeting3 { get; } = Transcript.ContentTypes.Meeting3;
        public Transcript.ContentTypes Meeting4 { get; } = Transcript.ContentTypes.Meeting4;
        public Transcript.ContentTypes Meeting5 { get; } = Transcript.ContentTypes.Meeting5;

        public Transcript.ContentTypes Speech { get; } = Transcript.ContentTypes.Speech;
        public Transcript.ContentTypes Speech2 { get; } = Transcript.ContentTypes.Speech2;

        public Transcript.ContentTypes Course { get; } = Transcript.ContentTypes.Course;

        public Transcript.ContentTypes Interview { get; } = Transcript.ContentTypes.Interview;
        public Transcript.ContentTypes Interview2 { get; } = Transcript.ContentTypes.Interview2;

        /// <summary>
        /// The property name differs from the enum member it holds (LegalCaseConsultation).
        /// </summary>
        public Transcript.ContentTypes LegalConsultation { get; } = Transcript.ContentTypes.LegalCaseConsultation;

        public Transcript.ContentTypes MedicalConsultation { get; } = Transcript.ContentTypes.MedicalConsultation;
        public Transcript.ContentTypes PreoperativeBriefing { get; } = Transcript.ContentTypes.PreoperativeBriefing;
        public Transcript.ContentTypes DentalPreoperativeBriefing { get; } = Transcript.ContentTypes.DentalPreoperativeBriefing;
        public Transcript.ContentTypes HealthCheckupExplanation { get; } = Transcript.ContentTypes.HealthCheckupExplanation;
    }

    public partial class TranscriptContentTypeModel : ObservableObject
    {
        /// <summary>
        /// The toolkit generates a ContentType property from this field that raises PropertyChanged
        /// when set.
        /// </summary>
        [ObservableProperty]
        private Transcript.ContentTypes _contentType;
        /// <summary>
        /// With the default displayName the model starts with an empty name; NewCollection relies
        /// on UpdateLanguage to replace it.
        /// </summary>
        public TranscriptContentTypeModel(Transcript.ContentTypes contentType, string displayName = "")
        {
            ContentType = contentType;
            DisplayName = displayName;
        }

        /// <summary>
        /// The generated DisplayName raises PropertyChanged, so bound views refresh when
        /// UpdateLanguage reassigns it.
        /// </summary>
        [ObservableProperty]
        private string _displayName;

        public static ObservableCollection<TranscriptContentTypeModel> NewCollection()
        {
            // This order is the order the list presents, and index 0 (General) is the fallback
            // that GetContentTypeByName returns.
            var contentTypes = new ObservableCollection<TranscriptContentTypeModel>()
            {
                new(Transcript.ContentTypes.General),
                new(Transcript.ContentTypes.GeneralDetailed),

                new(Transcript.ContentTypes.Meeting),
                new(Transcript.ContentTypes.Meeting2),
                new(Transcript.ContentTypes.Meeting3),
                new(Transcript.ContentTypes.Meeting4),
                new(Transcript.ContentTypes.Meeting5),

                new(Transcript.ContentTypes.Speech),
                new(Transcript.ContentTypes.Speech2),

                new(Transcript.ContentTypes.Course),

                new(Transcript.ContentTypes.Interview),
                new(Transcript.ContentTypes.Interview2),

                new(Transcript.ContentTypes.LegalCaseConsultation),

                new(Transcript.ContentTypes.MedicalConsultation),
                new(Transcript.ContentTypes.PreoperativeBriefing),
                new(Transcript.ContentTypes.DentalPreoperativeBriefing),
                new(Transcript.ContentTypes.HealthCheckupExplanation),
            };
            // Names are filled here because every model above was constructed without one.
            UpdateLanguage(contentTypes);
            return contentTypes;
        }

        /// <summary>
        /// Reassigns DisplayName on the existing model objects instead of building new ones, so
        /// calling it again on a live collection relabels it through change notifications. A
        /// content type with no case below keeps whatever name it already had.
        /// </summary>
        public static void UpdateLanguage(ObservableCollection<TranscriptContentTypeModel> contentTypeModels)
        {
            // The helper is resolved once per call and shared by every item in the loop.
            var condiment = App.GetService<LanguageHelper>();
            foreach (var contentTypeModel in contentTypeModels)
            {
                // Each case reads a different LanguageHelper member, so adding a content type
                // needs both a case here and an entry in NewCollection.
                switch (contentTypeModel.ContentType)
                {
                    case Transcript.ContentTypes.General:
                        contentTypeModel.DisplayName = condiment.General_;
                        break;

                    case Transcript.ContentTypes.GeneralDetailed:
                        contentTypeModel.DisplayName = condiment.General___Detailed_;
                        break;

                    case Transcript.ContentTypes.Course:
                        contentTypeModel.DisplayName = condiment.Lecture_;
                        break;

                    case Transcript.ContentTypes.Meeting:
                        contentTypeModel.DisplayName = condiment.Topic_Overview_;
                        break;
                    case Transcript.ContentTypes.Meeting2:
                        contentTypeModel.DisplayName = condiment.Decision_Flow_;
                        break;
                    case Transcript.ContentTypes.Meeting3:
                        contentTypeModel.DisplayName = condiment.Formal_Record_;
                        break;
                    case Transcript.ContentTypes.Meeting4:
                        contentTypeModel.DisplayName = condiment.Quick_Highlights_;
                        break;
                    case Transcript.ContentTypes.Meeting5:
                        contentTypeModel.DisplayName = condiment.Executive_Summary_;
                        break;

                    case Transcript.ContentTypes.Speech:
                        contentTypeModel.DisplayName = condiment.Key_Takeaways_;
                        break;
                    case Transcript.ContentTypes.Speech2:
                        contentTypeModel.DisplayName = condiment.Perspective_Flow_;
                        break;

                    case Transcript.ContentTypes.Interview:
                        contentTypeModel.DisplayName = condiment.Q_A_Summary_;
                        break;
                    case Transcript.ContentTypes.Interview2:
                        contentTypeModel.DisplayName = condiment.Perspective_Analysis_;
                        break;

                    // The enum member is LegalCaseConsultation, while SummaryTemplate exposes it
                    // as LegalConsultation.
                    case Transcript.ContentTypes.LegalCaseConsultation:
                        contentTypeModel.DisplayName = condiment.Case_Consultation_;
                        break;

                    case Transcript.ContentTypes.MedicalConsultation:
                        contentTypeModel.DisplayName = condiment.Medical_Consultation_;
                        break;
                    case Transcript.ContentTypes.PreoperativeBriefing:
                        contentTypeModel.DisplayName = condiment.Explanation_of_the_Preoperative_Procedure_;
                        break;
                    case Transcript.ContentTypes.DentalPreoperativeBriefing:
                        contentTypeModel.DisplayName = condiment.Explanation_of_the_Dental_Implant_Procedure_;
                        break;
                    case Transcript.ContentTypes.HealthCheckupExplanation:
                        contentTypeModel.DisplayName = condiment.Explanation_of_the_Health_Check_Results_;
                        break;
                }
            }
        }

        /// <summary>
        /// Looks up a content type model by its serialized name, for example a value read back from
        /// storage.
        /// </summary>
        public static TranscriptContentTypeModel GetContentTypeByName(string name)
        {
            // A new collection is built on each call, so the returned model is a fresh instance
            // that is not shared with any other list.
            var contentTypeModels = TranscriptContentTypeModel.NewCollection();
            // The comparison is exact, case-sensitive string equality against each enum member
            // attribute value. A null name or one that matches nothing returns
            // contentTypeModels[0], the General model, so this call never returns null.
            return contentTypeModels.FirstOrDefault(x => name == x.ContentType.ToEnumMemberAttrValue(), contentTypeModels[0]);
        }

        /// <summary>
        /// Joins the group name and index with one space, for example ("Meeting", 2) gives "Meeting
        /// 2".
        /// </summary>
        public static string GroupIndexName(string groupName, int index) => $"{groupName} {index}";
    }
}
