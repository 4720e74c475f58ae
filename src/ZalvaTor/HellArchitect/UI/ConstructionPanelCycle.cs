/*
 * Shows the progress of a building's work cycle as an "elapsed/total sec" label and as a frame
 * picked from data._TimerAnimationSprites. It runs on every FixedUpdate once Initialize has set
 * _Construction. In cookie mode it keeps its own elapsed time against a total set through
 * SetCycleTime. Otherwise it reads the construction's CycleTimer against
 * usedConstruction.getCycleTime(). In both modes the total is reduced by CycleDecreaseFromDevils
 * and divided by the user count, with a minimum of 1. Buildings with the CRYSTALS role draw
 * nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelCycle : MonoBehaviour
    {
        public bool isCookie = false;

        [SerializeField] public TextMeshProUGUI _Label;
        [SerializeField] public TextMeshProUGUI _ValueLabel;
        [SerializeField] public Image _IconRenderer;

        [SerializeField] public ConstructionPanelUniversalData data;

        private ConstructionObject _Construction;

        public TextMeshProUGUI Label { get { return _Label; } }

        public TextMeshProUGUI ValueLabel { get { return _ValueLabel; } }

        public Image IconRenderer { get { return _IconRenderer; } }

        /// <summary>
        /// Fill fraction from 0 to 1 that picks the sprite frame. It is kept from one call to the
        /// next.
        /// </summary>
        private float _animationTimer = 0.0f;
        private BaseConstruction usedConstruction;
        /// <summary>
        /// Elapsed seconds, advanced on every UpdateView call. Only cookie mode reads it, and
        /// maxTime is its base total.
        /// </summary>
        float currentTime = 0;
        float maxTime = 0;
        /// <summary>
        /// Redraws immediately, and UpdateView reads _Construction, so Initialize must have run
        /// before this is called.
        /// </summary>
        public void SetUsedConstruction(BaseConstruction constr)
        {
            usedConstruction = constr;
            UpdateView();
        }

        /// <summary>
        /// The view is redrawn twice here, once through SetUsedConstruction and once directly, so
        /// currentTime advances twice.
        /// </summary>
        public void Initialize(ConstructionObject construction)
        {
            this._Construction = construction;
            SetUsedConstruction(_Construction.construct);
            UpdateView();
        }

        private void FixedUpdate()
        {
            
            if (_Construction != null)
                UpdateView();
        }
        public void SetCycleTime(float time)
        {
            maxTime = time;
        }
        public void UpdateView()
        {
            if (isCookie)
            {
                currentTime += Time.deltaTime;
                // User scaling: 0 or 1 user gives a factor of 1, and 4 users give 0.25, so the
                // cycle takes a quarter of the time.
                var time = 1f / Mathf.Max(1f, (float)_Construction.getUsersCount());
                if (usedConstruction.role != BaseConstruction.BuildingRole.CRYSTALS)
                {
                    // Total cycle = the time SetCycleTime gave minus the devil reduction, scaled by
                    // users; maxTime itself keeps the value that was set.
                    var cycleTime = (maxTime -this._Construction.CycleDecreaseFromDevils) * time;
                

                    // Example: maxTime 30, devils 6, 2 users gives (30-6)*0.5 = 12. Once 12 s have
                    // gone by, the count restarts at 0, and the label is not rewritten on that
                    // call.
                    if (currentTime >= cycleTime)
                    {
                        Debug.Log("RESET TIMER");
                        currentTime = 0;
                    }
                    else
                    {
                        // The elapsed part is drawn at 1.2 times the label's font size. For
                        // example, a font size of 30 gives <size=36>.
                        _ValueLabel.text = string.Format("<size={0}>{1}/</size>{2} {3}", (int)(_ValueLabel.fontSize * 1.2f), ((int)currentTime).ToString(), ((int)(cycleTime)).ToString(), GlobalDataContainer.It.localizationHandler.secText.getText());
                    }
                    var fillValue = (float)currentTime / cycleTime;

                    // While the previous value is within [0,1], it takes the new fill. After it
                    // has gone out of range, it is forced to 0 for one call and follows the fill
                    // again on the next.
                    if (_animationTimer > 1 ||
                        _animationTimer < 0)
                    {
                        _animationTimer = 0;
                    }
                    else
                    {
                        _animationTimer = fillValue;
                    }

                    if (data._TimerAnimationSprites.Count < 1)
                    { 
                        return; 
                    }
                    // Each sprite covers an equal slice of the fill. With 8 sprites a slice is
                    // 0.125, so a fill of 0.3 gives phase 2. A fill of 1.0 gives phase 8, which is
                    // not below the count, so the sprite is left as it was.
                    var oneAnimationTickTime = 1.0f / data._TimerAnimationSprites.Count;


                    var phase = (int)(_animationTimer / oneAnimationTickTime);
                    if (phase < 0)
                    {
                        Debug.LogError("phase: " + phase);
                        Debug.LogError("animation timer: " + this._animationTimer + " oneAnimationTickTime: " + oneAnimationTickTime);
                        return;
                    }
                    if (phase < data._TimerAnimationSprites.Count && phase < data._TimerAnimationSprites.Count && phase >= 0)
                    {
                        _IconRenderer.sprite = data._TimerAnimationSprites[phase];
                    }
                }
            }
            else
            {

                currentTime += Time.deltaTime;
                var time = 1f / Mathf.Max(1f, (float)_Construction.getUsersCount());
                if (usedConstruction.role != BaseConstruction.BuildingRole.CRYSTALS)
                {
                    // Here the elapsed value comes from the construction's CycleTimer, not
                    // currentTime. Example: cycle 20, devils 4, 4 users gives a total of 4, and a
                    // timer of 2 shows "2/4" with a fill of 0.5.
                    float maxcycle = _Construction.CycleTimer;
                    float cycletime = (this.usedConstruction.getCycleTime() - this._Construction.CycleDecreaseFromDevils) * time; ;
                    _ValueLabel.text = string.Format("<size={0}>{1}/</size>{2} {3}", (int)(_ValueLabel.fontSize * 1.2f), ((int)maxcycle).ToString(), ((int)cycletime).ToString(), GlobalDataContainer.It.localizationHandler.secText.getText());
                    var fillValue = (float)maxcycle / cycletime;

                    if (_animationTimer > 1 ||
                        _animationTimer < 0)
                    {
                        _animationTimer = 0;
                    }
                    else
                    {
                        _animationTimer = fillValue;
                    }

                    if (data._TimerAnimationSprites.Count < 1)
                    { return; }
                    var oneAnimationTickTime = 1.0f / data._TimerAnimationSprites.Count;


                    var phase = (int)(_animationTimer / oneAnimationTickTime);
                    if (phase < 0)
                    {
                        Debug.LogError("phase: " + phase);
                        Debug.LogError("animation timer: " + this._animationTimer + " oneAnimationTickTime: " + oneAnimationTickTime);
                        return;
                    }
                    if (phase < data._TimerAnimationSprites.Count && phase < data._TimerAnimationSprites.Count && phase >= 0)
                    {
                        _IconRenderer.sprite = data._TimerAnimationSprites[phase];
                    }
                }
            }
        }
    }
}
