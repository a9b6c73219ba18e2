// Stands in for the phone's main thread: one loop on which posted work, awaits, timers and commands run.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace DeviceStandIn
{
    sealed class MainLoop : SynchronizationContext, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        Thread thread;
        int requests;

        public MainLoop()
        {
            // HTTP requests in flight are counted, so that the app is not taken as settled while it waits for one.
            DiagnosticListener.AllListeners.Subscribe(this);
        }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == thread) {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim()) {
                Post(_ => {
                    try {
                        d(state);
                    }
                    finally {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        // Runs posted work until nothing has run, and no request has been in flight, for the quiet spell, or until the end.
        public void RunUntilIdle(TimeSpan quiet, DateTime end)
        {
            thread = Thread.CurrentThread;
            while (DateTime.UtcNow < end) {
                if (queue.TryTake(out var work, quiet))
                    work.Callback(work.State);
                else if (Volatile.Read(ref requests) == 0)
                    return;
            }
        }

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this);
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref requests);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref requests);
        }

        void IObserver<DiagnosticListener>.OnCompleted()
        {
        }

        void IObserver<DiagnosticListener>.OnError(Exception error)
        {
        }

        void IObserver<KeyValuePair<string, object>>.OnCompleted()
        {
        }

        void IObserver<KeyValuePair<string, object>>.OnError(Exception error)
        {
        }
    }
}
