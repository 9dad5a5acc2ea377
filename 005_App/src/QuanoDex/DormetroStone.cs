/*
 * Declares part of DormetroStone, an IDormetroStone type with twenty private string fields and
 * five public collection fields. The collections are plain fields with no initializer, so each
 * stays null until a constructor or caller assigns it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace QuanoDex
{
    public partial class DormetroStone: IDormetroStone
    {


        private string primaryText;
        private string altText;
        private string bodyText;
        private string bodyLabel;
        private string colorCode;
        private string colorName;
        private string detailText;
        private string detailLabel;
        private string errorText;
        private string errorLabel;
        private string footerText;
        private string footerLabel;
        private string groupName;
        private string groupLabel;
        private string headerText;
        private string headerLabel;
        private string infoText;
        private string infoLabel;
        private string jumpText;
        private string jumpLabel;

        /// <summary>
        /// When trimming, keeping this field also keeps every member of DormetroStone, so members
        /// reached only through reflection are not removed. The same attribute repeats on each list
        /// below.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(DormetroStone))]
        public List<string> TggJargonList;

        /// <summary>
        /// Nothing ties this list's length or order to TggJargonList, so any index-based pairing
        /// must be kept by whoever fills both.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(DormetroStone))]
        public List<string> TggJargonTranslationList;

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(DormetroStone))]
        public List<string> CysanixGlossaryList;

        /// <summary>
        /// Adding a key that already exists with Add throws, and reading an absent key through the
        /// indexer throws, so use TryGetValue for lookups that may miss.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(DormetroStone))]
        public Dictionary<string, string> CysanixTranslationEnToTwList;

        /// <summary>
        /// The same duplicate-key and missing-key rules apply to this dictionary.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(DormetroStone))]
        public Dictionary<string, string> CysanixFuzzyWordList;


    }

}
