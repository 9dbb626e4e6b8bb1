/*
 * A Text component that shows the value of localizedKey from LanguageManager. On Start it
 * subscribes to OnChangeLanguage and fills the text once. On every later language change it reads
 * the value again, and on destroy it unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Editor;

namespace SmartLocalization.Editor
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;
        public string localizedKey = "INSERT_KEY_HERE";

        void Start()
        {
            textObject = GetComponent<Text>();
            LanguageManager languageManager = LanguageManager.Instance;

            languageManager.OnChangeLanguage += OnChangeLanguage;

            // Without this direct call, the text would keep its placeholder until the first
            // language change.
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            // This unsubscribes only when a manager instance exists.
            if (LanguageManager.HasInstance)
            	LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
