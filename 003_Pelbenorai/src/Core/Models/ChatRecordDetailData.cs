/*
 * Holds the sentences of one conversation for JSON storage and joins their text into a single
 * string.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Pelbenor.ai.Core.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class ChatRecordDetailData : ObservableObject
    {
        [JsonProperty("sentences")]
        [ObservableProperty]
        public partial ObservableCollection<ChatSentence> Sentences { get; set; } = new ObservableCollection<ChatSentence>();

        /// <summary>
        /// Joins texts in collection order with the separator between them, e.g. "Hi" and "Bye"
        /// give "Hi\r\nBye"; no sentences give an empty string.
        /// </summary>
        public string AggregateSentencesText(string separator = "\r\n")
        {
            var result = "";

            // Any exception, such as a null Sentences collection, is caught and an empty string is
            // returned.
            try{
                var list = Sentences.ToList();

                if (list.Count > 1)
                {
                    result = string.Join(separator, list.Select(sc => sc.Text));
                }
                else if (list.Count == 1)
                {
                    result = list.First().Text;
                }
            }
            catch(Exception ex)
            {

            }

            return result;
        }
    }
}
