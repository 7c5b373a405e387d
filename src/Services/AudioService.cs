using Microsoft.Maui.Storage;
using Plugin.Maui.Audio;

namespace PunchPerfect.Services
{
    public class AudioService
    {
        // Each type plays the package file of its name in lower case, for example bell.wav.
        public enum AudioFileType
        {
            Head,
            Body,
            Bell,
            Clapper
        }

        /// <summary>
        /// The returned task ends when the clip has played, so awaiting it spaces out the calls.
        /// </summary>
        public async Task PlayAudio(AudioFileType audioFileType)
        {
            using Stream stream = await FileSystem.OpenAppPackageFileAsync(audioFileType.ToString().ToLower() + ".wav");
            using IAudioPlayer player = AudioManager.Current.CreatePlayer(stream);
            TaskCompletionSource played = new TaskCompletionSource();
            player.PlaybackEnded += (sender, e) => played.TrySetResult();
            player.Play();
            await played.Task;
        }
    }
}
