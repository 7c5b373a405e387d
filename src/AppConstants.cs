namespace PunchPerfect;

public static class AppConstants
{
	public const string VersionNumber = "Version 1.0";

	public const string IntroText = "Box the rounds while the sim calls random head (H) and body (B) punch combinations, with a bell, a clapper and rest between rounds.";

	public const string DemoVersionAlertText = "DEMO VERSION: up to 3 rounds of 60 seconds. Get the full version for up to 12 rounds of 3 minutes.";

	/// <summary>
	/// False until the main page finds the full version owned; the pages read it when they are built.
	/// </summary>
	public static bool FullVersionPurchased = false;
}
