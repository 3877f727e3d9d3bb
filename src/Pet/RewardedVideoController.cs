using UnityEngine;

namespace Pet
{
    /// <summary>
    /// Holds the player's money, kept in PlayerPrefs.
    /// </summary>
    public class RewardedVideoController : MonoBehaviour
    {
        public static RewardedVideoController Instance;

        [Header("Currency")]
        public int currency;

        void Awake()
        {
            Instance = this;
            currency = PlayerPrefs.GetInt("RewardedVideoController_Currency", 0);
        }

        /// <summary>
        /// _isSave writes the new amount to PlayerPrefs at once.
        /// </summary>
        public void AddCurrency(int _amount, bool _isSave)
        {
            currency += _amount;
            if (_isSave)
            {
                PlayerPrefs.SetInt("RewardedVideoController_Currency", currency);
            }
        }
    }
}
