// Stand-in for Raving Bots Water 2D (RavingBots.Water2D): the water material scaler, holding its settings; nothing is drawn.
using UnityEngine;

namespace RavingBots.Water2D
{
    public class Water2DMaterialScaler : MonoBehaviour
    {
        public bool DISABLE_WAVES;

        /// <summary>Would pass the settings to the water shader; there is no shader here.</summary>
        public void UpdateShader() { }
    }
}
