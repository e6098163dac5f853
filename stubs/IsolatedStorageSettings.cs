// Stand-in for the Windows Phone platform: the app's settings, kept in a file of its isolated store.
using System.Collections.Generic;
using System.Text.Json;
using System.Windows;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        const string FileName = "ApplicationSettings.json";
        static IsolatedStorageSettings settings;
        readonly Application owner = Application.Current;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // Read at first use in each launch of the app. Values are kept as text, as the app stores them.
        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (settings != null && settings.owner == Application.Current)
                    return settings;
                settings = new IsolatedStorageSettings();
                using var store = IsolatedStorageFile.GetUserStoreForApplication();
                if (store.FileExists(FileName))
                {
                    using var stream = store.OpenFile(FileName, FileMode.Open);
                    foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string>>(stream))
                        settings.values.Add(pair.Key, pair.Value);
                }
                return settings;
            }
        }

        public object this[string key]
        {
            get => values[key];
            set => values[key] = value;
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public void Save()
        {
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            using var stream = store.CreateFile(FileName);
            JsonSerializer.Serialize(stream, values);
        }
    }
}
