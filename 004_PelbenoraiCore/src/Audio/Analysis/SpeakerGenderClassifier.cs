/*
 * Labels each sentence Female or Male by comparing its median pitch to 165 Hz. When pitch is
 * missing, it reuses the last confident label if the sentence starts within 8 seconds of that
 * label's sentence end, and otherwise returns Male.
 */
using Pelbenor.ai.Core.Enums;

namespace Pelbenor.ai.Core.Audio.Analysis;

/// <summary>
/// 依 median F0 對句子判定性別 (gender-dominance classifier)
/// </summary>
public sealed class SpeakerGenderClassifier
{
    /// <summary>
    /// 男女判定的 F0 閾值
    /// </summary>
    public const float GenderF0ThresholdHz = 165f;

    /// <summary>
    /// 無法判定時, 沿用上一次判定結果的最大間隔 (8 秒)
    /// </summary>
    public const long CarryOverMaxGapTicks = 80_000_000L;

    /// <summary>
    /// 沒有任何判定時使用的預設值
    /// </summary>
    public const SpeakerGender DefaultGender = SpeakerGender.Male;

    private SpeakerGender _lastDecidedGender = SpeakerGender.Male;
    private long _lastConfidentEndTicks = -1L;

    public SpeakerGender Classify(float? medianF0, long sentenceStartTicks, long sentenceEndTicks)
    {
        if (medianF0 is { } f0 && f0 > 0f && !float.IsNaN(f0))
        {
            var gender = f0 >= GenderF0ThresholdHz ? SpeakerGender.Female : SpeakerGender.Male;
            _lastDecidedGender = gender;
            _lastConfidentEndTicks = sentenceEndTicks;
            return gender;
        }
        // Example: the last confident sentence ended at 10 s and the new one starts at 15 s, a 5 s
        // gap within 8 s, so the earlier label is returned; an end of -1 means no label exists
        // yet.
        if (_lastConfidentEndTicks >= 0
            && sentenceStartTicks - _lastConfidentEndTicks <= CarryOverMaxGapTicks)
        {
            return _lastDecidedGender;
        }
        return DefaultGender;
    }

    public void Reset()
    {
        _lastDecidedGender = SpeakerGender.Male;
        _lastConfidentEndTicks = -1L;
    }
}
