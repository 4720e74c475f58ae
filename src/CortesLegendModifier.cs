/*
 * Every _TimeToUpdate seconds, turns suffering accumulated on the owner into a random reward and
 * refreshes which constructions lie inside the owner's aura. At most one reward is paid per tick,
 * even if CortesSufferingSum covers several. GiveReward draws an artifact, blue crystals or green
 * crystals. It falls back to crystals alone when no ARTIFACTS building exists or no eligible
 * artifact is left.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ZalvaTor.HellArchitect.Map.Overlays;
using ZalvaTor.HellArchitect;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/CortesLegendModifier")]
public class CortesLegendModifier : LegendModifier
{
    [SerializeField]
    private float _TimeToUpdate;

    [SerializeField]
    private int _SufferingToReward;

    private float _Time = 0f;
    
    public override void onUpdate(float deltaTime, Character ch)
    {
        _Time -= deltaTime;
        if (_Time <= 0f)
        {
            _Time = _TimeToUpdate;
            //main part
            if (ch.CortesSufferingSum >= _SufferingToReward)
            {
                // Subtracting rather than zeroing keeps the excess. With _SufferingToReward 100
                // and a sum of 250, one reward is paid now and 150 carries over to later ticks.
                ch.CortesSufferingSum -= _SufferingToReward;
                GiveReward();
            }
            //aura
            var cons = GlobalDataContainer.It.constrMgr;            
            var posList = ZalvaTor.HellArchitect.Map.Overlays.LegendsOverlay.getAuraPositions(null, ch.MapPositionX, ch.MapPositionY,ch.MapPositionX,ch.MapPositionY,auraRange, null);                       
            var map = GlobalDataContainer.It.mapInfo.map;
            var constructions = cons.constructions;
            for (int i = 0; i < constructions.Count; i++)
            {
                // All flags are cleared before flagging. Unlike the Cain aura, every construction
                // in range gets the flag, whatever its role.
                constructions[i].IsInCortesAura = false;
            }            
            for (int i = 0; i < posList.Count; i++)
            {
                if (map.GetCellAt((int)posList[i].x, (int)posList[i].y).hasConstruction())
                {
                    var constr = cons.getConstructionByPos(posList[i]);
                    if (constr != null)
                    {                        
                        constr.IsInCortesAura = true;
                    }
                }
            }
        }
        
    }

    public void GiveReward()
    {
        bool artifactAvailable = true;
        // Artifacts are considered only when at least one construction with the ARTIFACTS role
        // exists.
        List<ConstructionObject> tiles = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.ARTIFACTS);
        ArtifactData artifact = null;
        if (tiles != null && tiles.Count > 0)
        {
            var artifactsAvailable = GlobalDataContainer.It.ArtifactsController.GetNotOwnedArtifacts();

            for (int i = 0; i < artifactsAvailable.Count; i++)
            {
                if (GlobalDataContainer.It.marketController.IsArtifactInSpecialOffer(artifactsAvailable[i]))
                {
                    // The list from GetNotOwnedArtifacts is pruned of artifacts that are in a
                    // market special offer. The i-- keeps the loop from skipping the element that
                    // shifts into slot i.
                    artifactsAvailable.RemoveAt(i);
                    i--;
                }
            }            

            artifactAvailable = artifactsAvailable.Count > 0;
            if (artifactsAvailable.Count > 0)
            {
                artifact = artifactsAvailable[Random.Range(0, artifactsAvailable.Count)];
            }
        }
        else
        {
            artifactAvailable = false;
        }
            
        // A single random value picks the reward branch.
        float r = Random.value;
        if (artifactAvailable)
        {
            // With an artifact available, r below 0.25 gives the artifact, r below 0.625 (0.5 +
            // 0.125) gives 10 blue crystals, and the rest gives 10 green. The shares are 25%,
            // 37.5% and 37.5%.
            if (r < 0.25f)
            {
                GlobalDataContainer.It.ArtifactsController.AddArtifact(artifact.ID);//artifact
            }
            else if (r < 0.5f + 0.25f * 0.5f)
            {
                GlobalDataContainer.It.resourcesControl.addResource(10, ResourceType.BLUE_CRYSTALS);
            }
            else
            {
                GlobalDataContainer.It.resourcesControl.addResource(10, ResourceType.GREEN_CRYSTAL);//green
            }
        }
        else
        {
            // Without an artifact, blue and green crystals split evenly at 0.5.
            if (r < 0.5f)
            {
                GlobalDataContainer.It.resourcesControl.addResource(10, ResourceType.BLUE_CRYSTALS);
            }
            else
            {
                GlobalDataContainer.It.resourcesControl.addResource(10, ResourceType.GREEN_CRYSTAL);
            }
        }         
    }
}
