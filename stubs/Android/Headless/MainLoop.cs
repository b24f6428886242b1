// Stands in for Android's main (UI) thread Looper: one SynchronizationContext whose queue and timers run on the
// thread that pumps it. Exceptions that reach the loop are collected in Errors instead of ending the process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Android.Headless
{
    public sealed class MainLoop : SynchronizationContext
    {
        static readonly Lazy<MainLoop> current = new Lazy<MainLoop>(() => new MainLoop());
        readonly Queue<(SendOrPostCallback Callback, object State)> queue = new Queue<(SendOrPostCallback, object)>();
        readonly List<(long Due, TimeSpan Interval, Func<bool> Tick)> timers = new List<(long, TimeSpan, Func<bool>)>();
        readonly AutoResetEvent signal = new AutoResetEvent(false);
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly List<Exception> errors = new List<Exception>();
        int operations;

        MainLoop() => Thread = Thread.CurrentThread;

        public static new MainLoop Current => current.Value;

        /// <summary>The main thread: the one that last pumped or invoked on the loop.</summary>
        public Thread Thread { get; private set; }
        public bool IsLoopThread => Thread.CurrentThread == Thread;

        /// <summary>Async void methods that have started and not finished (counted by the compiler's builder).</summary>
        public int OutstandingOperations => Volatile.Read(ref operations);

        /// <summary>Runs each time the queue has drained (the platform draws a frame here).</summary>
        public Action Frame { get; set; }

        /// <summary>True while the app waits for the person (an open dialog): RunUntilIdle stops waiting then.</summary>
        public Func<bool> WaitingForUser { get; set; }

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue) queue.Enqueue((d, state));
            signal.Set();
        }

        public void Post(Action action) => Post(_ => action(), null);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsLoopThread) { Invoke(() => d(state)); return; }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
                done.Wait();
                if (error != null) throw error;
            }
        }

        /// <summary>Calls tick after interval, and again after each interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> tick)
        {
            lock (queue) timers.Add((clock.ElapsedTicks + ToTicks(interval), interval, tick));
            signal.Set();
        }

        /// <summary>Runs code on the loop now, from the host's thread; its exceptions reach the caller.</summary>
        public T Invoke<T>(Func<T> func)
        {
            var previous = Attach();
            try { return func(); }
            finally { SetSynchronizationContext(previous); }
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        /// <summary>Runs queued work and due timers until none is left, then a frame; answers how many ran.</summary>
        public int RunPending()
        {
            var previous = Attach();
            var ran = 0;
            try
            {
                while (true)
                {
                    var n = 0;
                    while (TryTake(out var work)) { n++; Guard(() => work.Callback(work.State)); }
                    foreach (var tick in TakeDueTimers()) { n++; Guard(() => { if (tick.Tick()) StartTimer(tick.Interval, tick.Tick); }); }
                    if (Frame != null) Guard(Frame);
                    ran += n;
                    lock (queue) if (n == 0 && queue.Count == 0) return ran;
                }
            }
            finally { SetSynchronizationContext(previous); }
        }

        /// <summary>
        /// Pumps until the app is idle: nothing queued, no timer due within quiet, and no async void method
        /// still running (unless the app waits for the person). Answers false when quiet passed with nothing
        /// arriving while work was outstanding, or when the loop stayed busy for limit (30 s by default).
        /// </summary>
        public bool RunUntilIdle(TimeSpan? quiet = null, TimeSpan? limit = null)
        {
            var wait = quiet ?? TimeSpan.FromSeconds(2);
            var end = clock.Elapsed + (limit ?? TimeSpan.FromSeconds(30));
            while (clock.Elapsed < end)
            {
                RunPending();
                var waitingForWork = OutstandingOperations > 0 && WaitingForUser?.Invoke() != true;
                var untilTimer = UntilNextTimer();
                if (!waitingForWork && untilTimer > wait) return true;
                if (!signal.WaitOne(untilTimer < wait ? untilTimer : wait) && untilTimer >= wait) return false;
            }
            return false;
        }

        /// <summary>Runs an async job on the loop and pumps until it completes; its exception is rethrown.</summary>
        public T Run<T>(Func<Task<T>> job, TimeSpan? timeout = null)
        {
            var limit = clock.Elapsed + (timeout ?? TimeSpan.FromSeconds(30));
            var task = Invoke(job);
            task.ContinueWith(_ => signal.Set());
            while (!task.IsCompleted)
            {
                RunPending();
                if (task.IsCompleted) break;
                var left = limit - clock.Elapsed;
                if (left <= TimeSpan.Zero) throw new TimeoutException("The job did not finish on the main loop.");
                var untilTimer = UntilNextTimer();
                signal.WaitOne(untilTimer < left ? untilTimer : left);
            }
            RunPending();
            return task.GetAwaiter().GetResult();
        }

        public void Run(Func<Task> job, TimeSpan? timeout = null) => Run(async () => { await job(); return 0; }, timeout);

        /// <summary>Exceptions that reached the loop since the last call, oldest first.</summary>
        public IReadOnlyList<Exception> TakeErrors()
        {
            lock (errors)
            {
                var taken = errors.ToArray();
                errors.Clear();
                return taken;
            }
        }

        SynchronizationContext Attach()
        {
            var previous = SynchronizationContext.Current;
            Thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            return previous;
        }

        void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { lock (errors) errors.Add(e); }
        }

        bool TryTake(out (SendOrPostCallback Callback, object State) work)
        {
            lock (queue) return queue.TryDequeue(out work);
        }

        List<(long Due, TimeSpan Interval, Func<bool> Tick)> TakeDueTimers()
        {
            lock (queue)
            {
                var now = clock.ElapsedTicks;
                var due = timers.FindAll(t => t.Due <= now);
                timers.RemoveAll(t => t.Due <= now);
                due.Sort((a, b) => a.Due.CompareTo(b.Due));
                return due;
            }
        }

        TimeSpan UntilNextTimer()
        {
            lock (queue)
            {
                if (timers.Count == 0) return TimeSpan.FromDays(1);
                var next = long.MaxValue;
                foreach (var t in timers) next = Math.Min(next, t.Due);
                var ticks = Math.Max(0, next - clock.ElapsedTicks);
                return TimeSpan.FromMilliseconds(ticks * 1000.0 / Stopwatch.Frequency);
            }
        }

        static long ToTicks(TimeSpan span) => (long)(span.TotalSeconds * Stopwatch.Frequency);
    }
}
