/*
 * Base asset for artifact effects. ArtifactsController calls StartEffect when an artifact is used,
 * UpdateEffect on each unpaused frame while it is active, and EndEffect when its time runs out or
 * it is removed. It calls TakeArtifactEffect when the artifact is picked up from the map. The base
 * start and end drive the screen tint through the controller and, while construction 1105 exists,
 * change the Blood trait of characters. Subclasses override the hooks and call base to keep that
 * shared behaviour.
 */
using UnityEngine;

public class ArtifactEffect : ScriptableObject
{
    public virtual Type EffectType => Type.GoldenScarab;
    /// <summary>
    /// Resolved through the global container on each access, not cached.
    /// </summary>
    protected ArtifactsController artifactsController => GlobalDataContainer.It.ArtifactsController;

    [Header("Visual")]
    public float VisualSpeedMultiplierX;
    public float VisualSpeedMultiplierY;
    public Color VisualColor;

    public virtual void TakeArtifactEffect(Artifact artifact)
    {
    }

    public virtual void StartEffect(Artifact artifact)
    {
        StartVisualEffect(artifact);
    }

    public void StartVisualEffect(Artifact artiact)
    {
        artifactsController.RunVisualEffect(VisualSpeedMultiplierX, VisualSpeedMultiplierY, VisualColor);
        // Only while construction 1105 exists, each character with a Blood trait gets it raised by
        // half, truncated. For example, 30 becomes 30 + 15 = 45, and 7 becomes 7 + 3 = 10.
        if (GlobalDataContainer.It.constrMgr.getConstructionByID(1105) != null)
        {
            var characters = GlobalDataContainer.It.charsMgr.characters;
            if (characters != null)
            {
                for (int i = 0; i < characters.Count; i++)
                {
                    var bloodTraitId = characters[i].characterTraits.hasTrait("Blood");
                    if (bloodTraitId != -1)
                    {
                        int traitValue = characters[i].characterTraits.traitsValue[bloodTraitId];
                        int value = (int)(traitValue * 0.5f);
                        traitValue = traitValue + value;
                        characters[i].characterTraits.changeTraitValue(bloodTraitId, traitValue);
                    }
                }
            }
        }
    }

    public virtual void UpdateEffect(Artifact artifact, float dt)
    {
    }

    public virtual void EndEffect(Artifact artifact)
    {
        artifactsController.StopVisualEffect();
        var ewaConstruction = GlobalDataContainer.It.constrMgr.getConstructionByID(1105);
        // Set once the first Blood character with EwaEatenApples above zero is handled, so
        // UpdateEwaEffect(false) runs for only that one character.
        bool isFirst = false;

        if (ewaConstruction != null)
        {
            var characters = GlobalDataContainer.It.charsMgr.characters;
            if (characters != null)
            {
                for (int i = 0; i < characters.Count; i++)
                {
                    var bloodTraitId = characters[i].characterTraits.hasTrait("Blood");
                    if (bloodTraitId != -1)
                    {
                        if(!isFirst && characters[i].EwaEatenApples > 0)
                        {
                            isFirst = true;
                            characters[i].characterTraits.changeTraitValue(bloodTraitId, 100);
                            characters[i].UpdateEwaEffect(false);
                        }

                        // Every Blood character, including the one handled above, ends with the
                        // trait at 100.
                        characters[i].characterTraits.changeTraitValue(bloodTraitId, 100);
                    }
                }
            }
        }
    }
    
    public enum Type
    {
        GoldenScarab = 0,         
        GraalOfBitterness = 1,    
        PandorasBox = 2,          
        ScullOfChronos = 3,       
        TheTrunkOfConfusion = 4,  
        FatMan = 5,               
        SiberianUshanka = 6,      
        Seed = 7,
        Pickaxe, 
        WreckingBall,
        DagonFigurine,
        RunScenarioAction,
        CardsDeck
    }
}
