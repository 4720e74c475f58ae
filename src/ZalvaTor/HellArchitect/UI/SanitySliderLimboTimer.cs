using TMPro;
using UnityEngine;

namespace ZalvaTor.HellArchitect.UI
{
    /// <summary>
    /// Component that shows timer if character is moving to limbo<br />
    /// This class have Cache component, that allow to minimize references at getting family of <see cref="GameObject"/> that are child of this gameObject<br />
    /// More about Cache component: <seealso cref="BaseComponentCacheBehaviour"/>
    /// </summary>
    public class SanitySliderLimboTimer : BaseComponentCacheBehaviour
    {
        [SerializeField] private TextMeshProUGUI limboTimerText;

        private float _maxLimboTime;

        /// <summary>
        /// Called when Script is created
        /// </summary>
        protected virtual void Awake()
        {
            _maxLimboTime = GlobalDataContainer.It.mainSettings.moveToLimboTimer;
        }

        /// <summary>
        /// Zero means no countdown, which hides the timer; otherwise shows the seconds remaining.
        /// </summary>
        public void setTimer(float seconds)
        {
            SetActive(seconds != 0);
            if (seconds == 0)
            {
                return;
            }

            // The remaining time is the settings maximum minus the elapsed seconds, rounded with
            // no decimals; for example 30 minus 12.4 shows 18.
            limboTimerText.text = string.Format("{0:0}", _maxLimboTime - seconds);
        }
    }
}
