/*
 * Immutable value records for analysis results: active channels with energies and fallback flags,
 * and per-channel dBFS levels.
 */
using System.Collections.Generic;

namespace Pelbenor.ai.Core.Audio.Analysis;

public readonly record struct ChannelAttribution(
    IReadOnlyList<int> ActiveChannels,
    float[] AverageEnergies,
    float SystemAverageEnergy,
    bool UsedFallback,
    bool IsSystemAudio = false);

public readonly record struct ChannelLevels(
    long StartTicks,
    float[] ChannelDbfs,
    int LockedChannel,
    float SystemDbfs);
