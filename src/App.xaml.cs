/*
 * Sets up the application and makes the shell its first page.
 */
namespace PunchPerfect;

public partial class App : Application
{

    public App()
    {
        InitializeComponent();
		// The start-workout command pushes its page onto this page's navigation stack.
		MainPage = new AppShell();
    }
}
