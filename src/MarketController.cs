/*
 * Tracks the market's level and score and five special-offer slots drawn from the current
 * scenario's MarketConfig. Buying offers spends SUFFERING, grants an artifact or resource and adds
 * score. Reaching LevelUpScore upgrades the first market construction, raises Level and rerolls
 * the slots. onUpdate runs the reroll countdown, and Load and Save move this state through
 * MarketData. Config must be set by init or Load before any offer or score method runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class MarketController : BaseObject
{
    /// <summary>
    /// Subtracted from the level's reload period whenever offers are rerolled.
    /// </summary>
    public float TimeToReloadSpecialOffersSub;

    /// <summary>
    /// Per-slot indices into Config.SpecialOffers; BoughtSpecialOffers flags the same slots as
    /// bought until the next reroll.
    /// </summary>
    public int[] ActiveSpecialOffers;
    public bool[] BoughtSpecialOffers;

    public MarketConfig Config { get; private set; }
    
    public int Level { get; private set; }
    public int Score { get; private set; }

    public int SpecialOffersVersion { get; private set; }
    public float TimeToReloadSpecialOffers { get; private set; }

    public bool AllLevelsCompleted => Level == Config.Levels.Length - 1 && Score == Config.Levels[Level].LevelUpScore;

    /// <summary>
    /// Returns before base.init and command registration when there is no scenario or market
    /// config, leaving Config null so onUpdate does nothing.
    /// </summary>
    public override void init()
    {
        var scenario = GlobalDataContainer.It.scenarioController.currentScenario;
        if (scenario == null)
        {
            return;
        }

        Config = scenario.marketConfig;
        if (Config == null)
        {
            return;
        }

        base.init();
        if (!inited)
        {
            inited = true;
        }

        Opencoding.CommandHandlerSystem.CommandHandlers.RegisterCommandHandlers(this);
    }

    void OnDestroy()
    {
        Opencoding.CommandHandlerSystem.CommandHandlers.UnregisterCommandHandlers(this);
    }

    /// <summary>
    /// Needs a current scenario to read its config; a null bought array becomes five false flags so
    /// UseSpecialOffer can index it.
    /// </summary>
    public void Load(MarketData save)
    {
        var scenario = GlobalDataContainer.It.scenarioController.currentScenario;
        Config = scenario.marketConfig;

        Level = save.Level;
        Score = save.Score;
        ActiveSpecialOffers = save.ActiveSpecialOffers;
        BoughtSpecialOffers = save.BoughtSpecialOffers;
        TimeToReloadSpecialOffers = save.ReloadTime;
        TimeToReloadSpecialOffersSub = save.ReloadTimeSub;
        
        if (BoughtSpecialOffers == null)
        {
            BoughtSpecialOffers = new bool[5];
        }
    }

    /// <summary>
    /// The offer arrays are handed over by reference, so marking a slot bought later also changes
    /// the returned MarketData until a reroll allocates new arrays.
    /// </summary>
    public MarketData Save()
    {
        return new MarketData {
            Level = Level,
            Score = Score,
            ActiveSpecialOffers = ActiveSpecialOffers,
            BoughtSpecialOffers = BoughtSpecialOffers,
            ReloadTime = TimeToReloadSpecialOffers,
            ReloadTimeSub = TimeToReloadSpecialOffersSub
        };
    }

    public void MarketConstructionDeconstructHandler()
    {
        Level = 0;
        Score = 0;
    }

    /// <summary>
    /// The countdown runs only above level 0 and while the game is unpaused; at zero or below a
    /// reroll runs, which restarts the timer.
    /// </summary>
    public override void onUpdate(float delta)
    {
        if (Config == null)
        {
            return;
        }
        
        if (!GlobalDataContainer.It.timeController.isPaused)
        {
            if (Level > 0)
            {
                TimeToReloadSpecialOffers -= delta;

                if (TimeToReloadSpecialOffers <= 0)
                {
                    ReloadSpecialOffers();
                }
            }
        }
    }

    [Opencoding.CommandHandlerSystem.CommandHandler]
    void ReloadSpecialOffers()
    {
        // The candidate pool holds every offer without an artifact whose MinLevel the current
        // level reaches; artifacts only enter the slots through TryReplaceOfferWithArtifact.
        TimeToReloadSpecialOffers = Config.Levels[Level].SecondsToReloadSpecialOffers - TimeToReloadSpecialOffersSub;
        var artifactsController = GlobalDataContainer.It.ArtifactsController;

        var newOffers = new List<int>();
        for (int i = 0; i < Config.SpecialOffers.Length; i++)
        {
            if (Level >= Config.SpecialOffers[i].MinLevel)
            {
                if (Config.SpecialOffers[i].Artifact == null)
                {
                    newOffers.Add(i);
                }
            }
        }

        // Slots are filled by drawing without replacement; when the pool runs out, the remaining
        // slots keep index 0. A replacement is not checked against other slots, so two slots can
        // hold the same index.
        BoughtSpecialOffers = new bool[5];
        ActiveSpecialOffers = new int[5];
        
        for (int i = 0; i < ActiveSpecialOffers.Length; i++)
        {
            BoughtSpecialOffers[i] = false;

            if (newOffers.Count > 0)
            {
                int index = Random.Range(0, newOffers.Count);
                ActiveSpecialOffers[i] = TryReplaceOfferWithArtifact(newOffers[index]);
                newOffers.RemoveAt(index);
            }
        }
        
        SpecialOffersVersion++;
    }

    /// <summary>
    /// With chance ChanceForArtifact (a roll of 0.25 against 0.3 succeeds), picks uniformly among
    /// offers that share the drawn offer's MinLevel and whose artifact is null or not yet owned,
    /// non-artifact offers included; otherwise, or if none qualify, the drawn index is kept.
    /// </summary>
    private int TryReplaceOfferWithArtifact(int currentOffer)
    {
        var artifactProbability = Config.Levels[Level].ChanceForArtifact;
        var roll = Random.Range(0, 1f);
        if (roll < artifactProbability)
        {
            var artifactsController = GlobalDataContainer.It.ArtifactsController;
            MarketConfig.SpecialOffer existingOffer = Config.SpecialOffers[currentOffer];

            var possibleArtifacts = new List<int>();

            for (int j = 0; j < Config.SpecialOffers.Length; j++)
            {
                if (existingOffer.MinLevel == Config.SpecialOffers[j].MinLevel)
                {
                    var artifactData = Config.SpecialOffers[j].Artifact;
                    if (artifactData == null || !artifactsController.HasArtifact(artifactData.ID))
                    {
                        possibleArtifacts.Add(j);
                    }
                }
            }

            if (possibleArtifacts.Count > 0)
            {
                return possibleArtifacts[Random.Range(0, possibleArtifacts.Count)];
            }
        }

        return currentOffer;
    }

    public bool IsArtifactInSpecialOffer(ArtifactData artifact)
    {
        if (ActiveSpecialOffers != null && Config != null && Config.SpecialOffers != null)
        {
            for (int i = 0; i < ActiveSpecialOffers.Length; i++)
            {
                var offer = Config.SpecialOffers[ActiveSpecialOffers[i]];

                if (offer != null && offer.Artifact != null && offer.Artifact.Equals(artifact))
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Example: LevelUpScore 100, Score 80 and value 50 give a total of 130 and a rest of 30. Score
    /// clamps to 100, LevelUp resets it, and the recursive call adds 30 against the next level's
    /// threshold. On the last level the score stays capped and the rest is dropped; negative totals
    /// clamp to 0.
    /// </summary>
    public void AddScore(int value)
    {
        var levelUpScore = Config.Levels[Level].LevelUpScore;
        
        var totalScore = Score + value;
        var rest = totalScore - levelUpScore;

        Score = Mathf.Clamp(totalScore, 0, levelUpScore);

        if (Level < Config.Levels.Length - 1 && Score == levelUpScore)
        {
            LevelUp();
            
            if (rest > 0)
            {
                AddScore(rest);
            }
        }
    }

    public void LevelUp()
    {
        var markets = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.MARKET);
        
        if (markets != null && markets.Count > 0)
        {
            GlobalDataContainer.It.constrMgr.upgradeConstruction(markets[0]);
        }

        Score = 0;
        Level++;
        
        // Rerolling also clears the bought flags and restarts the reload countdown.
        ReloadSpecialOffers();
        LoadOffers();
    }

    public void LoadOffers()
    {
    }

    /// <summary>
    /// True once the current level has reached the offer's MinLevel.
    /// </summary>
    public bool IsSpecialOfferLocked(MarketConfig.SpecialOffer offer)
    {
        return Level >= offer.MinLevel;
    }

    /// <summary>
    /// Artifact offers also need the artifacts controller unlocked; otherwise only the SUFFERING
    /// balance against TotalCost decides.
    /// </summary>
    public bool CanUseSpecialOffer(MarketConfig.SpecialOffer offer)
    {
        if (offer.Artifact != null && !GlobalDataContainer.It.ArtifactsController.Unlocked)
        {
            return false;
        }
        
        return GlobalDataContainer.It.resourcesControl
            .resourceData
            .getValue(ResourceType.SUFFERING) >= offer.TotalCost;
    }

    public void UseSpecialOffer(MarketConfig.SpecialOffer offer, int index)
    {
        var rc = GlobalDataContainer.It.resourcesControl;
        rc.addResource(-offer.TotalCost, ResourceType.SUFFERING);
        
        if (offer.Artifact != null)
        {
            GlobalDataContainer.It.ArtifactsController.AddArtifact(offer.Artifact.ID);
        }
        else
        {
            rc.addResource(offer.Amount, offer.Resource);
        }

        // No affordability check is made here; CanUseSpecialOffer provides it. The added score may
        // level up the market, which rerolls and replaces the bought array just marked.
        BoughtSpecialOffers[index] = true;
        AddScore(offer.Score);
    }

    public bool CanUseRegularOffer(MarketConfig.RegularOffer offer, int amount)
    {
        // Only whole AmountSteps are charged: amount 25 with AmountStep 10 gives step 2 and a cost
        // of 2 x CostPerOne.
        var step = (int) (amount / (float) offer.AmountStep);
        var rc = GlobalDataContainer.It.resourcesControl;
        var totalCost = offer.CostPerOne * step;
        return rc
            .resourceData
            .getValue(ResourceType.SUFFERING) >= totalCost;
    }

    public void UseRegularOffer(MarketConfig.RegularOffer offer, int amount)
    {
        var step = (int) (amount / (float) offer.AmountStep);
        
        var rc = GlobalDataContainer.It.resourcesControl;
        var totalCost = offer.CostPerOne * step;
        rc.addResource(-totalCost, ResourceType.SUFFERING);
        // The full amount is granted while cost and score use whole steps, so amount 25 with
        // AmountStep 10 adds 25 of the resource and 2 x Score.
        rc.addResource(amount, offer.Resource);
        AddScore(step * offer.Score);
    }

    /// <summary>
    /// Largest affordable amount in whole steps, capped at MaxAmount: SUFFERING 95 and CostPerOne
    /// 20 give 4 steps, and 4 times AmountStep 10 is 40.
    /// </summary>
    public int GetMaxOfferAmount(MarketConfig.RegularOffer offer)
    {
        float so = GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.SUFFERING);
        var step = offer.AmountStep * (int) (so / offer.CostPerOne);

        return Mathf.Min(offer.MaxAmount, step);
    }
}
