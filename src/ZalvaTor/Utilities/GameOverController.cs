/*
 * Polls a list of ScriptableObject requirements from Update once every 60 frames. When every
 * non-null requirement is fulfilled, it disables input, locks pause, turns off the base camera,
 * sets the static GameOver flag and fires OnTrue. The first requirement that is not met sets
 * GameOver to false and fires OnFalse instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using ZalvaTor;

namespace ZalvaTor.Utilities
{
    public class GameOverController : MonoBehaviour
    {
        [Header("Requests")]
        [SerializeField]
        private List<GameOverRequirement> _requirements = new List<GameOverRequirement>();

        [Header("Events")]
        [SerializeField]
        private UnityEvent OnTrue;
        [SerializeField]
        private UnityEvent OnFalse;

        public static bool GameOver;

        public void CheckRequests()
        {
            if(_requirements.Count <= 0)
            {
                return;
            }

            // Checks run only on frames divisible by 60, such as frames 60, 120 and 180.
            if(Time.frameCount % 60 != 0)
            {
                return;
            }
            
            foreach (var request in _requirements)
            {
                // Null entries are skipped, so a list made only of nulls counts as fulfilled.
                if (request == null)
                {
                    continue;
                }

                if (request.IsFulfilled() == false)
                {
                    GameOver = false;
                    OnFalse?.Invoke();
                    return;
                }
            }
            HandleGameOver();
            GameOver = true;
            OnTrue?.Invoke();
        }

        private void HandleGameOver()
        {
            GlobalDataContainer.It.inputSystem.disableSystem();
            GlobalDataContainer.It.timeController.LockPause();
            GlobalDataContainer.It.camsMgr.baseCamera.enabled = false;
        }
        

        private void Update()
        {
            CheckRequests();
        }
    }
}
