/*
 * The app's Shell, whose contents InitializeComponent builds from the paired XAML.
 */
namespace PunchPerfect;

public partial class AppShell : Shell
{
	public AppShell()
	{
		InitializeComponent();
	}
}
