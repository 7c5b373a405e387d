using Plugin.InAppBilling;

namespace PunchPerfect.Billing
{
    /// <summary>
    /// Asks the store about the full version. Each call connects, asks and disconnects; a store that
    /// can't be reached or refuses gives false or no products.
    /// </summary>
    public class PurchaseManager
    {
        // The full version's product id in the store
        public const string FullVersionProductId = "punchperfect.fullversion";

        // True when the store already holds a purchase of the full version, for example after a reinstall
        public Task<bool> OwnFullVersion()
        {
            return AskStore(false, async billing =>
            {
                IEnumerable<InAppBillingPurchase> purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                return purchases.Any(purchase => purchase.ProductId == FullVersionProductId && purchase.State == PurchaseState.Purchased);
            });
        }

        // The full version's product as the store lists it, with its price
        public Task<IEnumerable<InAppBillingProduct>> GetInAppProducts()
        {
            return AskStore(Enumerable.Empty<InAppBillingProduct>(), billing =>
                billing.GetProductInfoAsync(ItemType.InAppPurchase, FullVersionProductId));
        }

        // True only when the store reports the full version bought
        public Task<bool> MakePurchase()
        {
            return AskStore(false, async billing =>
            {
                InAppBillingPurchase? purchase = await billing.PurchaseAsync(FullVersionProductId, ItemType.InAppPurchase);
                return purchase?.State == PurchaseState.Purchased;
            });
        }

        private static async Task<T> AskStore<T>(T otherwise, Func<IInAppBilling, Task<T>> ask)
        {
            IInAppBilling billing = CrossInAppBilling.Current;
            try
            {
                return await billing.ConnectAsync() ? await ask(billing) : otherwise;
            }
            catch (Exception)
            {
                return otherwise;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }
    }
}
