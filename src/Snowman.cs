using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Drives a snowman building that throws a snowball at characters. Start replaces the child
/// Animator with a fresh one, assigns its controller and finds the throw bone; Update stays idle
/// until that bone is found. Each running frame, Update picks a target if it has none, turns to
/// face it and feeds the direction to the animator. After a delay it plays the throw and moves the
/// shared SnowmanBall from the bone to the target. On arrival it adds a chill modifier to the
/// target, and the cycle starts again.
/// </summary>
public class Snowman : MonoBehaviour {

	#region Private Fields 
	private BuildingAudioController buildingAudioController;

    // changebale
    private Character _SnowmanBallTarget;
    /// <summary>
    /// _SnowmanTime counts the wait before a throw, and _SnowmanBallTime is the ball's
    /// interpolation progress.
    /// </summary>
    private float _SnowmanTime;
    private float _SnowmanBallTime;
    private Animator _Animator;
    private Transform _SpawnBone;

    #endregion

    #region Private Methods 
    void Awake() {
        buildingAudioController = GetComponent<BuildingAudioController>();
    }

    /// <summary>
    /// Runs as a coroutine: a one-second wait, then one frame so the Destroy takes effect before a
    /// new Animator is added to the same GameObject.
    /// </summary>
    private IEnumerator Start() {
        yield return new WaitForSeconds(1f);

        Animator oldAnim = GetComponentInChildren<Animator>();
        var oldAnimParent = oldAnim.transform;
        Destroy(oldAnim); // meh.. it crushes on start
        yield return null;// continue in next frame, wait for destroy

        _Animator = oldAnimParent.gameObject.AddComponent<Animator>();

        yield return new WaitForSeconds(0.1f);

        if(GlobalDataContainer.It.hellProgressController == null) {
            Debug.Log("ANIM NULL X ");
        }

        // set ani
        _Animator.runtimeAnimatorController = GlobalDataContainer.It.hellProgressController.SnowmanAnimator;

        // get bone for ball target
        _SpawnBone = transform.Find("ConstructionLayer_SnowmanLayer_0/Snowman_lvl1_anim(Clone)/bone_1/bone_2/bone_3/bone_4/bone_28/bone_29/bone_30");

    }

    private void PlayLaughAudio() {
        buildingAudioController.SnowmanLaugh();
    }

    private void PlayThrowAudio() {
        buildingAudioController.SnowmanThrow();
    }

    private void Update() {
        float deltaTime = Timer.deltaTime;

        // Reads the game's pause state; when paused, the else branch below stops the animator.
        bool isPauseMenu = GlobalDataContainer.It.timeController.gameSystem.gameState == GameSystem.GameState.PAUSE;

        if(_SpawnBone == null) {
            return;
        }



        // update time state - paused or not
        if(!isPauseMenu && _Animator != null && Timer.TimeScale!=0) {
            // Animation speed follows the game time scale.
            _Animator.speed = Timer.TimeScale;

            // Find Throw Target
            if(_SnowmanBallTarget == null) {
                // Candidates are characters outside limbo that are walking or in a brain state;
                // the list is rebuilt every frame until a target is chosen.
                List<Character> chars = new List<Character>();
                for(int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++) {
                    Character ch = GlobalDataContainer.It.charsMgr.characters[i];
                    if(ch.IsInLimbo)
                        continue;
                    if(ch.stateController.walker.IsWalking || ch.stateController.isInBrainState()) {
                        chars.Add(ch);
                    }
                }

                // reset
                if(chars.Count > 0) {
                    _SnowmanBallTime = 0f;
                    _SnowmanTime = 0f;
                    _Animator.ResetTrigger("Run");

                    // The integer Random.Range excludes its upper bound, so any candidate index
                    // from 0 to Count minus 1 can be picked.
                    _SnowmanBallTarget = chars[Random.Range(0,chars.Count)];
                    _SnowmanBallTime = 0f;
                }

            } else {
                // aim, anim start
                // flip prefab for view
                var sprt = transform.Find("ConstructionLayer_SnowmanLayer_0");
                // Faces the target by flipping the x scale and moves the layer's local x between
                // 0.75 and 1.75 to keep the sprite in place.
                if(_SnowmanBallTarget.transform.position.x > transform.position.x) {
                    sprt.localScale = new Vector3(1, 1, 1);
                    sprt.localPosition = new Vector3(0.75f, sprt.localPosition.y, 0f);
                } else {
                    sprt.localScale = new Vector3(-1, 1, 1);
                    sprt.localPosition = new Vector3(1.75f, sprt.localPosition.y, 0f);
                }

                // set diff for animator
                Vector3 vect_dif = (_SnowmanBallTarget.transform.position - _SpawnBone.transform.position).normalized;
                _Animator.SetFloat("DiffX", vect_dif.x);
                _Animator.SetFloat("DiffY", vect_dif.y);

                // get anim time and change ball if need...
                if(!GlobalDataContainer.It.hellProgressController.SnowmanBall.activeInHierarchy) {
                    //ball
                    float lastTime = _SnowmanTime;
                    _SnowmanTime += deltaTime;

                    // Crossing is detected by comparing the time before and after this frame's
                    // step, so the trigger fires only once per cycle. The 6.5 threshold is divided
                    // by TimeScale: at a scale of 2 it is 3.25.
                    if(lastTime < (6.5f / Timer.TimeScale) && _SnowmanTime >= (6.5 / Timer.TimeScale)) {
                        _Animator.ResetTrigger("Run"); // cause i reset in prev phase, good practice
                        _Animator.SetTrigger("Run");

                        // Values 0 to 29 of 0 to 99, so the laugh sound plays about 30% of the
                        // time.
                        if(UnityEngine.Random.Range(0, 100) < 30) {
                            _Animator.SetBool("Laugh", true);
                            PlayLaughAudio();
                        }

                        _Animator.SetBool("Laugh", false);
                    }

                    // Once this wait passes, the ball is activated, so from the next frame the
                    // ball branch below runs instead.
                    if(_SnowmanTime > (10f) / Timer.TimeScale) {
                        _SnowmanBallTime = 0f;
                        GlobalDataContainer.It.hellProgressController.SnowmanBall.SetActive(true);

                        PlayThrowAudio();
                    }
                } else {
                    // ball state and timer
                    _SnowmanBallTime += deltaTime * 4f / Timer.TimeScale;

                    //ball transform.
                    var pos = _SpawnBone.transform.position;

                    GlobalDataContainer.It.hellProgressController.SnowmanBall.
                    transform.position = Vector3.Lerp(pos,
                        _SnowmanBallTarget.transform.position, _SnowmanBallTime);

                    // On arrival, both timers reset, the ball is hidden and the persisting chill
                    // modifier is added. Clearing the target makes the next frame pick a new one.
                    if(_SnowmanBallTime > 1f * Timer.TimeScale) {
                        _SnowmanBallTime = 0f;
                        _SnowmanTime = 0f;
                        GlobalDataContainer.It.hellProgressController.SnowmanBall.SetActive(false);

                        var cold = GlobalDataContainer.It.mainSettings.modifiersData.persistingChill;
                        _SnowmanBallTarget.modifiers.addModifier(cold, 0f);

                        _SnowmanBallTarget = null;
                    }
                }

            }
        } else {
            // A paused game or a zero time scale freezes the animation.
            if(_Animator != null)
                _Animator.speed = 0f;
        }
    }
    #endregion

}
