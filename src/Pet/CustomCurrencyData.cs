using UnityEngine;

namespace Pet
{
    /// <summary>
    /// Holds the player's crystals, kept in PlayerPrefs.
    /// </summary>
    public class CustomCurrencyData : MonoBehaviour
    {
        public static CustomCurrencyData Instance;

        [Header("Custom Currency")]
        public int customCurrency;

        void Awake()
        {
            Instance = this;
            customCurrency = PlayerPrefs.GetInt("CustomCurrencyData_CustomCurrency", 0);
        }

        /// <summary>
        /// _isSave writes the new amount to PlayerPrefs at once.
        /// </summary>
        public void AddCustomCurrency(int _amount, bool _isSave)
        {
            customCurrency += _amount;
            if (_isSave)
            {
                PlayerPrefs.SetInt("CustomCurrencyData_CustomCurrency", customCurrency);
            }
        }
    }
}
