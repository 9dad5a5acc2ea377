/*
 * Runs an assistant chat about a transcript. The user's pending question is charged against the
 * license plan, added to the chat record, and sent with the transcript and recent history to a
 * cloud LLM. The LLM's streamed reply fills one assistant sentence. OnGptChat sizes the request
 * and calls DecreasePoints, which can stop the send and passes failures to
 * ShowDeductionPointsErrorMessage. Only after that succeeds does DoGptChat build messages with
 * GenerateMessages and stream the answer. Transcript, ShowAlertMessage and OnCloseAction are set
 * from outside, and Transcript is read without a null check.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Dormetro.LocalModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.Web.WebView2.Core;
using NAudio.Mixer;
using NLog;
using QuanoDex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Helpers;
using TelnoVio;
using WinUIEx;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;

namespace Pelbenor.ai.UI.FeaturePages
{
    public partial class AiChatIntelligentAssistantPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// Its joined sentence text is used twice per question: once to size the charge and once as
        /// the second system message.
        /// </summary>
        public Transcript Transcript { get; set; }

        public AppSettings MyAppSettings { get; }
        public PelbenorPlanEngine MyPelbenorPlanEngine { get; }
        public com.dormetro.windows.license.utils.LicenseManager MyLicenseManager { get; }

        [ObservableProperty]
        private ChatRecord chatRecord;

        /// <summary>
        /// The bool is passed as true for session, sign-in and HTTP failures and false for credit
        /// shortage and the generic deduction error.
        /// </summary>
        public delegate Task ShowAlertMessageDelegate(Func<(string title, string content)> contentProvider, bool isExitPage = false);
        public ShowAlertMessageDelegate ShowAlertMessage { get; set; }

        public Action OnCloseAction { get; set; }

        [ObservableProperty]
        private string recognizingText = "";

        public AiChatIntelligentAssistantPageViewModel()
        {
            this.MyAppSettings = App.GetService<AppSettings>();
            this.MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
            this.MyLicenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
            this.ChatRecord = new();
        }

        /// <summary>
        /// Command function to close page
        /// </summary>
        [RelayCommand]
        private void OnCloseButton()
        {
            // Clicked on close page
            OnCloseAction?.Invoke();
        }

        /// <summary>
        /// Clear chat history
        /// </summary>
        [RelayCommand]
        private void OnClearButton()
        {
            // Only the chat sentences are removed; the transcript and pending RecognizingText
            // stay, and later questions are sent without the cleared history.
            ChatRecord.DetailData.Sentences.Clear();
        }

        /// <summary>
        /// Ask gpt
        /// </summary>
        /// <returns></returns>
        [RelayCommand]
        private async Task OnGptChat()
        {
            // An empty pending question ends the command before any charge or request.
            var text = RecognizingText;
            if (text.Length <= 0)
                return;

            var transcriptText = Transcript.DetailData.JoinSentencesText();

            // Take the last 19 chat sentences
            var fullConversation = ChatRecord.DetailData.Sentences.ToList();
            var totalSentences = fullConversation.Count;
            var takeCount = Math.Min(19, totalSentences);
            // With 25 sentences this skips 6 and takes 19; with 5 it skips 0 and takes 5.
            var conversation = fullConversation.Skip(Math.Max(0, totalSentences - 19)).Take(takeCount).ToList();

            int totalChatWordCount = 0;
            // The amount charged is a sum of character lengths, for example a 500 prompt, 2000
            // transcript, 30 question and 470 history gives 3000.
            totalChatWordCount = Global.AiChatIntelligentAssistantPromptString.Length
                + transcriptText.Length
                + text.Length
                + conversation.Sum(msg => msg.Text.Length);

            var planUsageFlags = MyLicenseManager.Usage;
            // A false result means sending is refused and any alert was already shown, so the
            // question stays in RecognizingText and nothing is added or sent.
            if (!await DecreasePoints(totalChatWordCount, planUsageFlags))
            {
                return;
            }

            // Confirm question
            RecognizingText = string.Empty;
            var chatRole = "user";
            var sentence = new ChatSentence(text, chatRole, DateTime.Now);

            // The user sentence is added before DoGptChat so GenerateMessages includes it as the
            // last user message.
            ChatRecord.DetailData.Sentences.Add(sentence);

            await DoGptChat(text);
        }

        /// <summary>
        /// Returns whether the chat may go ahead. Lifetime plans skip the server call entirely.
        /// Plans without the Points flag are still reported, only for statistics, and their
        /// failures are logged and ignored. Plans with Points are blocked on a failed deduction
        /// after the error is shown.
        /// </summary>
        private async Task<bool> DecreasePoints(int wordCount, com.dormetro.windows.license.utils.LicenseManager.UsageFlags planUsage)
        {
            // Content QA Deduction Points
            if (planUsage.HasFlag(com.dormetro.windows.license.utils.LicenseManager.UsageFlags.Lifetime))
            {
                return true;
            }

            //CHANGED[Points Management] [control points usage] to support statistics - only users 
            bool justForStatisticsOnly = false;

            if (!planUsage.HasFlag(com.dormetro.windows.license.utils.LicenseManager.UsageFlags.Points)) //CHANGED[Points Management] [control points usage] to support statistics - only users 
            {
                justForStatisticsOnly = true;
            }

            // The same server call serves both non-Lifetime cases, with justForStatisticsOnly
            // telling it which one applies.
            var deductionResponse = await MyPelbenorPlanEngine.DecreaseTranscriptContentQAUsage(wordCount, justForStatisticsOnly);
            if (deductionResponse.err)
            {
                // Every failed deduction is logged with its number, HTTP state, message and size,
                // whatever the plan.
                LogManager.GetCurrentClassLogger().Warn($"Content QA Deduction Points Failed => ErrorNo:{deductionResponse.errno}, HttpErrorState:{deductionResponse.httpErrorState}, ErrorMsg:{deductionResponse.msg}, WordCount: {wordCount}");
                if (justForStatisticsOnly != true)//CHANGED[Points Management] [control points usage] to support statistics - only users
                {
                    ShowDeductionPointsErrorMessage(deductionResponse);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the deduction points error message.
        /// </summary>
        /// <param name="responseMessage">The response message.</param>
        private void ShowDeductionPointsErrorMessage(ResponseMessage responseMessage)
        {
            // The checks run in order: specific license error numbers first, then the HTTP state.
            // A leftover non-OK number gets the generic alert only when the HTTP state is Non.
            // Each branch returns, so at most one alert is shown.
            var errNo = responseMessage.errno;
            var errorState = responseMessage.httpErrorState;

            if (errNo == (int)LicenseErrorEnum.VIRES_MANUAL_LOGOUT)
            {
                ShowAlertMessage?.Invoke(() => (MyLanguageHelper.Account_Duplication_Notice_, MyLanguageHelper.Your_account_has_been_signed_in_on_another_device__Current_opera_), true);
                // Besides the alert, a LicenseChangedMessage(true) is broadcast so other listeners
                // react to the lost session; expired or rejected sign-in below does the same.
                WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
                return;
            }
            if (errNo == (int)LicenseErrorEnum.POINTS_INSUFFICIENT || errNo == (int)LicenseErrorEnum.POINTS_ALL_EXPIRED)
            {
                // A credit shortage shows its error number, passes false to the alert and sends no
                // license message.
                ShowAlertMessage?.Invoke(() => ($"{MyLanguageHelper.You_ve_run_out_of_credits_} ({errNo})", MyLanguageHelper.Add_more_credits_to_continue_), false);
                return;
            }

            if (errNo == (int)LicenseErrorEnum.PERMISSION_DENIED_OR_TOKEN_EXPIRE ||
                errNo == (int)LicenseErrorEnum.CAN_T_FIND_USER_AND_PASSWORD ||
                errNo == (int)LicenseErrorEnum.USER_IS_DISABLED)
            {
                ShowAlertMessage?.Invoke(() => ($"{MyLanguageHelper.Sign_in_Expired_Notification_} ({errNo})", MyLanguageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_), true);
                WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
                return;
            }

            if (errorState == HttpErrorStateEnum.NetworkError
                || errorState == HttpErrorStateEnum.ConnectionRefused
                || errorState == HttpErrorStateEnum.NetworkError
                || errorState == HttpErrorStateEnum.ServerResponseTimeout)
            {
                ShowAlertMessage?.Invoke(() => (MyLanguageHelper.No_internet_connection_available_, MyLanguageHelper.Network_disconnection_detected__Current_operation_will_be_termin_), true);
                return;
            }
            else if (errorState != HttpErrorStateEnum.Non)
            {
                // Any other HTTP failure shows the server's message text as given.
                ShowAlertMessage?.Invoke(() => ("Error", responseMessage.msg), true);
                return;
            }

            if (errNo != (int)LicenseErrorEnum.OK)
            {
                var alertContent = $"{errNo}";
                ShowAlertMessage?.Invoke(() => ("Deduction points failed", alertContent), false);
            }
        }

        /// <summary>
        /// Do chat gpt
        /// </summary>
        /// <param name="text"></param>
        private async Task DoGptChat(string text)
        {
            // The streamed text goes into two buffers: confirmedText collects chunks flagged
            // complete, and responsingText collects partial ones.
            var responsingText = new StringBuilder();
            var confirmedText = new StringBuilder();
            ChatSentence chatSentence = null;

            // The LLM service calls this for each chunk, and it is called once more below on
            // failure. The work is queued on the dispatcher queue, so the chat record changes
            // there. The first call creates the single assistant sentence, and later calls
            // overwrite its text.
            void HandleResult(string resultText, bool isCompletedText = true, bool isFinished = true)
            {
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    if (chatSentence == null)
                    {
                        var chatRole = "assistant";
                        chatSentence = new(string.Empty, chatRole, DateTime.Now);
                        ChatRecord.DetailData.Sentences.Add(chatSentence);
                    }

                    if (isCompletedText)
                        confirmedText.Append(resultText);
                    else
                        responsingText.Append(resultText);

                    // Partial chunks "Hel" then "lo" show "Hel" then "Hello". A finishing call
                    // with complete text "Hello" then shows "Hello" and empties both buffers for
                    // the next reply.
                    var text = string.Empty;
                    if (isFinished)
                        text = confirmedText.ToString();
                    else
                        text = responsingText.ToString();

                    chatSentence.Text = text;

                    if (isFinished)
                    {
                        confirmedText.Clear();
                        responsingText.Clear();
                    }
                });
            }

            // CHANGED: [TRANSCRIPT-Q&A] Switch to cloud LLM service
            var messages = GenerateMessages(
                Global.AiChatIntelligentAssistantPromptString,
                Transcript.DetailData.JoinSentencesText(),
                ChatRecord.DetailData.Sentences.ToList());

            // Stream mode feeds HandleResult chunk by chunk; keepCount 20 is passed alongside a
            // history already cut to 18 sentences.
            var dormetroStone = App.GetService<DormetroStone>();
            // The request cannot be cancelled. The full context is sent in messages on every call.
            var serviceInfo = await PelbenorLlm.ConversationAsync(
                messages,
                MyPelbenorPlanEngine.GetLlmType(),
                HandleResult,
                dormetroStone,
                CancellationToken.None,
                isStreamMode: true,
                keepCount: 20);

            // On failure the service's status text goes through HandleResult with default flags.
            // It is therefore treated as complete and final and becomes the assistant sentence's
            // text, creating that sentence if no chunk arrived.
            if (!serviceInfo.IsSuccess)
                HandleResult(GetLlmServiceCompleteInfoString(serviceInfo));
        }

        /// <summary>
        /// The prompt and the whole transcript go in as two system messages, followed by at most
        /// the last 18 chat sentences in order. Each sentence is mapped to Assistant when IsFromGpt
        /// and to User otherwise. With 30 sentences, sentences 13 to 30 are sent.
        /// </summary>
        private List<Message> GenerateMessages(
            string prompt,
            string transcriptText,
            List<ChatSentence> chatHistory)
        {
            var messages = new List<Message>();
            messages.Add(new Message(Role.System, prompt));
            messages.Add(new Message(Role.System, transcriptText));

            var totalSentences = chatHistory.Count;
            var takeCount = Math.Min(18, totalSentences);
            var conversation = chatHistory.Skip(Math.Max(0, totalSentences - 18)).Take(takeCount).ToList();

            foreach (var record in conversation)
            {
                if (record.IsFromGpt)
                {
                    messages.Add(new Message(Role.Assistant, record.Text));
                }
                else
                {
                    messages.Add(new Message(Role.User, record.Text));
                }
            }

            return messages;
        }
    }
}
