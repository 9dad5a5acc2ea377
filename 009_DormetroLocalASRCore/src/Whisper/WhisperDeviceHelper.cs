using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Whisper.net;
using Whisper.net.Logger;
using Whisper.net.LibraryLoader;

namespace Dormetro.LocalASR.Core.Whisper;

/// <summary>
/// Helpers for discovering whisper.cpp GPU devices. Parses the Vulkan backend list that
/// whisper.cpp logs at startup and reports each device with its backend index, which is the
/// value to set on <see cref="WhisperConfig.GpuDevice"/>.
/// </summary>
public static class WhisperDeviceHelper {
    private static readonly Regex VulkanDeviceLine =
        new(@"ggml_vulkan:\s*(\d+)\s*=\s*(.*?)\s*\|", RegexOptions.Compiled);
    private static readonly Regex TrailingVendor = new(@"\s*\(([^()]*)\)\s*$", RegexOptions.Compiled);

    private static readonly object gate = new();
    private static IReadOnlyList<GpuDeviceInfo>? cached;

    /// <summary>A GPU device reported by the whisper.cpp Vulkan backend.</summary>
    public sealed record GpuDeviceInfo(int GpuDevice, string Name, string Vendor);

    /// <summary>Vulkan GPU devices as whisper.cpp ggml_vulkan backend indices.
    /// <see cref="GpuDeviceInfo.GpuDevice"/> is the value to assign to
    /// <see cref="WhisperConfig.GpuDevice"/>; matches the index in <c>ggml_vulkan: N = …</c>.</summary>
    public static IReadOnlyList<GpuDeviceInfo> GetGpuDevices() {
        if (cached is not null) return cached;
        lock (gate) {
            // Checked again under the lock so only one thread runs detection; the others get the
            // cached list.
            if (cached is not null) return cached;
            var list = new List<GpuDeviceInfo>();
            try {
                var captured = new List<string>();
                // Disposing the handle detaches the logger once detection is done.
                using (LogProvider.AddLogger((level, msg) => {
                    if (!string.IsNullOrEmpty(msg) && msg.Contains("ggml_vulkan:"))
                        captured.Add(msg);
                })) {
                    // Called only for its side effect: loading the runtime makes the backend log
                    // its device list while the capturing logger is attached.
                    WhisperFactory.GetRuntimeInfo();
                }
                foreach (var m in captured) {
                    var match = VulkanDeviceLine.Match(m);
                    if (!match.Success) continue;
                    var gpuDevice = int.Parse(match.Groups[1].Value);
                    var namePart = match.Groups[2].Value.Trim();
                    var vendor = string.Empty;
                    var trailing = TrailingVendor.Match(namePart);
                    if (trailing.Success) {
                        vendor = trailing.Groups[1].Value.Trim();
                        // Everything before the parenthesized suffix is the name, e.g. "NVIDIA
                        // GeForce RTX 3060 (NVIDIA)" gives name "NVIDIA GeForce RTX 3060", vendor
                        // "NVIDIA".
                        namePart = namePart[..trailing.Index].Trim();
                    }
                    list.Add(new GpuDeviceInfo(gpuDevice, namePart, vendor));
                }
            } catch {
                // Backend parse failed — return empty.
            }
            // A failed detection also caches an empty list, so detection runs at most once per
            // process.
            cached = list;
            return cached;
        }
    }
}
