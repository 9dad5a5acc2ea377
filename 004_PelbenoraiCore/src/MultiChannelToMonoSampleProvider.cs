/*
 * Downmixes interleaved multichannel IEEE float audio to a single channel by taking a weighted sum
 * of each frame's samples. The constructor rejects non-float sources, builds a mono output format
 * at the source's sample rate and fixes one gain per source channel. Read pulls enough interleaved
 * samples from the source for the requested mono count into a reused buffer, then collapses each
 * frame into one output sample.
 */
using NAudio.Wave;

public class MultiChannelToMonoSampleProvider : ISampleProvider
{
    private readonly ISampleProvider source;
    private readonly int channelCount;
    private readonly float[] channelGains;
    private float[] sourceBuffer;
    
    public WaveFormat WaveFormat { get; }
    
    public MultiChannelToMonoSampleProvider(ISampleProvider source, float[] channelGains = null)
    {
        if (source.WaveFormat.Encoding != WaveFormatEncoding.IeeeFloat)
            throw new ArgumentException("Source provider must be IEEE float format");
            
        this.source = source;
        this.channelCount = source.WaveFormat.Channels;
        this.WaveFormat = WaveFormat.CreateIeeeFloatWaveFormat(source.WaveFormat.SampleRate, 1);
        
        if (channelGains == null)
        {
            // Default equal mixing
            this.channelGains = new float[channelCount];
            // With no gains given each channel gets 1/channelCount, so stereo uses 0.5 per side
            // and the output is the plain average.
            float gain = 1.0f / channelCount;
            for (int i = 0; i < channelCount; i++)
                this.channelGains[i] = gain;
        }
        else
        {
            if (channelGains.Length != channelCount)
                throw new ArgumentException("Channel gains length must match source channel count");
            this.channelGains = channelGains;
        }
    }
    
    public int Read(float[] buffer, int offset, int count)
    {
        // Count is in mono samples, and each one needs a whole source frame, e.g. 512 requested
        // from 6 channels reads 3072 source samples.
        int samplesNeeded = count * channelCount;
        // The scratch buffer only grows and is reused across calls.
        if (sourceBuffer == null || sourceBuffer.Length < samplesNeeded)
            sourceBuffer = new float[samplesNeeded];
            
        int samplesRead = source.Read(sourceBuffer, 0, samplesNeeded);
        // Integer division drops any trailing partial frame the source returns.
        int framesRead = samplesRead / channelCount;
        
        int outIndex = offset;
        for (int i = 0; i < framesRead; i++)
        {
            float sum = 0;
            int inIndex = i * channelCount;
            
            for (int ch = 0; ch < channelCount; ch++)
            {
                sum += sourceBuffer[inIndex + ch] * channelGains[ch];
            }
            
            buffer[outIndex++] = sum;
        }
        
        // One output sample is written per frame, so this equals the mono samples written; it is
        // zero once the source ends.
        return framesRead;
    }
}
