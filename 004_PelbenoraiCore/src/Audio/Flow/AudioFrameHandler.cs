/*
 * Hands audio frames to a dedicated background thread and delivers them one at a time to a
 * callback. PushFrames only enqueues frames and signals an auto-reset event, so the pushing thread
 * never runs the callback. The worker wakes on the event, drains the queue in order, invokes
 * OnFrame for each frame and then disposes it. Dispose sets a flag, signals the event so a waiting
 * worker wakes and exits, and joins the thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Pelbenor.ai.Core.Audio.Flow
{
    public class AudioFrameHandler : IAudioFlowNode
    {
        public delegate void OnFrameHandler(AudioFrame frame);

        /// <summary>
        /// The callback must not keep the frame, because the worker disposes it as soon as the
        /// callback returns.
        /// </summary>
        public OnFrameHandler? OnFrame { get; set; } = null;

        public Guid SourceId { get; } = Guid.NewGuid();

        public void SetNextFlow(IAudioFlowNode flowNode, int index)
        {
            throw new NotSupportedException();
        }

        public void SetMainGainLevel(int level)
        {
            throw new NotSupportedException();
        }

        public void SetSyncGainLevel(int level)
        {
            throw new NotSupportedException();
        }

        public void PushFrames(List<AudioFrame> frames)
        {
            frames.ForEach(f => {
                frameQueue.Enqueue(f);
                });

            // One Set covers any number of queued frames, because the worker drains the queue
            // until it is empty after each wake.
            workResetEvent.Set();
        }

        public AudioFrameHandler()
        {
            workResetEvent = new AutoResetEvent(false);

            worker = new Thread(Worker)
            {
                IsBackground = true,
                Priority = ThreadPriority.Normal,
                Name = "AudioFrameHandler",
            };

            worker.Start();
        }

        void Worker()
        {
            while (true)
            {
                workResetEvent.WaitOne();

                if (isDisposed)
                {
                    return;
                }

                while (frameQueue.TryDequeue(out AudioFrame? frame))
                {
                    // Checked per frame so that Dispose stops delivery partway through a drain.
                    if (isDisposed)
                    {
                        return;
                    }

                    try
                    {
                        OnFrame?.Invoke(frame);
                    }
                    finally
                    {
                        // Disposal is in finally so that the frame's pooled buffers go back even
                        // if the callback throws.
                        frame.Dispose();
                    }
                }
            }
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;

            workResetEvent.Set();

            // Join waits until the worker returns, so OnFrame is not invoked after Dispose
            // returns.
            worker.Join();
        }


        private readonly Thread worker;
        private readonly AutoResetEvent workResetEvent;
        private readonly ConcurrentQueue<AudioFrame> frameQueue = new ConcurrentQueue<AudioFrame>();

        private bool isDisposed = false;
    }

}
