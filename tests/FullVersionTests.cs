/*
 * Tests the full version with a TestStore. A purchase that the store already holds, or one that
 * goes through, marks the version owned and lifts the setup page's demo limits. A refused purchase
 * leaves the button and the flag unchanged.
 */
using Plugin.InAppBilling;
using PunchPerfect.Billing;
using Xunit;

namespace PunchPerfect.Tests;

public class FullVersionTests
{
    /// <summary>
    /// How Phone.Screen writes the purchase button once the version is owned: new text, and
    /// disabled.
    /// </summary>
    private const string Owned = "[You own the full version] (disabled)";

    [Fact]
    public void PurchaseHeldByTheStoreIsOwnedAtStartAndAfterwards()
    {
        TestStore store = new TestStore();
        // The held purchase must match the full version's product id and be in the Purchased
        // state.
        store.Purchases.Add(new InAppBillingPurchase { ProductId = PurchaseManager.FullVersionProductId, State = PurchaseState.Purchased });
        string preferencesFile;
        using (TestPhone phone = new TestPhone(store))
        {
            phone.Until(Owned);
            Assert.True(AppConstants.FullVersionPurchased);

            // The full version lifts the setup page's demo limits
            phone.Do("tap NEW BOXING WORKOUT");
            string setup = phone.Until("== BoxingSessionSetup ==");
            // A fresh Preferences file gives the BoxingSettings defaults, so only the tops of the
            // ranges differ from the demo limits.
            Assert.Contains("RoundsStepper: 3 (1 to 12)", setup);
            Assert.Contains("RoundTimeStepper: 60 (30 to 180)", setup);
            preferencesFile = phone.PreferencesFile;
        }

        // The saved preference shows it owned on the next start, with nothing from the store
        using TestPhone restarted = new TestPhone(new TestStore(), preferencesFile);
        restarted.Until(Owned);
    }

    [Fact]
    public void ButtonShowsThePriceTheStoreLists()
    {
        TestStore store = new TestStore();
        store.Products.Add(new InAppBillingProduct { LocalizedPrice = "2,49 €" });
        using TestPhone phone = new TestPhone(store);

        phone.Until("[GET FULL VERSION: 2,49 €]");
    }

    [Fact]
    public async Task OnlyASuccessfulPurchaseMarksTheFullVersionOwned()
    {
        // Sells stays false, so PurchaseAsync throws; AskStore catches the exception and
        // MakePurchase gives false.
        TestStore refusing = new TestStore();
        using (TestPhone phone = new TestPhone(refusing))
        {
            phone.Do("tap Buy Full Version");
            await refusing.PurchaseAsked.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // PurchaseAsked only shows that the store was asked, so the pause lets the false
            // answer reach the page before the screen is checked.
            await Task.Delay(500);
            Assert.Contains("[Buy Full Version]", phone.Phone.Screen());
            Assert.False(AppConstants.FullVersionPurchased);
        }

        using TestPhone buying = new TestPhone(new TestStore { Sells = true });
        buying.Do("tap Buy Full Version");
        buying.Until(Owned);
        Assert.True(AppConstants.FullVersionPurchased);
    }
}
