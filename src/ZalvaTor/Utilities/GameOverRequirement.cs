/*
 * Base asset for one game-over condition polled by GameOverController.
 */
using ZalvaTor;
using UnityEngine;

namespace ZalvaTor.Utilities
{
    public abstract class GameOverRequirement : ScriptableObject
    {
        public abstract bool IsFulfilled();
    }
}
