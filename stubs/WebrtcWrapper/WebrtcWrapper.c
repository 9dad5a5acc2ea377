/*
 * Stand-in for the native WebrtcWrapper.dll (a wrapper over WebRTC's echo canceller AEC3), which
 * can't be had here. It is not WebRTC: each capture channel runs a small NLMS adaptive filter that
 * subtracts an estimate of the delayed far-end (render) signal from the near-end (capture) signal,
 * and writes the result as 16-bit PCM. Built with gcc under the file name the DllImport loads
 * (see WebrtcWrapper.targets).
 */
#include <stdbool.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define TAPS 128
#define HISTORY 16384 /* far-end history in samples, a power of two */

typedef struct {
    int sample_rate;
    size_t render_channels;
    size_t capture_channels;
    int delay;              /* far-end delay in samples */
    size_t pos;             /* newest far-end sample in history */
    float history[HISTORY]; /* far-end, averaged over the render channels */
    float *weights;         /* capture_channels * TAPS filter taps */
} aec_t;

void *CreateEchoCanceller3(int sample_rate, size_t render_channels, size_t capture_channels)
{
    if (sample_rate <= 0 || render_channels == 0 || capture_channels == 0)
        return NULL;
    aec_t *aec = calloc(1, sizeof(aec_t));
    if (!aec)
        return NULL;
    aec->weights = calloc(capture_channels * TAPS, sizeof(float));
    if (!aec->weights) {
        free(aec);
        return NULL;
    }
    aec->sample_rate = sample_rate;
    aec->render_channels = render_channels;
    aec->capture_channels = capture_channels;
    return aec;
}

void ReleaseEchoCanceller3(void *handle)
{
    aec_t *aec = handle;
    if (!aec)
        return;
    free(aec->weights);
    free(aec);
}

void SetAudioBufferDelay(void *handle, int delay_ms)
{
    aec_t *aec = handle;
    if (!aec)
        return;
    long delay = (long)delay_ms * aec->sample_rate / 1000;
    if (delay < 0)
        delay = 0;
    if (delay > HISTORY - TAPS - 1)
        delay = HISTORY - TAPS - 1;
    aec->delay = (int)delay;
}

/* render and capture are float** (one array per channel, -1..1); the output is interleaved 16-bit
 * PCM at output + output_offset. Fails on a mismatch with the instance or too small an output. */
bool WriteAndProcessAec_FloatInput(void *handle, const float *const *render, const float *const *capture,
                                   uint8_t *output, size_t output_offset, size_t output_size, int sample_rate,
                                   size_t num_channels, size_t num_frames, bool level_change)
{
    aec_t *aec = handle;
    (void)level_change;
    if (!aec || !render || !capture || !output || sample_rate != aec->sample_rate ||
        num_channels != aec->capture_channels || num_frames * num_channels * 2 > output_size)
        return false;

    float reference[TAPS];
    for (size_t n = 0; n < num_frames; n++) {
        float far = 0.0f;
        for (size_t c = 0; c < aec->render_channels; c++)
            far += render[c][n];
        aec->pos = (aec->pos + 1) & (HISTORY - 1);
        aec->history[aec->pos] = far / (float)aec->render_channels;

        float energy = 1e-6f;
        for (int k = 0; k < TAPS; k++) {
            reference[k] = aec->history[(aec->pos - aec->delay - k) & (HISTORY - 1)];
            energy += reference[k] * reference[k];
        }

        for (size_t c = 0; c < num_channels; c++) {
            float *w = aec->weights + c * TAPS;
            float estimate = 0.0f;
            for (int k = 0; k < TAPS; k++)
                estimate += w[k] * reference[k];
            float error = capture[c][n] - estimate;
            float step = 0.05f * error / energy;
            for (int k = 0; k < TAPS; k++)
                w[k] += step * reference[k];

            if (error > 1.0f)
                error = 1.0f;
            if (error < -1.0f)
                error = -1.0f;
            int16_t sample = (int16_t)(error * 32767.0f);
            memcpy(output + output_offset + (n * num_channels + c) * 2, &sample, 2);
        }
    }
    return true;
}
