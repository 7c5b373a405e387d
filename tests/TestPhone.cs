using Plugin.InAppBilling;
using Xunit;

// The app keeps its state in statics (the current application, the dispatcher, Preferences), so
// one phone runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PunchPerfect.Tests;

/// <summary>
/// Starts the app as stubs/Phone does, on a main thread of its own, with the test's store and a
/// new Preferences file unless one is given, and keeps each screen that the phone shows.
/// </summary>
public sealed class TestPhone : IDisposable
{
    private readonly List<string> screens = new List<string>();
    private readonly Thread mainThread;
    private int seen;

    public TestPhone(IInAppBilling? store = null, string? preferencesFile = null)
    {
        AppConstants.FullVersionPurchased = false;
        CrossInAppBilling.Current = store ?? new TestStore();
        PreferencesFile = preferencesFile ?? Path.Combine(Path.GetTempPath(), $"punchperfect-{Guid.NewGuid()}.json");
        using ManualResetEventSlim started = new ManualResetEventSlim();
        mainThread = new Thread(() =>
        {
            // The clock runs five times faster, so a short workout takes 15 s
            Phone = new Phone.Phone(PreferencesFile, speed: 5);
            Record();
            Phone.Loop.Ran += Record;
            started.Set();
            Phone.Loop.Run();
        });
        mainThread.Start();
        Assert.True(started.Wait(TimeSpan.FromSeconds(30)), "the app didn't start");
    }

    public Phone.Phone Phone { get; private set; } = null!;

    public string PreferencesFile { get; }

    public void Do(string command)
    {
        TaskCompletionSource<string?> done = new TaskCompletionSource<string?>();
        Phone.Loop.Dispatch(() => done.SetResult(Phone.Command(command)));
        Assert.Null(done.Task.Result);
    }

    public string Until(string text) => Until(screen => screen.Contains(text), text);

    /// <summary>
    /// Waits for a screen, shown after the one found last, that passes the test, and returns it.
    /// </summary>
    public string Until(Func<string, bool> shows, string what)
    {
        for (DateTime end = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < end; Thread.Sleep(20))
        {
            lock (screens)
            {
                int found = screens.FindIndex(seen, screen => shows(screen));
                if (found >= 0)
                {
                    seen = found;
                    return screens[found];
                }
            }
        }
        lock (screens)
        {
            Assert.Fail($"never showed {what}; last showed:\n{screens[^1]}");
            return "";
        }
    }

    public void Dispose()
    {
        Phone.Loop.Quit();
        mainThread.Join();
    }

    private void Record()
    {
        string screen = Phone.Screen();
        lock (screens)
        {
            if (screens.Count == 0 || screens[^1] != screen)
            {
                screens.Add(screen);
            }
        }
    }
}

/// <summary>
/// The test's own answer from the store: the purchases it holds, the products it lists, and
/// whether a purchase goes through or is refused.
/// </summary>
public class TestStore : IInAppBilling
{
    public List<InAppBillingPurchase> Purchases { get; } = new List<InAppBillingPurchase>();
    public List<InAppBillingProduct> Products { get; } = new List<InAppBillingProduct>();
    public bool Sells { get; set; }
    public TaskCompletionSource PurchaseAsked { get; } = new TaskCompletionSource();

    public Task<bool> ConnectAsync() => Task.FromResult(true);

    public Task DisconnectAsync() => Task.CompletedTask;

    public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
        Task.FromResult<IEnumerable<InAppBillingPurchase>>(Purchases);

    public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
        Task.FromResult<IEnumerable<InAppBillingProduct>>(Products);

    public Task<InAppBillingPurchase?> PurchaseAsync(string productId, ItemType itemType)
    {
        PurchaseAsked.TrySetResult();
        if (!Sells)
        {
            throw new InvalidOperationException("The store refused the purchase");
        }
        return Task.FromResult<InAppBillingPurchase?>(new InAppBillingPurchase { ProductId = productId, State = PurchaseState.Purchased });
    }
}
