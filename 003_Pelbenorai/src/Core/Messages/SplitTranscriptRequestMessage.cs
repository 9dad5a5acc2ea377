/*
 * Request to split a transcript, carrying both the transcript and a sentence from it.
 */
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Messages;

public sealed class SplitTranscriptRequestMessage(Transcript transcript, Sentence sentence)
{
  public Transcript Transcript { get; } = transcript;
  public Sentence Sentence { get; } = sentence;
}
