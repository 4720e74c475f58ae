/*
 * Drives one visual layer of a construction from a ConstructionLayerData asset. init builds either
 * a SpriteRenderer plus Animator on this object or an instantiated prefab with its own Animator,
 * then wraps the given controller in a per-layer AnimatorOverrideController whose placeholder
 * clips it fills from the layer's states. Afterwards onChangeState maps a gameplay state to a
 * ConstructionLayerState and applies it, either freezing a static sprite or firing the matching
 * animator trigger. When the SnowMan flag is set in init, clip filling, state changes and pausing
 * return early.
 */
using UnityEngine;

public class ConstructionLayerObject : BaseComponentCacheBehaviour
{
    public SpriteRenderer renderSprite;
    public Animator animator;
    public AnimatorOverrideController animatorOverrideController;
    public ConstructionObject controller;
    public ConstructionLayerData layerData;
    public GameObject prefabGameObject;
    public GameObject additionalGameObject;
    public Transform transformGO, additionalTransformGO;
    private int onBuildHash;
    private int onDeconstructHash;
    private int onWorkingHash;
    private int onIdleHash;
    private int onUseHash;
    private int onDefaultHash;
    
    /// <summary>
    /// Set by init from the construction ID; when true, most methods here return at once.
    /// </summary>
    public bool SnowMan = false;

    /// <summary>
    /// The strings must match trigger parameter names in the controller passed to init; hashing
    /// once avoids string lookups on each call.
    /// </summary>
    private void initHash()
    {
        onBuildHash = Animator.StringToHash("OnBuild");
        onDeconstructHash = Animator.StringToHash("OnDeconstruct");
        onWorkingHash = Animator.StringToHash("OnWorking");
        onIdleHash = Animator.StringToHash("OnIdle");
        onUseHash = Animator.StringToHash("OnUse");
        onDefaultHash = Animator.StringToHash("OnDefault");
    }
    
    public void pauseAnimation(bool pause)
    {
        if(SnowMan)
			return;
        
        if (pause)
        {
            // Speed 0 freezes the animator in place; unpausing sets speed 1, not any earlier
            // speed.
            animator.speed = 0;
            return;
        }

        animator.speed = 1;
    }
    
    //Init render, animation and controller
    public virtual void init(ConstructionLayerData blueprint, ConstructionObject objControl,
        RuntimeAnimatorController animatorController)
    {
        // Must run first, since addClips, called at the end of init, checks this flag.
        SnowMan = (objControl.construct.constructionID == 2011); 
        initHash();
        if (blueprint.usePrefabAsAnim)
        {
            // In this branch no SpriteRenderer is created, so renderSprite stays unset and state
            // changes skip it.
            prefabGameObject = Instantiate(blueprint.prefabToUse);
            transformGO = prefabGameObject.transform;
            transformGO.SetParent(transform);
            transformGO.localPosition = blueprint.localPositionOffset;
            animator = prefabGameObject.GetComponent<Animator>();
            if (animator == null)
            {
                animator = prefabGameObject.AddComponent<Animator>();
            }
            // A separate override controller per layer lets addClips swap clips without changing
            // the shared base controller.
            animatorOverrideController = new AnimatorOverrideController(animatorController);
            animatorOverrideController.name = "OverridenAnimator_" + blueprint.prefabToUse.name;
            //---Animator
            animator.runtimeAnimatorController =
                animatorOverrideController; //Supercool and dirty animatior construct layer state swap
        }
        else
        {
            //---Init all components
            renderSprite = gameObjectCached.AddComponent<SpriteRenderer>();
            renderSprite.sortingOrder = blueprint.renderLayer;
            animator = gameObjectCached.AddComponent<Animator>();
            animatorOverrideController = new AnimatorOverrideController(animatorController);
            animatorOverrideController.name = "OverridenAnimator";
            animator.runtimeAnimatorController =
                animatorOverrideController; //Supercool and dirty animatior construct layer state swap
        }

        if (blueprint.additionalObject != null)
        {
            // The extra object is parented here at the same offset as the prefab; setLayerState
            // toggles whether it is active on each state change.
            additionalGameObject = Instantiate(blueprint.additionalObject);
            additionalTransformGO = additionalGameObject.transform;
            additionalTransformGO.SetParent(transform);
            additionalTransformGO.localPosition = blueprint.localPositionOffset;
        }
        
        
        //---Save controller
        controller = objControl;
        // layerData must be set before addClips, because getStateOfType returns null without it
        // and every placeholder would get a null clip.
        layerData = blueprint;
        addClips();
    }

    private void addClips()
    {
		if(SnowMan)
			return;
        // Each indexer sets the override for the base controller's clip of that name; a state
        // without its own entry gets the DEFAULT state's clip, and null when neither exists.
        animatorOverrideController["EmptyIdle"] =
            getStateOfType(ConstructionObject.BuildingGameplayState.IDLE)?.defaultAnim;
        animatorOverrideController["EmptyUse"] =
            getStateOfType(ConstructionObject.BuildingGameplayState.USED_BY)?.defaultAnim;
        animatorOverrideController["EmptyBuild"] =
            getStateOfType(ConstructionObject.BuildingGameplayState.BUILDING)?.defaultAnim;
        animatorOverrideController["EmptyDeconstruct"] =
            getStateOfType(ConstructionObject.BuildingGameplayState.DECONSTRUCT)?.defaultAnim;
        animatorOverrideController["EmptyWorking"] =
            getStateOfType(ConstructionObject.BuildingGameplayState.WORKING)?.defaultAnim;
        animatorOverrideController["EmptyDefault"] =
            getStateOfType(ConstructionObject.BuildingGameplayState.DEFAULT)?.defaultAnim;
    }

    public virtual void onChangeState(ConstructionObject.BuildingGameplayState newState)
    {
		if(SnowMan)
			return;
        // A null result, when neither the state nor a DEFAULT entry exists, leaves the current
        // visuals unchanged.
        var state = getStateOfType(newState);
        if (state != null)
        {
            setLayerState(state);
        }
    }

    public void onRagdollSimOver(bool isOver)
    {
    }

    /// <summary>
    /// Returns the state for the type, or else the first DEFAULT entry as a fallback, or else null.
    /// </summary>
    private ConstructionLayerState getStateOfType(ConstructionObject.BuildingGameplayState type_)
    {
        if( SnowMan )
            return null;
        
        if (layerData == null)
            return null;
        
        // The exact match wins even if a DEFAULT entry comes earlier in the array; with
        // duplicates, the first entry of a type is used.
        foreach (var st in layerData.states)
        {
            if (st.forState == type_)
            {
                return st;
            }
        }
        
        foreach (var st in layerData.states)
        {
            if (st.forState == ConstructionObject.BuildingGameplayState.DEFAULT)
            {
                return st;
            }
        }
        
        return null;
    }

    private void resetTriggers()
    {
		if(SnowMan)
			return;
        // Clearing every trigger keeps one set for an earlier state, not yet consumed, from firing
        // after the new one; getTriggerForState calls this before returning its hash.
        animator.ResetTrigger(onBuildHash);
        animator.ResetTrigger(onDeconstructHash);
        animator.ResetTrigger(onWorkingHash);
        animator.ResetTrigger(onIdleHash);
        animator.ResetTrigger(onUseHash);
        animator.ResetTrigger(onDefaultHash);
    }

    private int getTriggerForState(ConstructionLayerState state)
    {
        resetTriggers();
        if (state.forState == ConstructionObject.BuildingGameplayState.BUILDING)
        {
            return onBuildHash;
        }

        if (state.forState == ConstructionObject.BuildingGameplayState.DECONSTRUCT)
        {
            return onDeconstructHash;
        }

        if (state.forState == ConstructionObject.BuildingGameplayState.WORKING)
        {
            return onWorkingHash;
        }

        if (state.forState == ConstructionObject.BuildingGameplayState.IDLE)
        {
            return onIdleHash;
        }

        if (state.forState == ConstructionObject.BuildingGameplayState.USED_BY)
        {
            return onUseHash;
        }
        // DEFAULT and any other unlisted state fall through to OnDefault; for example WORKING
        // returns the OnWorking hash.
        return onDefaultHash;
    }

    //Set current layer state of construction
    protected virtual void setLayerState(ConstructionLayerState state)
    {
		if(SnowMan)
			return;
        // Static states show a fixed sprite and disable the animator so it cannot overwrite the
        // sprite; usedSprite is assigned even when null.
        if (state.isStatic)
        {
            if (renderSprite != null)
                renderSprite.sprite = state.usedSprite;
            if (state.matStatic != null && renderSprite != null)
            {
                renderSprite.material = state.matStatic;
            }
            animator.enabled = false;
        }
        else
        {
            // The animator is enabled before the trigger is set, since an earlier static state may
            // have disabled it.
            animator.enabled = true;
            int hash = getTriggerForState(state);

            if (state.matStatic != null && renderSprite != null)
            {
                renderSprite.material = state.matStatic;
            }

            animator.SetTrigger(hash);
        }

        // Missing extra objects are ignored; otherwise visibility follows additionalObjectActive
        // on every state change.
        if (state.additionalObjectActive)
        {
            if (additionalGameObject != null)
                additionalGameObject.SetActive(true);
        }
        else
        {
            if (additionalGameObject != null)
            {
                additionalGameObject.SetActive(false);
            }
        }
    }
}
