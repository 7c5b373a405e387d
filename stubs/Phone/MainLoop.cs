using Microsoft.Maui.Dispatching;

namespace Phone;

/// <summary>
/// The phone's main thread: the thread that makes the loop runs what is dispatched to it, one
/// action at a time, each at its time. MAUI reaches it through DispatcherProvider, and awaits on
/// the main thread come back to it through its SynchronizationContext.
/// </summary>
public class MainLoop : IDispatcherProvider, IDispatcher
{
    private readonly PriorityQueue<Action, (DateTime Due, long Order)> queue = new();
    private readonly Thread thread = Thread.CurrentThread;
    private long order;
    private bool running = true;

    // How many times faster than real time the delays and timers run; tests speed it up
    public double Speed { get; init; } = 1;

    // Raised after each action, when what the page shows may have changed
    public event Action? Ran;

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public IDispatcher? GetForCurrentThread() => IsDispatchRequired ? null : this;

    public bool Dispatch(Action action) => DispatchDelayed(TimeSpan.Zero, action);

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        lock (queue)
        {
            queue.Enqueue(action, (DateTime.UtcNow + delay / Speed, order++));
            Monitor.Pulse(queue);
        }
        return true;
    }

    public IDispatcherTimer CreateTimer() => new LoopTimer(this);

    public void Quit() => Dispatch(() => running = false);

    public void Run()
    {
        SynchronizationContext.SetSynchronizationContext(new LoopContext(this));
        while (running)
        {
            Action? action;
            lock (queue)
            {
                DateTime now = DateTime.UtcNow;
                while (!queue.TryPeek(out action, out var next) || next.Due > now)
                {
                    Monitor.Wait(queue, action == null ? Timeout.InfiniteTimeSpan : next.Due - now);
                    now = DateTime.UtcNow;
                }
                queue.Dequeue();
            }
            action();
            Ran?.Invoke();
        }
    }

    private class LoopTimer(MainLoop loop) : IDispatcherTimer
    {
        // Each Start or Stop begins a new run, so ticks already queued for an earlier run are dropped
        private int run;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; }
        public bool IsRunning { get; private set; }
        public event EventHandler? Tick;

        public void Start()
        {
            IsRunning = true;
            Schedule(++run);
        }

        public void Stop()
        {
            IsRunning = false;
            run++;
        }

        private void Schedule(int thisRun) => loop.DispatchDelayed(Interval, () =>
        {
            if (thisRun != run)
            {
                return;
            }
            IsRunning = IsRepeating;
            Tick?.Invoke(this, EventArgs.Empty);
            if (IsRepeating && thisRun == run)
            {
                Schedule(thisRun);
            }
        });
    }

    private class LoopContext(MainLoop loop) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object? state) => loop.Dispatch(() => callback(state));

        public override SynchronizationContext CreateCopy() => this;
    }
}
