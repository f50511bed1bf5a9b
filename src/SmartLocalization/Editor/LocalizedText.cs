/*
 * Keeps a UI Text showing the current language's string for localizedKey, refreshing it on every
 * language change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor {
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour {
        private Text textObject;

        public string localizedKey = "INSERT_KEY_HERE";

        void Start() {
            textObject = GetComponent<Text>();
            var languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;

            OnChangeLanguage(languageManager);
        }

        void OnDestroy() {
            // Unsubscribes only while a LanguageManager still exists, without going through
            // Instance otherwise.
            if (LanguageManager.HasInstance) {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        /// <summary>
        /// Ignores its argument and reads the text from LanguageManager.Instance.
        /// </summary>
        void OnChangeLanguage(LanguageManager languageManager) {
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
