// Stand-in for the phone on this machine, which has no MAUI or Android workload. It starts the app
// (MauiProgram.CreateMauiApp, the window and the shell's first page), prints what the page shown
// holds each time that changes, and takes commands from standard input, one a line:
//   tap TEXT           a touch on the visible button with that text
//   set NAME VALUE     the stepper with that x:Name, touched by its + or - towards VALUE
//   wait SECONDS       let the app run before the next command
//   quit               stop; so does the end of the input
// Preferences are kept in PunchPerfect/preferences.json in the user's local application data.
using System.Globalization;

string preferencesFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PunchPerfect", "preferences.json");
Phone.Phone phone = new Phone.Phone(preferencesFile);

string shown = "";
void ShowChanges()
{
    string screen = phone.Screen();
    if (screen != shown)
    {
        Console.Write(shown = screen);
    }
}
ShowChanges();
phone.Loop.Ran += ShowChanges;

new Thread(() =>
{
    string? line;
    while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
    {
        if (line.Length == 0)
        {
            continue;
        }
        string[] words = line.Split(' ', 2);
        if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], CultureInfo.InvariantCulture, out double seconds))
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            continue;
        }
        string command = line;
        // The next command waits for this one and for what it hands on to the main thread
        using ManualResetEventSlim done = new ManualResetEventSlim();
        phone.Loop.Dispatch(() =>
        {
            Console.WriteLine($"> {command}" + (phone.Command(command) is string error ? $": {error}" : ""));
            phone.Loop.Dispatch(done.Set);
        });
        done.Wait();
    }
    phone.Loop.Quit();
}) { IsBackground = true }.Start();

phone.Loop.Run();
