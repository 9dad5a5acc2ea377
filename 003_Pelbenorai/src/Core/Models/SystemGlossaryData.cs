/*
 * Two plain data shapes: a glossary option that pairs a category with a display name, and a
 * template descriptor that can nest child descriptors through Children.
 */
using System.Collections.Generic;

namespace Pelbenor.ai.Core.Models
{
    public class SystemGlossaryOption
    {
        public string DisplayName { get; set; }

        public string Category { get; set; }

        /// <summary>
        /// Takes the category first and the display name second.
        /// </summary>
        public SystemGlossaryOption(string category, string displayName)
        {
            Category = category;
            DisplayName = displayName;
        }
    }

    public class SystemTemplateInfo
    {
        public string Id { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;

        public bool IsFolder { get; set; }

        public List<SystemTemplateInfo> Children { get; set; }

        public string ContentFile { get; set; }
    }
}
