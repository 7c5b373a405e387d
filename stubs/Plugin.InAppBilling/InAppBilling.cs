// Stand-in for the Plugin.InAppBilling package, which no registry here serves. It holds only the
// members that PunchPerfect calls, and its store answers unpaid: no purchases held, no products
// listed, and no purchase goes through. Only a test's own call sets CrossInAppBilling.Current to
// another answer.
namespace Plugin.InAppBilling;

public static class CrossInAppBilling
{
    public static IInAppBilling Current { get; set; } = new UnpaidStore();
}

public interface IInAppBilling
{
    Task<bool> ConnectAsync();
    Task DisconnectAsync();
    Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
    Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
    Task<InAppBillingPurchase?> PurchaseAsync(string productId, ItemType itemType);
}

public enum ItemType
{
    InAppPurchase
}

public enum PurchaseState
{
    Purchased
}

public class InAppBillingProduct
{
    public string LocalizedPrice { get; set; } = "";
}

public class InAppBillingPurchase
{
    public string ProductId { get; set; } = "";
    public PurchaseState State { get; set; }
}

internal class UnpaidStore : IInAppBilling
{
    public Task<bool> ConnectAsync() => Task.FromResult(true);

    public Task DisconnectAsync() => Task.CompletedTask;

    public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
        Task.FromResult(Enumerable.Empty<InAppBillingPurchase>());

    public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
        Task.FromResult(Enumerable.Empty<InAppBillingProduct>());

    public Task<InAppBillingPurchase?> PurchaseAsync(string productId, ItemType itemType) =>
        Task.FromResult<InAppBillingPurchase?>(null);
}
