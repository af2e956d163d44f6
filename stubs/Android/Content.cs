// Stands in for Android's Android.Content: context, intent and shared preferences kept in a file.
using System.Text.Json;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        // The toasts shown for this context, oldest first, until the host reads them.
        public readonly List<string> Toasts = new();
    }

    public enum FileCreationMode { Private = 0 }

    public class Intent
    {
        public Bundle Extras { get; private set; }

        public Intent PutExtra(string name, int value)
        {
            (Extras ??= new Bundle()).PutInt(name, value);
            return this;
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string path;
        readonly Dictionary<string, string> values = new();

        public SharedPreferences(string path)
        {
            this.path = path;
            if (File.Exists(path))
                values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
        }

        public string GetString(string key, string defValue) => values.GetValueOrDefault(key, defValue);

        /// <summary>
        /// Edit returns the preferences themselves, so GetString sees a PutString at once. On
        /// Android, an editor's changes show only after Commit or Apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            values[key] = value;
            return this;
        }

        public bool Commit()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
            return true;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }
}
