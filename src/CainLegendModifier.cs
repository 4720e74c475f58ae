/*
 * Once per second, clears the Cain aura flag on every construction, then sets it again on
 * production buildings standing on cells inside the owner's aura.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Overlays;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/CainLegendModifier")]
public class CainLegendModifier: LegendModifier
{
    private float _Time = 0f;
    
    public override void onUpdate(float deltaTime, Character ch)
    {
        _Time += deltaTime;
        if (_Time >= 1f)
        {
            _Time = 0f;
            var cons = GlobalDataContainer.It.constrMgr;
            // The owner's position is passed as both corners, together with auraRange. The
            // returned positions are used as map cell coordinates.
            var posList = ZalvaTor.HellArchitect.Map.Overlays.LegendsOverlay.getAuraPositions(null, ch.MapPositionX, ch.MapPositionY, ch.MapPositionX, ch.MapPositionY, auraRange, null);
            var map = GlobalDataContainer.It.mapInfo.map;
            var constructions = cons.constructions;
            // Clearing first drops the flag from buildings that are no longer in range. Each
            // instance clears every construction, including flags set by other instances.
            for (int i = 0; i < constructions.Count; i++)
            {
                constructions[i].IsInCainAura = false;
            }
            for (int i = 0; i < posList.Count; i++)
            {
                if (map.GetCellAt((int)posList[i].x, (int)posList[i].y).hasConstruction())
                {
                    var constr = cons.getConstructionByPos(posList[i]);
                    if (constr != null)
                    {
                        // Only constructions with the PRODUCTION role are flagged.
                        if (constr.construct.role == BaseConstruction.BuildingRole.PRODUCTION)
                        {
                            constr.IsInCainAura = true;
                        }
                    }
                }
            }
        }
        
    }


}
