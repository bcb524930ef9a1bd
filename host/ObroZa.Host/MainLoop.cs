// Stands in for the WPF platform's dispatcher (the WPF head cannot run here): one thread runs the app's work, its awaits, timers and main-thread calls.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace ObroZa.Host
{
    public sealed class MainLoop : SynchronizationContext, IObserver<DiagnosticListener>, IObserver<System.Collections.Generic.KeyValuePair<string, object>>
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state, bool background)> _queue = new();
        int _threadId = Environment.CurrentManagedThreadId;
        int _requestsInFlight;
        readonly System.Collections.Generic.List<IDisposable> _subscriptions = new();

        /// <summary>Called with the error of a work item that threw, so that the host reports it and goes on.</summary>
        public Action<Exception> Failed { get; set; }

        public bool IsMainThread => Environment.CurrentManagedThreadId == _threadId;

        /// <summary>Makes the calling thread the main thread, the one that runs the loop's work.</summary>
        public void Enter()
        {
            _threadId = Environment.CurrentManagedThreadId;
            SetSynchronizationContext(this);
        }

        public MainLoop()
        {
            _subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));
        }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state, false));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Post(_ => { try { d(state); } finally { done.Set(); } }, null);
            done.Wait();
        }

        public void BeginInvoke(Action action) => Post(_ => action(), null);

        /// <summary>Timer ticks run on the loop but do not keep it from settling.</summary>
        public void PostBackground(Action action) => _queue.Add((_ => action(), null, true));

        /// <summary>
        /// Runs work until none has come for <paramref name="quiet"/> and no HTTP request is under way, or until
        /// <paramref name="limit"/>. <paramref name="afterEach"/> runs after every item.
        /// </summary>
        public void RunUntilSettled(TimeSpan quiet, TimeSpan limit, Action afterEach)
        {
            var clock = Stopwatch.StartNew();
            var lastWork = TimeSpan.Zero;
            while (clock.Elapsed < limit)
            {
                if (_queue.TryTake(out var item, 20))
                {
                    Run(item.callback, item.state);
                    afterEach?.Invoke();
                    if (!item.background)
                        lastWork = clock.Elapsed;
                }
                else if (clock.Elapsed - lastWork >= quiet && Volatile.Read(ref _requestsInFlight) == 0)
                    return;
            }
        }

        void Run(SendOrPostCallback callback, object state)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                callback(state);
            }
            catch (Exception e)
            {
                Failed?.Invoke(e);
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        public void Dispose()
        {
            lock (_subscriptions)
                _subscriptions.ForEach(s => s.Dispose());
        }

        // HTTP requests under way are counted from the runtime's own diagnostic events.
        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                lock (_subscriptions)
                    _subscriptions.Add(listener.Subscribe(this, name => name is "System.Net.Http.Request" or "System.Net.Http.Response"));
        }

        void IObserver<System.Collections.Generic.KeyValuePair<string, object>>.OnNext(System.Collections.Generic.KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.Request")
                Interlocked.Increment(ref _requestsInFlight);
            else if (e.Key == "System.Net.Http.Response")
                Interlocked.Decrement(ref _requestsInFlight);
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }
        void IObserver<DiagnosticListener>.OnError(Exception error) { }
        void IObserver<System.Collections.Generic.KeyValuePair<string, object>>.OnCompleted() { }
        void IObserver<System.Collections.Generic.KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}
