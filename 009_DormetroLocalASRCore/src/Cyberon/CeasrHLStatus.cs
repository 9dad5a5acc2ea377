/*
 * Names the integer codes that CeasrHL native calls return, in three families kept apart by range:
 * general status codes near -10000, speech-to-text codes near -30000 and voice-activity-detection
 * codes near -50000.
 */
namespace Dormetro.LocalASR.Core.Cyberon
{
    /// <summary>Status codes returned by the CeasrHL API.</summary>
    internal enum CeasrHLStatus
    {
        /// <summary>
        /// The recognizer compares its init, RecogStart and RecogStop results against this value
        /// and throws with the raw integer for anything else.
        /// </summary>
        Success = 0,
        ErrIllegalHandle = -10001,
        ErrIllegalParam = -10002,
        ErrLeaveNoMemory = -10003,
        ErrEngineNotReady = -10004,
        ErrGetRecognizer = -10005,
        ErrConfigRecognizer = -10006,
        ErrFreeRecognizer = -10007,
        ErrNoRecognizer = -10008,
        ErrLicenseFailed = -10009,
        ErrExpired = -10010,
        ErrTimeout = -10101,
        ErrUnknown = -10999,
    }

    /// <summary>Error codes reported by the CeasrHL speech-to-text layer.</summary>
    internal enum CeasrHLSttError
    {
        /// <summary>
        /// The speech-to-text and VAD values do not overlap the status range or each other, so a
        /// raw integer alone tells which family it belongs to.
        /// </summary>
        LeaveNoMemory = -30001,
        NullParam = -30002,
        IllegalParam = -30003,
        OpenFileFailed = -30004,
        OutOfRange = -30005,
        InvalidBinHeader = -30006,
        IllegalHandle = -30007,
        RecognizerOpened = -30011,
        NoUttrStart = -30012,
        NoResult = -30013,
        NeedMoreSample = -30014,
        TimeOut = -30015,
    }

    /// <summary>Error codes reported by the CeasrHL voice-activity-detection layer.</summary>
    internal enum CeasrHLVadError
    {
        IllegalHandle = -50001,
        FeaBufInsufficient = -50002,
        FeaBufEmpty = -50003,
        NotSupport = -50004,
        GetCmsFail = -50005,
        SetCmsFail = -50006,
        DataFinish = -50007,
        IllegalSampleRate = -50008,
        IllegalParam = -50009,
        UnknownFailed = -50010,
        CmsHistoryMismatch = -50011,
        SetRealFftFailed = -50012,
        NotEnoughMemory = -50013,
        SampleRateDimNotSupport = -50014,
        VdcmsInitFail = -50015,
        MallocFail = -50016,
        IllegalCtxSize = -50017,
        FileNotExist = -50018,
        OtherFailed = -50099,
    }
}
