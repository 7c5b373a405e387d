// Stand-in for the Plugin.Maui.Audio package, which no registry here serves, and for the phone's
// speaker. It holds only the members that PunchPerfect calls. A player plays nothing: it writes a
// line for its clip and raises PlaybackEnded once the clip's length, read from its WAV header, has
// passed.
using System.Text;

namespace Plugin.Maui.Audio;

public interface IAudioManager
{
    IAudioPlayer CreatePlayer(Stream audioStream);
}

public interface IAudioPlayer : IDisposable
{
    event EventHandler? PlaybackEnded;

    void Play();
}

public class AudioManager : IAudioManager
{
    public static IAudioManager Current { get; } = new AudioManager();

    public IAudioPlayer CreatePlayer(Stream audioStream) => new SilentPlayer(audioStream);
}

internal class SilentPlayer : IAudioPlayer
{
    private readonly string name;
    private readonly TimeSpan length;

    public SilentPlayer(Stream audioStream)
    {
        name = audioStream is FileStream file ? Path.GetFileName(file.Name) : "a clip";
        length = ReadLength(audioStream);
    }

    public event EventHandler? PlaybackEnded;

    public void Play()
    {
        Console.WriteLine($"(sound) {name}, {length.TotalSeconds:0.0} s");
        Task.Delay(length).ContinueWith(_ => PlaybackEnded?.Invoke(this, EventArgs.Empty));
    }

    public void Dispose()
    {
    }

    // A WAV file is "RIFF", its size and "WAVE", then chunks of an id and a size: "fmt " holds the
    // bytes per second at offset 8 and "data" the samples, so the clip lasts data's size over that.
    private static TimeSpan ReadLength(Stream stream)
    {
        using BinaryReader reader = new BinaryReader(stream, Encoding.ASCII, leaveOpen: true);
        reader.ReadBytes(12);
        int bytesPerSecond = 0;
        while (true)
        {
            string id = new string(reader.ReadChars(4));
            int size = reader.ReadInt32();
            if (id == "data")
            {
                return TimeSpan.FromSeconds((double)size / bytesPerSecond);
            }
            byte[] chunk = reader.ReadBytes(size + size % 2);
            if (id == "fmt ")
            {
                bytesPerSecond = BitConverter.ToInt32(chunk, 8);
            }
        }
    }
}
