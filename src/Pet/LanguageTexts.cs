using System.Collections.Generic;
using UnityEngine;

namespace Pet
{
    /// <summary>
    /// The game's texts by key, in Russian on a Russian system and in English on any other.
    /// </summary>
    public class LanguageTexts : MonoBehaviour
    {
        public static LanguageTexts Instance;

        static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
        {
            { "LevelPassed_01", new[] { "Уровень", "Level" } },
            { "LevelPassed_02", new[] { "пройден", "Passed" } }
        };

        void Awake()
        {
            Instance = this;
        }

        public string GetText(string _key)
        {
            string[] text;
            if (!texts.TryGetValue(_key, out text))
            {
                Debug.LogError("LanguageTexts: no text " + _key);
                return _key;
            }
            return Application.systemLanguage == SystemLanguage.Russian ? text[0] : text[1];
        }
    }
}
