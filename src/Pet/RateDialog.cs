using UnityEngine;

namespace Pet
{
    /// <summary>
    /// The pet game's rate-us dialog; a mini-game turns canShowInRuntime off while it is played.
    /// </summary>
    public class RateDialog : MonoBehaviour
    {
        public static RateDialog Instance;

        [Header("Show")]
        public bool canShowInRuntime = true;

        void Awake()
        {
            Instance = this;
        }
    }
}
