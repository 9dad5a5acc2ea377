// Stand-in for the Microsoft.CognitiveServices.Speech SDK (a cloud speech service that can't be had
// here): settings objects with the members the program calls. Values are only stored.
namespace Microsoft.CognitiveServices.Speech;

public enum PropertyId
{
    SpeechServiceConnection_Key,
    SpeechServiceConnection_Endpoint,
    SpeechServiceConnection_Region,
    SpeechServiceConnection_RecoMode,
    SpeechServiceConnection_LanguageIdMode,
    SpeechServiceResponse_PostProcessingOption,
    SpeechServiceResponse_DiarizeIntermediateResults,
    Speech_LogFilename,
    Speech_SegmentationSilenceTimeoutMs,
    Speech_SegmentationMaximumTimeMs,
    Speech_SegmentationStrategy,
}

public enum ProfanityOption { Masked, Removed, Raw }

public enum OutputFormat { Simple, Detailed }

public enum ResultReason
{
    NoMatch, Canceled, RecognizingSpeech, RecognizedSpeech,
    SynthesizingAudio, SynthesizingAudioCompleted, SynthesizingAudioStarted,
}

public enum CancellationReason { Error = 1, EndOfStream = 2, CancelledByUser = 3 }

public enum CancellationErrorCode { NoError, AuthenticationFailure, BadRequest, TooManyRequests, Forbidden, ConnectionFailure, ServiceTimeout, ServiceError, ServiceUnavailable, RuntimeError }

public enum SpeechSynthesisOutputFormat
{
    Raw16Khz16BitMonoPcm, Raw24Khz16BitMonoPcm, Raw48Khz16BitMonoPcm,
    Riff16Khz16BitMonoPcm, Riff24Khz16BitMonoPcm, Riff48Khz16BitMonoPcm,
    Audio16Khz32KBitRateMonoMp3, Audio24Khz48KBitRateMonoMp3, Audio48Khz96KBitRateMonoMp3, Audio48Khz192KBitRateMonoMp3,
}

/// <summary>Named string properties, as the SDK keeps them.</summary>
public class PropertyCollection
{
    private readonly Dictionary<string, string> values = new();

    public string GetProperty(PropertyId id) => GetProperty(id.ToString());
    public string GetProperty(string name) => values.TryGetValue(name, out var v) ? v : string.Empty;
    public string GetProperty(string name, string defaultValue) => values.TryGetValue(name, out var v) ? v : defaultValue;
    public void SetProperty(PropertyId id, string value) => values[id.ToString()] = value;
    public void SetProperty(string name, string value) => values[name] = value;
}

public class SpeechConfig
{
    public PropertyCollection Properties { get; } = new();

    public static SpeechConfig FromSubscription(string subscriptionKey, string region)
    {
        var config = new SpeechConfig();
        config.SetProperty(PropertyId.SpeechServiceConnection_Key, subscriptionKey);
        config.SetProperty(PropertyId.SpeechServiceConnection_Region, region);
        return config;
    }

    public static SpeechConfig FromEndpoint(Uri endpoint, string subscriptionKey)
    {
        var config = new SpeechConfig();
        config.SetProperty(PropertyId.SpeechServiceConnection_Endpoint, endpoint.ToString());
        config.SetProperty(PropertyId.SpeechServiceConnection_Key, subscriptionKey);
        return config;
    }

    public static SpeechConfig FromEndpoint(Uri endpoint) => FromEndpoint(endpoint, string.Empty);

    public string SubscriptionKey => GetProperty(PropertyId.SpeechServiceConnection_Key);
    public string Region => GetProperty(PropertyId.SpeechServiceConnection_Region);
    /// <summary>
    /// Kept in a plain field, so GetProperty never returns it, unlike the SDK, which stores the
    /// recognition language in the property collection.
    /// </summary>
    public string SpeechRecognitionLanguage { get; set; } = "en-US";
    public string SpeechSynthesisLanguage { get; set; } = "en-US";
    public string SpeechSynthesisVoiceName { get; set; } = string.Empty;
    public OutputFormat OutputFormat { get; set; } = OutputFormat.Simple;
    public ProfanityOption Profanity { get; private set; } = ProfanityOption.Masked;
    public SpeechSynthesisOutputFormat SynthesisOutputFormat { get; private set; } = SpeechSynthesisOutputFormat.Riff16Khz16BitMonoPcm;

    public void SetProperty(PropertyId id, string value) => Properties.SetProperty(id, value);
    public void SetProperty(string name, string value) => Properties.SetProperty(name, value);
    public string GetProperty(PropertyId id) => Properties.GetProperty(id);
    public string GetProperty(string name) => Properties.GetProperty(name);
    public string EndpointId { get; set; } = string.Empty;
    public void SetProfanity(ProfanityOption profanity) => Profanity = profanity;
    public void SetProxy(string proxyHostName, int proxyPort) => SetProxy(proxyHostName, proxyPort, string.Empty, string.Empty);
    /// <summary>
    /// The user name and password are ignored and the host and port are only stored as one string
    /// property, where the SDK sends its connection through the proxy with those credentials.
    /// </summary>
    public void SetProxy(string proxyHostName, int proxyPort, string proxyUserName, string proxyPassword) => SetProperty("ProxyHostName", $"{proxyHostName}:{proxyPort}");
    public void SetSpeechSynthesisOutputFormat(SpeechSynthesisOutputFormat format) => SynthesisOutputFormat = format;
}

public sealed class SourceLanguageConfig
{
    private SourceLanguageConfig(string language, string endpointId) => (Language, EndpointId) = (language, endpointId);

    public string Language { get; }
    public string EndpointId { get; }

    public static SourceLanguageConfig FromLanguage(string language) => new(language, string.Empty);
    public static SourceLanguageConfig FromLanguage(string language, string endpointId) => new(language, endpointId);
}

public sealed class AutoDetectSourceLanguageConfig
{
    private AutoDetectSourceLanguageConfig(string[] languages) => Languages = languages;

    public IReadOnlyList<string> Languages { get; }

    public static AutoDetectSourceLanguageConfig FromLanguages(string[] languages) => new(languages);

    public static AutoDetectSourceLanguageConfig FromSourceLanguageConfigs(SourceLanguageConfig[] configs) =>
        new(configs.Select(c => c.Language).ToArray());

    public static AutoDetectSourceLanguageConfig FromOpenRange() => new([]);
}

/// <summary>The detected language of a result; the stand-in detects none, so it is empty.</summary>
public sealed class AutoDetectSourceLanguageResult
{
    private AutoDetectSourceLanguageResult(string language) => Language = language;

    public string Language { get; }

    public static AutoDetectSourceLanguageResult FromResult(RecognitionResult result) => new(result.DetectedLanguage);
}
