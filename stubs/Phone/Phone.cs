using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using PunchPerfect;

namespace Phone;

/// <summary>
/// Starts the app as a phone would and does the phone's part: the main thread (MainLoop), the
/// Preferences store, the app's package files, the window, and touches on the page shown. Make it
/// on the thread that then runs Loop.
/// </summary>
public class Phone
{
    public Phone(string preferencesFile, double speed = 1)
    {
        Loop = new MainLoop { Speed = speed };
        DispatcherProvider.SetCurrent(Loop);
        // Essentials takes a platform's Preferences and FileSystem only through internal setters
        typeof(Preferences).GetMethod("SetDefault", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, [new FilePreferences(preferencesFile)]);
        typeof(FileSystem).GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, [new PackageFiles(Path.GetDirectoryName(Path.GetFullPath(preferencesFile))!)]);

        MauiApp mauiApp = MauiProgram.CreateMauiApp();
        Window window = (Window)mauiApp.Services.GetRequiredService<IApplication>().CreateWindow(null);
        WindowHandler handler = new WindowHandler();
        handler.SetMauiContext(new MauiContext(mauiApp.Services));
        window.Handler = handler;
        Shell = (Shell)window.Page!;
        ((IShellContentController)Shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
    }

    public MainLoop Loop { get; }

    public Shell Shell { get; }

    public Page Page => Shell.CurrentPage;

    /// <summary>
    /// What the page shows: its name, the visible labels' text, the buttons' text (and which are
    /// disabled), each stepper's name, value and range, and the visible images.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder($"== {Page.GetType().Name} ==\n");
        foreach (Element element in Visible(Page))
        {
            string? line = element switch
            {
                Label label => label.Text,
                Button button => $"[{button.Text}]" + (button.IsEnabled ? "" : " (disabled)"),
                Stepper stepper => $"{stepper.StyleId}: {stepper.Value} ({stepper.Minimum} to {stepper.Maximum})",
                Image image => $"image {(image.Source as FileImageSource)?.File}",
                _ => null
            };
            if (!string.IsNullOrEmpty(line))
            {
                screen.AppendLine(line);
            }
        }
        return screen.ToString();
    }

    /// <summary>
    /// Carries out "tap TEXT" or "set NAME VALUE" on the page shown, and says why when it can't.
    /// </summary>
    public string? Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length == 2 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                Button? button = Visible(Page).OfType<Button>().FirstOrDefault(shown => shown.Text == argument);
                if (button == null)
                {
                    return $"no button \"{argument}\" on this page";
                }
                ((IButtonController)button).SendClicked();
                return null;
            case "set":
                string[] parts = argument.Split(' ');
                Stepper? stepper = Visible(Page).OfType<Stepper>().FirstOrDefault(shown => shown.StyleId == parts[0]);
                if (stepper == null || parts.Length != 2 || !double.TryParse(parts[1], CultureInfo.InvariantCulture, out double value))
                {
                    return $"no stepper and value in \"{argument}\" on this page";
                }
                // Each touch of + or - moves by Increment within the range; touching stops at the
                // value, before passing it, or where a touch changes nothing.
                while (Math.Abs(value - stepper.Value) >= stepper.Increment)
                {
                    double before = stepper.Value;
                    stepper.Value += Math.Sign(value - before) * stepper.Increment;
                    if (stepper.Value == before)
                    {
                        break;
                    }
                }
                return null;
            default:
                return $"unknown command \"{line.Trim()}\"";
        }
    }

    private static IEnumerable<Element> Visible(Element element)
    {
        if (element is VisualElement { IsVisible: false })
        {
            yield break;
        }
        yield return element;
        foreach (Element child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
        {
            foreach (Element shown in Visible(child))
            {
                yield return shown;
            }
        }
    }

    // The window's only platform part: the MauiContext that the shell's first page is made with
    private class WindowHandler : IElementHandler
    {
        public object? PlatformView => null;
        public IElement? VirtualView { get; private set; }
        public IMauiContext? MauiContext { get; private set; }

        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        public void Invoke(string command, object? args) { }
        public void DisconnectHandler() { }
    }

    // Preferences kept as text in a JSON file, written on each change
    private class FilePreferences(string file) : IPreferences
    {
        private readonly Dictionary<string, string> values = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))!
            : new Dictionary<string, string>();

        public bool ContainsKey(string key, string? sharedName) => values.ContainsKey(key);

        public void Remove(string key, string? sharedName) => Change(() => values.Remove(key));

        public void Clear(string? sharedName) => Change(values.Clear);

        public void Set<T>(string key, T value, string? sharedName) =>
            Change(() => values[key] = Convert.ToString(value, CultureInfo.InvariantCulture)!);

        public T Get<T>(string key, T defaultValue, string? sharedName) => values.TryGetValue(key, out string? value)
            ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture)
            : defaultValue;

        private void Change(Action change)
        {
            lock (values)
            {
                change();
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file))!);
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }
    }

    // The app's package files are its Resources/Raw, copied beside the program when it builds
    private class PackageFiles(string appDataDirectory) : IFileSystem
    {
        private static string PackageFile(string filename) => Path.Combine(AppContext.BaseDirectory, "Resources", "Raw", filename);

        public string CacheDirectory => Path.GetTempPath();
        public string AppDataDirectory => appDataDirectory;

        public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(PackageFile(filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(PackageFile(filename)));
    }
}
