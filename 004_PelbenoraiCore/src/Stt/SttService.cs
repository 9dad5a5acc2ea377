/*
 * Streams pushed PCM audio into a Speech SDK recognizer and forwards its events to the delegate
 * properties. StartPcmPushingAsync configures the SpeechConfig, builds a push stream, audio config
 * and recognizer, and starts continuous recognition or transcription. PushPcmStream then writes
 * audio buffers into that stream, and StopAsync detaches, stops and disposes all three. Pushing
 * before a start or after a stop returns false. One lock guards the three shared fields, and
 * result offsets are shifted by a caller-supplied base in seconds.
 */
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using Microsoft.CognitiveServices.Speech.Transcription;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace Pelbenor.ai.Core.Stt;
   
public class SttService : ISttService
{
    /// <summary>
    /// Created together by StartPcmPushingAsync and cleared together by StopAsync; all three are
    /// null when idle.
    /// </summary>
    private PushAudioInputStream    sttStream;
    private AudioConfig             sttAudioConfig;
    private Recognizer              sttRecognizer ;
    /// <summary>
    /// Serializes start, each push and the field swap in StopAsync.
    /// </summary>
    private readonly Lock         sttLock      = new();
    
    /// <summary>
    /// Invoked from the recognizer's event handlers through null-conditional calls, so unset
    /// delegates are skipped.
    /// </summary>
    public ISttService.OnTranscribingDelegate          OnTranscribing          { get; set; }
    public ISttService.OnTranscribedDelegate           OnTranscribed           { get; set; }
    public ISttService.OnStartDelegate                 OnStart                 { get; set; }
    public ISttService.OnStoppedDelegate               OnStopped               { get; set; }
    public ISttService.OnCanceledDelegate              OnCanceled              { get; set; }
    public ISttService.OnConnectedOver3SecondsDelegate OnConnectedOver3Seconds { get; set; }
    
    /// <summary>
    /// Mutates the caller's speechConfig and picks the recognizer type: ConversationTranscriber
    /// when diarization is on, SpeechRecognizer otherwise, each with language auto-detection when
    /// more than one language is given. languages must hold at least one entry, since the
    /// single-language path reads languages[0].
    /// </summary>
    private static Recognizer CreateRecognizer(
        SpeechConfig? speechConfig,
        AudioConfig? audioConfig,
        string[]     languages,
        string       logFile,
        ProfanityOption profanity,
        int silenceSegmentationTimeoutMs,
        bool isEnableSpeakerDiarization
    )
    {
        if (!string.IsNullOrEmpty(logFile))
        {
            speechConfig.SetProperty(PropertyId.Speech_LogFilename, logFile);
        }
        
        speechConfig.SetProfanity(profanity);
        
        // Zero selects semantic segmentation; any other value is sent as the silence timeout in
        // milliseconds, e.g. 500 as "500".
        if (silenceSegmentationTimeoutMs == 0)
        {
            // 断句用语意
            speechConfig.SetProperty(PropertyId.Speech_SegmentationStrategy, "Semantic");
        }
        else
        {
            // 檢測到指定的靜音時間後產生語音內容，即使斷句不完全
            // 該值可以很大，如 500，表示靜音時長超過 500ms 時，才產生語音內容
            // 這樣可以避免斷句不完全的問題，但也會增加延遲
            // 該值可以很小，如 300，表示靜音時長超過 300ms 時，就產生語音內容，即使斷句不完全
            // 這樣可以減少延遲，但也增加斷句的機會
            // 所以該值設置適中，如 500，就是在斷句和實時性之間做了一個折衷
            // 斷句意味著當句子在一個自然的語義停頓點被斷開時
            // 靜音意味著當句子在一個靜音的停頓點被斷開時
            // 讓辨識文字必須靜音指定時間後才產生，但使斷句更不容易產生不完全的狀況
            speechConfig.SetProperty(PropertyId.Speech_SegmentationSilenceTimeoutMs, silenceSegmentationTimeoutMs.ToString());
        }
        
        // Intermediate results then carry speaker ids as well as final ones.
        if (isEnableSpeakerDiarization)
        {
            // 語者分割
            speechConfig.SetProperty(PropertyId.SpeechServiceResponse_DiarizeIntermediateResults, "true");
        }
            
        
        AutoDetectSourceLanguageConfig autoDetectConfig = null;
        if (languages.Length > 1)
        {
            autoDetectConfig = AutoDetectSourceLanguageConfig.FromLanguages(languages);
        }
    
        if (autoDetectConfig == null)
        {
            // 單一語言
            speechConfig.SpeechRecognitionLanguage = languages[0];
            
            if (!isEnableSpeakerDiarization)
            {
                return new  SpeechRecognizer         (speechConfig,               audioConfig);
            }
            else
            {
                return new  ConversationTranscriber  (speechConfig,               audioConfig);
            }
        }
        else
        {
            // 多語言自動偵測
            speechConfig.SetProperty(PropertyId.SpeechServiceConnection_LanguageIdMode, "Continuous");
    
            if (!isEnableSpeakerDiarization)
            {
                return new  SpeechRecognizer         (speechConfig, autoDetectConfig, audioConfig);
            }
            else
            {
                return new ConversationTranscriber (speechConfig, autoDetectConfig, audioConfig);
            }
        }
    }
    
    /// <summary>
    /// Returns the detected language of a transcription result, or languages[0] when none is
    /// reported.
    /// </summary>
    private string Result2Language(ConversationTranscriptionResult eResult, string[] languages)
    {
        AutoDetectSourceLanguageResult autoDetectSourceLanguageResult = AutoDetectSourceLanguageResult.FromResult(eResult);
        if (!string.IsNullOrWhiteSpace(autoDetectSourceLanguageResult.Language))
        {
            return autoDetectSourceLanguageResult.Language;
        }
        
        return languages[0];
    }
    
    /// <summary>
    /// Under the lock, builds a PCM push stream from rate, bits and channels (e.g. 16000, 16, 1),
    /// wraps it in an audio config and creates the recognizer. It adds non-blank glossary phrases
    /// as recognition hints, wires the events, and returns the SDK's start task without awaiting
    /// it, so the lock is released before the start has necessarily completed.
    /// </summary>
    public Task StartPcmPushingAsync(
        SpeechConfig             speechConfig,
        string[]                 languages,
        string[]                 glossary,
        string                   logFile,
        int                      pcmRate,
        int                      pcmBits,
        int                      pcmChannels,
        ProfanityOption          profanity,
        int                      silenceSegmentMs,
        bool                     isSpeakerDiarization,
        long                     baseOffset
    )
    {
        using var logic = sttLock.EnterScope();
        
        sttStream      = new PushAudioInputStream(AudioStreamFormat.GetWaveFormat((uint)pcmRate, (byte)pcmBits, (byte)pcmChannels, AudioStreamWaveFormat.PCM));
        sttAudioConfig = AudioConfig.FromStreamInput(sttStream);
        sttRecognizer  = CreateRecognizer(speechConfig, sttAudioConfig, languages, logFile, profanity, silenceSegmentMs, isSpeakerDiarization);
        if (glossary.Length > 0)
        {
            var phraseList = PhraseListGrammar.FromRecognizer(sttRecognizer);
            glossary.ToList().ForEach(phrase =>
            {
                if (!string.IsNullOrWhiteSpace(phrase))
                {
                    phraseList.AddPhrase(phrase);
                }
            });
        }

        // Offsets are shifted by baseOffset seconds at 10,000,000 ticks per second. Example:
        // baseOffset 60 and a result offset of 5,000,000 (0.5 s) give 605,000,000 ticks, i.e. 60.5
        // s.
        switch (sttRecognizer)
        {
            case ConversationTranscriber conversationTranscriber:
                conversationTranscriber.Transcribing          += (_, e) => { OnTranscribing?.Invoke (e.Result.Text, Result2Language(e.Result, languages),    (e.Result.OffsetInTicks + baseOffset * 10000000), e.Result.Duration.Ticks, e.Result.SpeakerId);};
                conversationTranscriber.Transcribed           += (_, e) => { OnTranscribed?.Invoke  (e.Result.Text, Result2Language(e.Result, languages),    (e.Result.OffsetInTicks + baseOffset * 10000000), e.Result.Duration.Ticks, e.Result.SpeakerId);};
                conversationTranscriber.SessionStarted        += (_, _) => { OnStart?.Invoke        ();};
                conversationTranscriber.SessionStopped        += (_, _) => { OnStopped?.Invoke      ();};
                // Cancellation is only forwarded; the fields stay set until StopAsync clears them.
                conversationTranscriber.Canceled              += (_, e) => { OnCanceled?.Invoke     (e.Reason, e.ErrorDetails);};

                return conversationTranscriber.StartTranscribingAsync();
            case SpeechRecognizer speechRecognizer:
                // Plain recognition results carry no speaker, so string.Empty is passed and every
                // result looks like the same speaker.
                speechRecognizer.Recognizing                  += (_, e) => { OnTranscribing?.Invoke (e.Result.Text, LanguageIdentify(e.Result, languages),     e.Result.OffsetInTicks + baseOffset * 10000000, e.Result.Duration.Ticks, string.Empty);};
                speechRecognizer.Recognized                   += (_, e) => { OnTranscribed?.Invoke  (e.Result.Text, LanguageIdentify(e.Result, languages),     e.Result.OffsetInTicks + baseOffset * 10000000, e.Result.Duration.Ticks, string.Empty);};
                speechRecognizer.SessionStarted               += (_, _) => { OnStart?.Invoke        ();};
                speechRecognizer.SessionStopped               += (_, _) => { OnStopped?.Invoke      ();};
                speechRecognizer.Canceled                     += (_, e) => { OnCanceled?.Invoke     (e.Reason, e.ErrorDetails);};
                
                return speechRecognizer.StartContinuousRecognitionAsync();
            default:
                // CreateRecognizer returns only the two types handled above.
                throw new NotImplementedException("不支援的語音識別器類型");
        }
    }

    /// <summary>
    /// Same rule as Result2Language, for the non-diarized result type.
    /// </summary>
    private string LanguageIdentify(SpeechRecognitionResult eResult, string[] languages)
    {
        var autoDetectSourceLanguageResult = AutoDetectSourceLanguageResult.FromResult(eResult);
        if (!string.IsNullOrWhiteSpace(autoDetectSourceLanguageResult.Language))
        {
            return autoDetectSourceLanguageResult.Language;
        }
        
        return languages[0];
    }
    
    /// <summary>
    /// Writes length bytes from buffer into the push stream. Returns false before a start, after a
    /// stop, or when the write throws. Holding the lock keeps StopAsync from taking the stream away
    /// mid-write.
    /// </summary>
    public bool PushPcmStream(byte[] buffer, int length)
    {
        using var logic = sttLock.EnterScope();

        try
        {
            if (sttStream is null)
            {
                return false;
            }
            
            sttStream.Write(buffer, length);
            return true;
        }
        catch (Exception)
        {
            // This portion of the code has the potential for future improvements, and the error acknowledgment is deliberately ignored at this stage.
            return false;
        }
    }

    /// <summary>
    /// Takes the three objects and nulls the fields under the lock, so a second call returns at
    /// once and concurrent PushPcmStream calls see null and return false. The SDK stop is awaited
    /// after the lock is released. Recognizer, config and stream are then disposed in that order.
    /// </summary>
    public async Task StopAsync()
    {
        Recognizer       recognizer ;
        AudioConfig       audioConfig;
        PushAudioInputStream audioStream;
        
        using (var logic = sttLock.EnterScope())
        {
            if (sttRecognizer is null || sttAudioConfig is null || sttStream is null)
            {
                return;
            }
            
            recognizer        = sttRecognizer ;
            sttRecognizer     = null;
            
            audioConfig       = sttAudioConfig;
            sttAudioConfig    = null;
            
            audioStream       = sttStream    ;
            sttStream         = null;
        }
            
        // Only one of these matches, following the type CreateRecognizer chose.
        if (recognizer is SpeechRecognizer speechRecognizer)
        {
            await speechRecognizer.StopContinuousRecognitionAsync();
        }
        if (recognizer is ConversationTranscriber conversationTranscriber)
        {
            await conversationTranscriber.StopTranscribingAsync();
        }

        recognizer?.Dispose()   ;
        audioConfig?.Dispose()  ;
        audioStream?.Dispose()  ;
    }
}
