/*
 * Defines the exception thrown for transcript edit failures. It carries a TranscriptEditError, and
 * its message is a fixed English sentence chosen by that error, with an optional detail appended.
 */
using System.Buffers;
using Microsoft.UI.Dispatching;
using NAudio.Wave;
using NLog;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;

namespace Pelbenor.ai.Core.Services;

/// <summary>Transcript record 編輯（改文字／分配語者／拆分）的服務錯誤型別。</summary>
public class TranscriptEditException : Exception
{
    /// <summary>
    /// Holds the enum value the message was built from, so callers can switch on it.
    /// </summary>
    public TranscriptEditError Error { get; }

    public TranscriptEditException(TranscriptEditError error, string? detail = null, Exception? innerException = null)
        : base(BuildMessage(error, detail), innerException)
    {
        Error = error;
    }

    private static string BuildMessage(TranscriptEditError error, string? detail) => 
        error switch {
            TranscriptEditError.AudioMissing => "The audio file is missing.",
            TranscriptEditError.InvalidSplitPoint => "The split point is outside the audio range.",
            TranscriptEditError.ExportFailed => "Audio processing failed.",
            TranscriptEditError.AccountChanged => "The account was switched during processing.",
            TranscriptEditError.AlreadyProcessing => "Another transcript operation is already in progress.",
            _ => "Transcript editing failed.",
        } switch {
            // A non-empty detail is appended in parentheses. For example, AudioMissing with the
            // detail "x" gives "The audio file is missing. (x)".
            var message when string.IsNullOrEmpty(detail) == false => $"{message} ({detail})",
            var message => message,
        };
}
