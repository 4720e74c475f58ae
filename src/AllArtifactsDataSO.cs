/*
 * Holds the inspector-filled array of every ArtifactData asset and returns it whole or looks one
 * entry up by ID.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/All Artifact Data Collection")]
public class AllArtifactsDataSO : ScriptableObject
{
    [SerializeField] private ArtifactData[] _allArtifacts = new ArtifactData[0];

    public ArtifactData[] GetArtifacts()
    {
        return _allArtifacts;
    }

    /// <summary>
    /// Linear scan that returns the first entry with a matching ID, or null when none matches.
    /// </summary>
    public ArtifactData GetArtifactByID(int id)
    {
        foreach(ArtifactData artifacts in _allArtifacts)
        {
            if(artifacts.ID == id)
            {
                return artifacts;
            }
        }
        return null;
    }
}
