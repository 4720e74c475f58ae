/*
 * Shows the sinner and devil counts on two text labels and, on Awake, registers three localized
 * texts. Setting the sinner count also offers it as the current map's best score when map info
 * exists, and appends the sinner cap once a config is loaded.
 */
using TMPro;
using UnityEngine;

namespace Elvero.HellArchitect.UI
{
    public class PopulationUIControl : MonoBehaviour
    {
        #region variables
        public TextMeshProUGUI sinnersCount;
        public TextMeshProUGUI devilsCount;

        public ObjectLocalizedText populationHeaderText;
        public ObjectLocalizedText sinnerText;
        public ObjectLocalizedText devilsText;
        #endregion

        #region private methods
        private void initLocalization()
        {
            populationHeaderText.registerEventStandalone();
            sinnerText.registerEventStandalone();
            devilsText.registerEventStandalone();
        }
        #endregion

        #region Unity event methods
        void Awake()
        {
            this.initLocalization();
        }
        #endregion
        #region public methods
        public void setSinnersCount(int count)
        {
            // With no map info, the count is only displayed and no best score is recorded.
            if (GlobalDataContainer.It.mapInfo != null)
            {
                HellProgressHighscore.TrySetBestSinners(
                    GlobalDataContainer.It.mapInfo.map.name,
                    count);
            }

            var hell = GlobalDataContainer.It.hellProgressController;

            // With no config there is no cap, so 7 shows as "07" rather than "07/20".
            if (hell.Config == null)
            {
                // D2 pads to at least two digits, so 123 stays "123".
                sinnersCount.text = string.Format("{0:D2}", count);
                return;
            }

            sinnersCount.text = string.Format(
                "{0:D2}/{1:D2}",
                count,
                hell.MaxSinners);
        }

        public void setDevilsCount(int count)
        {
            // Uses the same padding as the sinner count, with no cap.
            devilsCount.text = string.Format("{0:D2}", count);
        }

        #endregion
    }
}
