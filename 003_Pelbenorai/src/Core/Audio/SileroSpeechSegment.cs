/*
 * Holds one speech span as optional integer start and end offsets plus optional start and end
 * times in seconds.
 */
namespace Pelbenor.ai.Core.Audio;

public class SileroSpeechSegment
{
	public int? StartOffset { get; set; }
	public int? EndOffset { get; set; }
	
	public float? StartSecond { get; set; }
	public float? EndSecond { get; set; }
	
	public SileroSpeechSegment()
	{
	}
	
	/// <summary>
	/// Only the start offset is required here, and the other three values may be null.
	/// </summary>
	public SileroSpeechSegment(int startOffset, int? endOffset, float? startSecond, float? endSecond)
	{
		StartOffset = startOffset;
		EndOffset = endOffset;
		StartSecond = startSecond;
		EndSecond = endSecond;
	}
}
