/*
 * Keeps decoration overlays in step with decoration buildings and turns them into a per-character
 * score on every fixed tick. Blueprint events hook each decoration, so finishing construction adds
 * an overlay group and records the object in overlayObjects, and starting deconstruction removes
 * the overlay. computeDecorationsFor walks overlays and overlayObjects by the same index, so both
 * lists must be appended in the same order. Each character's DecoPoints and DecoPointsAmount are
 * recomputed from scratch on every tick, whether or not the overlay is shown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public class DecorationsOverlaysController : GenericOverlayController<ConstructionObject>
    {
        private ConstructionsManager mgrConstr;

        public override void init()
        {
            mgrConstr = GlobalDataContainer.It.constrMgr;
            mgrConstr.OnAddConstructionBlueprint += onConstructionBlueprintAdded;

            base.init();
        }

        protected override List<ConstructionObject> getCurrentMapObjects()
        {
            return mgrConstr.getConstructionByRole(BaseConstruction.BuildingRole.DECORATION);
        }

        protected override CharacterModifier getModifier()
        {
            return GlobalDataContainer.It.mainSettings.modifiersData.inDecoration;
        }

        public override void onFixedUpdate(float fixedDelta)
        {
            base.onFixedUpdate(fixedDelta);

            CharactersManager mgrChars = GlobalDataContainer.It.charsMgr;

            Character ch = null;
            for (int i = 0; i < mgrChars.characters.Count; i++)
            {
                ch = mgrChars.characters[i];

                int amount;
                ch.DecoPoints = computeDecorationsFor(ch, out amount);
                ch.DecoPointsAmount = amount;
            }
        }

        private void onConstructionBlueprintAdded(ConstructionObject construction)
        {
            // Only decoration-role constructions are hooked; any other blueprint is ignored.
            if(IsInOverlayType(construction))
                RegisterObject(construction);
        }

        private void RegisterObject(ConstructionObject construction)
        {
            construction.OnConstructionEnded += onConstructionEnded;
            construction.OnDeconstructionStarted += onDeconstructionStarted;
        }
        private void UnregisterObject(ConstructionObject construction)
        {
            construction.OnConstructionEnded -= onConstructionEnded;
            construction.OnDeconstructionStarted -= onDeconstructionStarted;
        }

        private void onConstructionEnded(ConstructionObject construction)
        {
            // The overlay is appended before the object, which keeps overlays[i] and
            // overlayObjects[i] paired for computeDecorationsFor.
            AddOverlay(construction, construction.construct.constructionName);
            overlayObjects.Add(construction);
        }
        private void onDeconstructionStarted(ConstructionObject construction)
        {
            RemoveOverlay(construction);
        }

        public override void AddOverlay(ConstructionObject obj, string constructionName = "")
        {
            float forRadius = getCurrentDecorationRadius(obj);
            Vector2 offset = obj.construct.centerPoint;

            OverlayTilesGroup otrCurr = GetTilesGroup();
            otrCurr.overlayName = "OverlayTile_Decor_" + obj.name;
            createOverlay(ref otrCurr, obj.gameObject, forRadius, offset, overlaySprite, obj.construct.constructionName);
            // Matches the current visibility, so a group created while overlays are off stays
            // hidden.
            otrCurr.SetShow(overlaysOn);
            overlays.Add(otrCurr);
        }

        protected override bool IsInOverlayType(ConstructionObject construction)
        {
            return construction.construct.role == BaseConstruction.BuildingRole.DECORATION;
        }

        private float getCurrentDecorationRadius(ConstructionObject forObj)
        {
            return forObj.construct.decorationImpactRadius;
        }

        /// <summary>
        /// Sums a falloff of 1 minus distance over radius for each decoration whose group contains
        /// the character. The value is doubled for the decoration whose ID equals
        /// RandomEventsNewDecoID and raised by 10% when CleanTime is above zero. With radius 4 and
        /// distance 1 the base is 0.75, which becomes 1.5 when doubled and 1.65 with the bonus.
        /// amount counts the decorations that gave a non-zero value.
        /// </summary>
        private float computeDecorationsFor(Character ch, out int amount)
        {
            int extPickupItem = GlobalDataContainer.It.hellProgressController.RandomEventsNewDecoID;

            float total = 0;
            amount = 0;
            for (int i = 0; i < overlayObjects.Count; i++)
            {
                // Null entries are skipped but keep their slot, so the index still pairs with
                // overlays.
                if (overlayObjects[i] != null)
                {
                    float res = isCharacterInside(overlays[i], ch, overlayObjects[i]);
                    if(overlayObjects[i].construct.constructionID == extPickupItem)
                    {
                        res *= 2;
                    }
                    total += res * (overlayObjects[i].CleanTime > 0 ? 1.1f : 1.0f);
                    if (res != 0)
                    {
                        amount++;
                    }
                }
            }
            return total;
        }

        private float isCharacterInside(OverlayTilesGroup o, Character ch, ConstructionObject obj)
        {
            Vector2 chPos = new Vector2(ch.MapPositionX, ch.MapPositionY);
            // Returns zero when the character's map cell lies outside the group. Otherwise the
            // distance is measured to the building's transform plus its centerPoint.
            if (o.IsInside(chPos))
            {
                return (1 - Vector2.Distance(chPos, obj.transformCached.position + (Vector3)(obj.construct.centerPoint)) / getCurrentDecorationRadius(obj));
            }
            return 0;
        }
    }
}
