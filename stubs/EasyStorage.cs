// Replacement for the EasyStorage save library: the save device is a folder on disk, with a
// subfolder per container and a file per file name. Its root is the folder named by the
// environment variable EASYSTORAGE_ROOT, or else WindowsPhoneGame2 under the user's local
// application data.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public enum Language
    {
        Spanish
    }

    public static class EasyStorageSettings
    {
        /// <summary>The folder device shows no prompts, so there is nothing to translate.</summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    public enum SaveDeviceEventResponse
    {
        Nothing,
        Force
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        void SaveAsync(string containerName, string fileName, Action<Stream> saveAction);
        bool FileExists(string containerName, string fileName);
        void Load(string containerName, string fileName, Action<Stream> loadAction);
    }

    public abstract class SaveDevice : GameComponent, IAsyncSaveDevice
    {
        protected string root;

        protected SaveDevice() : base(null)
        {
        }

        public bool IsReady { get; protected set; }

        string PathOf(string containerName, string fileName)
        {
            return Path.Combine(root, containerName, fileName);
        }

        /// <summary>Writes the file at once through saveAction; nothing is left pending.</summary>
        public void SaveAsync(string containerName, string fileName, Action<Stream> saveAction)
        {
            Directory.CreateDirectory(Path.Combine(root, containerName));
            using (FileStream stream = File.Create(PathOf(containerName, fileName)))
                saveAction(stream);
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(PathOf(containerName, fileName));
        }

        public void Load(string containerName, string fileName, Action<Stream> loadAction)
        {
            using (FileStream stream = File.OpenRead(PathOf(containerName, fileName)))
                loadAction(stream);
        }
    }

    public class SharedSaveDevice : SaveDevice
    {
        bool prompting;

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public SharedSaveDevice()
        {
            root = Environment.GetEnvironmentVariable("EASYSTORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WindowsPhoneGame2");
        }

        /// <summary>The folder is chosen on the next Update, as a selector would complete later.</summary>
        public void PromptForDevice()
        {
            prompting = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (prompting)
            {
                prompting = false;
                Directory.CreateDirectory(root);
                IsReady = true;
                DeviceSelected?.Invoke(this, EventArgs.Empty);
            }
            else if (IsReady && !Directory.Exists(root))
            {
                IsReady = false;
                SaveDeviceEventArgs args = new SaveDeviceEventArgs();
                DeviceDisconnected?.Invoke(this, args);
                prompting = args.Response == SaveDeviceEventResponse.Force;
            }
            base.Update(gameTime);
        }
    }
}
