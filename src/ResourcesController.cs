/*
 * Holds the player's resource totals in a ResourcesData and turns gameplay events into changes to
 * them. Digging adds dirt and the tile's own resource, plus random treasure from an active
 * card-deck artifact or an in-range treasure devil building, each shown with a floating label.
 * Build checks, build costs and refunds also go through here. addResource, onDig and
 * decreaseResourcesForBuild raise OnResourcesChanged so listeners can redraw. Console command
 * handlers are registered in init and removed in OnDisable.
 */
using System;
using DG.Tweening;
using Opencoding.CommandHandlerSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResourcesController : BaseObject
{
    public ResourcesData resourceData;

    [Header("Resource info text")]
    public HellSettings hellSettings;
    public TextsAnimationSettings textSettings;

    public ObjectLocalizedText noResourcesToBuildText;

    /// <summary>
    /// Static, and reports each single addition with its amount truncated to int.
    /// </summary>
    public static event Action<ResourceType, int> OnResourceAdded;

    /// <summary>
    /// Starts with an empty delegate so it can be invoked without a null check.
    /// </summary>
    public event Action<ResourcesData> OnResourcesChanged = delegate { };

    public bool canDigGreenCrystals;
    public bool canDigBlueCrystals;

    public override void init()
    {
        base.init();

        // Texts are initialised on every init call, but the reset and first notification happen
        // only once, guarded by inited.
        textSettings.InitTexts();

        if (!inited)
        {
            resourceData.reset();
            OnResourcesChanged(resourceData);
            inited = true;
        }

        CommandHandlers.RegisterCommandHandlers(this);
    }

    private void OnDisable()
    {
        CommandHandlers.UnregisterCommandHandlers(this);
    }

    public void updateUI()
    {
        OnResourcesChanged(resourceData);
    }

    // Add anim to dig
    public void addTextAnim(Vector2 pos, string value, float speedMove, float speedScale, float speedColor, Color start, Color end, int startSize, float lifeTime)
    {
        //Create default text
        var textFound = GlobalDataContainer.It.textAnimManager.CreateTextElement(TextType.Text3D, value, new Vector3(pos.x + 0.5f, pos.y + 0.5f, 0), start, startSize, lifeTime);
        // The cast assumes a Text3D element wraps a TextMeshPro.
        var tm3d = (TMPro.TextMeshPro)textFound.getNativeText();
        tm3d.alignment = TextAlignmentOptions.Center;
        tm3d.font = hellSettings.resourceDiggedFont;
        tm3d.sortingOrder = 3000;

        // Add move animation
        TextAnimationMovement movementAnim = new TextAnimationMovement();
        movementAnim.SetAnimationSpeed(speedMove);
        movementAnim.SetLoops(LoopType.Restart, 1);
        // The label starts at the tile centre (+0.5 on each axis) and rises by one unit.
        movementAnim.SetStartPosition(new Vector3(pos.x + 0.5f, pos.y + 0.5f, 0));
        movementAnim.SetEndPosition(new Vector3(pos.x + 0.5f, pos.y + 1.5f, 0));
        textFound.AddOnShowAnimation(movementAnim);

        // Add scale animation
        TextAnimationScale scaleAnim = new TextAnimationScale();
        scaleAnim.SetAnimationSpeed(speedScale);
        scaleAnim.SetLoops(LoopType.Restart, 1);
        scaleAnim.SetStartScale(new Vector3(1, 1, 1));
        scaleAnim.SetEndScale(new Vector3(0f, 0f, 0f));
        textFound.AddOnShowAnimation(scaleAnim);

        // Add color animation
        TextAnimationColor colorAnim = new TextAnimationColor();
        colorAnim.SetAnimationSpeed(speedColor);
        colorAnim.SetEndColor(end);
        colorAnim.SetLoops(LoopType.Yoyo, 2);
        textFound.AddOnShowAnimation(colorAnim);

        textFound.OnShowAnimation();
    }

    private void AddResourceAndPrintLabel(ResourceType type, int value, Vector2 pos)
    {
        addResource(value, type);
        var config = textSettings.GetDigConfig(type);
        if (config != null)
        {
            // Subtracting (0, -0.4) raises the label by 0.4. A value of 12 gives "+12 " followed
            // by the upper-cased localized resource name.
            addTextAnim(pos - new Vector2(0f, -0.4f), "+" + value.ToString("D") + " " + config.localizedText.getText().ToUpper(),  config.moveSpeed, config.scaleSpeed, config.colorSpeed,  config.startColor, config.endColor, config.fontSizeStart, config.lifeTime);
        }
    }

    public virtual void onDig(EventParams paramsData)
    {
        // goParam must hold a DigEventData, or the cast throws.
        DigEventData data = (DigEventData)paramsData.goParam;

        if (GlobalDataContainer.It.ArtifactsController != null)
        {
            var artifact = GlobalDataContainer.It.ArtifactsController.ActiveArtifact;
            // A card-deck artifact rolls extra treasure on every dig, before the normal yield.
            // ResourceType.NONE means nothing was won.
            if (artifact != null && artifact.Data != null && artifact.Data.Effect != null && artifact.Data.Effect.EffectType == ArtifactEffect.Type.CardsDeck)
            {
                var effect = (CardsDeck_ArtifactEffect)artifact.Data.Effect;
                effect.GetRandomTreasure(out ResourceType resType, out int value);
                if (resType != ResourceType.NONE)
                {
                    AddResourceAndPrintLabel(resType, value, data.pos);
                }
            }
        }

        float resourceModifier = GlobalDataContainer.It.difficultyManager.digResourcesMultiplier;
        // Without an artifact controller the artifact multiplier is 1.
        float artifactResourceModifier = GlobalDataContainer.It.ArtifactsController != null ? GlobalDataContainer.It.ArtifactsController.DigResourcesMultiplier : 1f;

        if (data.groundType == resourceData.findResource(ResourceType.DIRT).GroundType.typeID)
        {
            // Example: dirtResourcesValue 10, difficulty 1.5 and artifact 1 gives (int)15 = 15.
            // Truncation turns a product of 0.9 into 0.
            var count = (int)(hellSettings.dirtResourcesValue * (resourceModifier * artifactResourceModifier));
            AddResourceAndPrintLabel(ResourceType.DIRT, count, data.pos);
        }

        if (data.value > 0)
        {
            int value = (int)(data.value * (resourceModifier * artifactResourceModifier));
            // Only the first resource whose ground type id matches data.type is credited.
            for (int i = 0; i < resourceData.resources.Count; i++)
            {
                if (data.type == resourceData.resources[i].GroundType.typeID)
                {
                    AddResourceAndPrintLabel(resourceData.resources[i].Type, value, data.pos);
                    break;
                }
            }
        }

        var devilConstrLits = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.DEVIL);
        TreasureDevilEffect cachedDevilEffect = null;
        // Keeps the first treasure devil building whose range covers the dig position.
        // Out-of-range ones reset the cache to null, so at most one devil treasure is rolled per
        // dig.
        for (int i = 0; i < devilConstrLits.Count; i++)
        {
            if (devilConstrLits[i].construct.devilEffect != null && devilConstrLits[i].construct.devilEffect.EffectType == DevilEffect.Type.Treasure)
            {
                cachedDevilEffect = (TreasureDevilEffect)devilConstrLits[i].construct.devilEffect;
                if (cachedDevilEffect.IsInRange(devilConstrLits[i].pos, data.pos))
                {
                    break;
                }
                else
                {
                    cachedDevilEffect = null;
                }
            }
        }
        if (cachedDevilEffect != null)
        {
            cachedDevilEffect.GetRandomTreasure(out ResourceType resType, out int value);
            if (resType != ResourceType.NONE)
            {
                AddResourceAndPrintLabel(resType, value, data.pos);
            }
        }
            

        // A single summary notification after all additions, each of which has already notified on
        // its own.
        OnResourcesChanged(resourceData);
    }

    public bool canBuild(BaseConstruction desc, Vector2 pos, bool addText = false)
    {
        // ignoreCanBuild in settings skips the cost check entirely.
        var canBuild = hellSettings.ignoreCanBuild || resourceData.canBuild(desc, desc.desc);

        if (addText && !canBuild)
        {
            // The warning scales with sizeSquare / 50. For example, 100 gives 2, so the font size
            // becomes 12.
            addTextAnimCantBuild(pos, desc.sizeSquare / 50f);
        }

        return canBuild;
    }

    public void decreaseResourcesForBuild(BaseConstruction constr)
    {
        resourceData.decreaseResources(constr);
        OnResourcesChanged(resourceData);
    }

    public void addResources(BaseConstruction.BuildingDesc desc, ConstructionObject construction)
    {
        // The flag makes refunds happen at most once per construction.
        if (construction.resourcesWereGivenBack)
        {
            return;
        }
        construction.resourcesWereGivenBack = true;
        // The refund is halved only when the construction has the perk flag and the perk is
        // active. For example, a cost of 40 returns 20.
        float modifier = construction.construct.improvedInfrastructurePerk && GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.ImprovedInfrastructure) ? 0.5f : 1;
        foreach(var resType in desc.cost.resourceValues)
        {
            addResource(resType.value*modifier, resType.type);
        }
    }

    [CommandHandler]
    public void addResource(float value, ResourceType type)
    {
        resourceData.add(type, value);
        OnResourceAdded?.Invoke(type, (int)value);
        OnResourcesChanged(resourceData);
    }

    [CommandHandler]
    public void addResourcesFull()
    {
        foreach (var res in resourceData.resources)
        {
            // Passes int.MaxValue as the amount for each resource.
            addResource(int.MaxValue, res.Type);
        }
    }

    [CommandHandler]
    public void addResourcesNoFoodOrDrink()
    {
        foreach (var res in resourceData.resources)
        {
            // Skips Food, Drink and Ingridient categories.
            if(res.Category != Resource.ResourceCategory.Drink && res.Category != Resource.ResourceCategory.Food && res.Category != Resource.ResourceCategory.Ingridient)
            {
                addResource(int.MaxValue, res.Type);
            }
        }
    }
    [CommandHandler]
    public void clearResources()
    {
        foreach (var res in resourceData.resources)
        {
            // Sets values through the resource directly, so neither event is raised here.
            resourceData.findResource(res.Type).SetResourcce(0);
        }
    }

    public void onResourcesChange(EventParams p)
    {
        OnResourcesChanged(resourceData);
    }

    private void addTextAnimCantBuild(Vector2 pos, float size)
    {
        noResourcesToBuildText.updateText();

        // Created white at font size 6*size, then recoloured red below.
        var textFound = GlobalDataContainer.It.textAnimManager.CreateTextElement(TextType.Text3D, noResourcesToBuildText.getText(), new Vector3(pos.x, pos.y, 0), Color.white, 6 * size, 1);
        var tm3d = (TMPro.TextMeshPro)textFound.getNativeText();
        tm3d.alignment = TextAlignmentOptions.Center;
        tm3d.font = hellSettings.resourceDiggedFont;
        tm3d.color = Color.red;
        tm3d.sortingOrder = 15000;

        // Add move animation
        float time = 1f;
        TextAnimationMovement movementAnim = new TextAnimationMovement();
        movementAnim.SetAnimationSpeed(time);
        movementAnim.SetLoops(LoopType.Restart, 1);
        movementAnim.SetStartPosition(new Vector3(pos.x + 0.5f, pos.y + 0.5f, 0));
        movementAnim.SetEndPosition(new Vector3(pos.x + 0.5f, pos.y + 1.5f, 0));
        textFound.AddOnShowAnimation(movementAnim);

        // Add scale animation
        TextAnimationScale scaleAnim = new TextAnimationScale();
        scaleAnim.SetAnimationSpeed(time);
        scaleAnim.SetLoops(LoopType.Restart, 1);
        scaleAnim.SetStartScale(new Vector3(1, 1, 1));
        scaleAnim.SetEndScale(new Vector3(0f, 0f, 0f));
        textFound.AddOnShowAnimation(scaleAnim);

        // Add color animation
        TextAnimationColor colorAnim = new TextAnimationColor();
        colorAnim.SetAnimationSpeed(time);
        colorAnim.SetEndColor(new Color(1f, 0f, 0f, 0f));
        colorAnim.SetLoops(LoopType.Yoyo, 2);
        textFound.AddOnShowAnimation(colorAnim);

        textFound.OnShowAnimation();

        // If the game is paused, the new label's animations are paused at once.
        if(GlobalDataContainer.It.timeController.isPaused)
        {
            textFound.PauseAllAnimations();
        }
    }

    // for debug only
    [CommandHandler]
    public void UnlockGreenCrystals()
    {
        canDigGreenCrystals = true;
    }

    [CommandHandler]
    public void UnlockBlueCrystals()
    {
        canDigBlueCrystals = true;
    }

    public void LockGreenCrystals()
    {
        canDigGreenCrystals = false;
    }
    public void LockBlueCrystals()
    {
        canDigBlueCrystals = false;
    }
}
