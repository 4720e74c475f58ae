/*
 * Random-event action that picks an artifact when the event description is prepared and grants it
 * when the action is entered. PrepareRandomEventDesc collects the artifacts the player does not
 * own and that are not in a special market offer, picks one at random, and writes its name into
 * the description. OnEnter then adds that stored artifact, so the description must be prepared
 * first for anything to be granted.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RandomEvents/Actions/AddRandomArtifactAction", fileName = "AddRandomArtifact Action")]
public class RandomEventAction_AddRandomArtifact : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "Gives random resource";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    /// <summary>
    /// Not serialized, so the pick lives only in memory between PrepareRandomEventDesc and OnEnter.
    /// </summary>
    [System.NonSerialized]
    ArtifactData _Artifact;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        if (_Artifact != null)
            GlobalDataContainer.It.ArtifactsController.AddArtifact(_Artifact.ID);
    }

    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        sprite = null;
        ArtifactData[] allArtifactDatas = GlobalDataContainer.It.ArtifactsController.DataSO.GetArtifacts();
        List<ArtifactData> possibleArtifacts = new List<ArtifactData>();
        ArtifactsController artifactsController = GlobalDataContainer.It.ArtifactsController;
        MarketController  marketController = GlobalDataContainer.It.marketController;
        //dla wszystkich artefaktów, które nie są w specjalnych ofertach i nie są jeszcze posiadane przez gracza, wylosuj jeden z nich.
        for (int i = 0; i < allArtifactDatas.Length; i++)
        {
            if (!artifactsController.HasArtifact(allArtifactDatas[i].ID) && !marketController.IsArtifactInSpecialOffer(allArtifactDatas[i]))
            {
                possibleArtifacts.Add(allArtifactDatas[i]);
            }
        }
        // When no candidate exists, no artifact is chosen and _Artifact is null.
        if (possibleArtifacts.Count>0)
        {
            // Random.Range with int arguments excludes the upper bound, so the index stays within
            // 0 to Count-1.
            _Artifact = possibleArtifacts[UnityEngine.Random.Range(0, possibleArtifacts.Count)];
        }
        else
        {
            _Artifact = null;
        }
        string tempString = _Artifact != null ? _Artifact.Name.getText() : "";
        return desc.Replace("[ARTIFACT NAME]", tempString);
    }    
}
