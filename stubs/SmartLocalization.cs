// Stand-in for Smart Localization (SmartLocalization.LanguageManager): loads the game's language
// file, Data/Language.json beside the program (an object of key to text), and looks texts up by key.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace SmartLocalization
{
    public class LanguageManager
    {
        private static LanguageManager instance;
        private readonly Dictionary<string, string> texts;

        public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

        /// <summary>Raised when the language changes; the game ships one language, so it never is.</summary>
#pragma warning disable CS0067
        public event ChangeLanguageEventHandler OnChangeLanguage;
#pragma warning restore CS0067

        private LanguageManager()
        {
            string path = Path.Combine(System.AppContext.BaseDirectory, "Data", "Language.json");
            texts = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
        }

        public static LanguageManager Instance
        {
            get { return instance ?? (instance = new LanguageManager()); }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        /// <summary>The text of a key, or null for a key the file doesn't hold.</summary>
        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string text) ? text : null;
        }
    }
}
