/*
 * Fills the market's config asset with five upgrade levels and a pool of special offers.
 * MakeMarket writes both arrays onto the MarketConfig asset. Level and Offer are shorthand
 * builders: every level gets the same artifact chance, and every regular offer gets the same
 * amount range, step and score.
 */
using UnityEngine;

namespace Host
{
    /// <summary>The market: five levels of regular offers (resources bought for suffering; each level up upgrades the market) and a few special offers.</summary>
    public static partial class Assets
    {
        public static MarketConfig MarketConfig;

        static void MakeMarket()
        {
            MarketConfig = SceneKit.Asset<MarketConfig>("MarketConfig");
            // Each level lists as many regular offers as the market card has rows (3).
            MarketConfig.Levels = new[]
            {
                Level(5, 60, Offer(ResourceType.COAL, 10, 2), Offer(ResourceType.METAL, 5, 3), Offer(ResourceType.WATER, 5, 1)),
                Level(20, 30, Offer(ResourceType.COAL, 10, 2), Offer(ResourceType.METAL, 10, 3), Offer(ResourceType.MUSHROOMS, 10, 1)),
                Level(50, 60, Offer(ResourceType.STEEL, 5, 5), Offer(ResourceType.WATER, 10, 1), Offer(ResourceType.MUSHROOMS, 20, 1)),
                Level(80, 60, Offer(ResourceType.STEEL, 10, 5), Offer(ResourceType.COAL, 20, 2), Offer(ResourceType.METAL, 20, 3)),
                Level(100, 60, Offer(ResourceType.STEEL, 20, 5), Offer(ResourceType.COAL, 20, 2), Offer(ResourceType.METAL, 20, 3)),
            };
            // Special offers are priced for the whole batch, so 10 steel cost 40 in total, against
            // 5 each in the regular steel offers. MinLevel 2 puts the Pickaxe artifact and the
            // vodka at a higher level than the other three.
            MarketConfig.SpecialOffers = new[]
            {
                new MarketConfig.SpecialOffer { Resource = ResourceType.BLUE_CRYSTALS, MinLevel = 1, Amount = 5, TotalCost = 50, Score = 10 },
                new MarketConfig.SpecialOffer { Resource = ResourceType.GREEN_CRYSTAL, MinLevel = 1, Amount = 5, TotalCost = 50, Score = 10 },
                new MarketConfig.SpecialOffer { Resource = ResourceType.STEEL, MinLevel = 1, Amount = 10, TotalCost = 40, Score = 10 },
                new MarketConfig.SpecialOffer { Artifact = Pickaxe, MinLevel = 2, Amount = 1, TotalCost = 100, Score = 20 },
                new MarketConfig.SpecialOffer { Resource = ResourceType.VODKA, MinLevel = 2, Amount = 5, TotalCost = 30, Score = 10 },
            };
        }

        /// <summary>
        /// Every level gets a 0.1 artifact chance, and only the level-up score, the special-offer
        /// reload time and the offers differ. The scores rise 5, 20, 50, 80, 100, and the reload
        /// time is 60 s except 30 s at the second level.
        /// </summary>
        static MarketConfig.LevelData Level(int score, int reloadSeconds, params MarketConfig.RegularOffer[] offers) =>
            new MarketConfig.LevelData { LevelUpScore = score, SecondsToReloadSpecialOffers = reloadSeconds, RegularOffers = offers, ChanceForArtifact = 0.1f };

        /// <summary>
        /// A regular offer sells 1 to max units, in steps of 1, at a fixed price each, and scores
        /// 1. The first level's coal offer gives up to 10 coal, so 10 coal cost 10 × 2 = 20.
        /// </summary>
        static MarketConfig.RegularOffer Offer(ResourceType resource, int max, int costPerOne) =>
            new MarketConfig.RegularOffer { Resource = resource, MinAmount = 1, MaxAmount = max, AmountStep = 1, CostPerOne = costPerOne, Score = 1 };
    }
}
