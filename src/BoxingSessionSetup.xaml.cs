/*
 * Page code-behind that binds a new view model on creation and pops itself on back.
 */
namespace PunchPerfect;

public partial class BoxingSessionSetup : ContentPage
{

    public BoxingSessionSetup()
    {
        InitializeComponent();

        // Each page instance creates its own view model, so state isn't shared between visits.
        BoxingViewModel boxingViewModel = new BoxingViewModel(); 
        BindingContext = boxingViewModel;     

    }

    void OnBackClicked(object sender, EventArgs e)
    {
        Navigation.PopAsync();
    }
}
