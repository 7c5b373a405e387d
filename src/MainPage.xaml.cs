using System.Threading.Tasks;
using Microsoft.Maui.Devices;
using PunchPerfect.Billing;

namespace PunchPerfect;

public partial class MainPage : ContentPage
{
	private readonly PurchaseManager purchaseManager = new PurchaseManager();

	public MainPage()
	{
		InitializeComponent();

		//don't want phone to sleep while sim is showing
		DeviceDisplay.KeepScreenOn = true;

		//set all sizes for the UI
		ThemeManager.SetSizes();
		
		//force dark mode
		Application.Current.UserAppTheme = AppTheme.Dark;

		//if the user bought the full version before, show it as owned
		if (Preferences.Get("FullVersion", false))
		{
			SetPurchasedButton_OwnFullVersion();
		}
		else
		{
			// This catch only covers starting the task, since a failure inside the async lambda
			// surfaces on the returned task and never reaches here.
			try
			{
	            // The store calls run off the UI thread so the page opens without waiting; every
	            // control change goes back through the main thread.
	            Task.Run(async () =>
	            {
	                //attempt to restore if something went wrong before
	                if (await purchaseManager.OwnFullVersion())
	                {
	                    SetPurchasedButton_OwnFullVersion();
	                }
	                else
	                {
	                    //didn't have full version, so get purchase price from store
	                    var inAppBillingProducts = await purchaseManager.GetInAppProducts();

	                    // The first product returned is taken as the full version; with no
	                    // products the button keeps its "Buy Full Version" text.
	                    Plugin.InAppBilling.InAppBillingProduct? firstProduct = inAppBillingProducts.FirstOrDefault();

	                    if (firstProduct != null)
	                    {
	                        await MainThread.InvokeOnMainThreadAsync(() =>
	                        {
	                            PurchaseFullVersion.Text = @"GET FULL VERSION: " + firstProduct.LocalizedPrice;
	                        });
	                    }
	                      
	                }
	            });
			}
			catch (Exception)
			{
			}
		}

        Boxing1Setup.Text = @"NEW BOXING WORKOUT";
    }



    /// <summary>
    /// Can be called from a background task, so all updates run on the main thread; the saved
    /// preference lets later launches skip the store check.
    /// </summary>
    private void SetPurchasedButton_OwnFullVersion()
    {
	    //user has purchased the app before, show them their owned purchase button
	    MainThread.BeginInvokeOnMainThread(() =>
	    {
		    Preferences.Set("FullVersion", true);
		    PurchaseFullVersion.Text = @"You own the full version";
		    PurchaseFullVersion.IsEnabled = false;
		    AppConstants.FullVersionPurchased = true;
	    });
    }




	private void OnSetupBoxing1Clicked(object sender, EventArgs e)
	{
		//navigate to setup boxing workout page
		Navigation.PushAsync(new BoxingSessionSetup());
	}

	
	private void OnPurchaseFullVersionClicked(object sender, EventArgs e)
	{
		//take user to store page to purchase the full version
		Task.Run(async () =>
		{
			// Only a purchase reported as successful changes the button.
			if (await purchaseManager.MakePurchase())
			{
				SetPurchasedButton_OwnFullVersion();
            }
		});
	}
}
