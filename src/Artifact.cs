/*
 * Per-save record of one owned artifact, linked to its ArtifactData by DataID. RemainingTime is
 * the durability left in seconds, and MinTime is the floor at which the current use ends.
 */
using System;
using UnityEngine;

[Serializable]
public class Artifact
{
    [NonSerialized]
    public ArtifactData Data;
    public bool Active;
    
    public float RemainingTime;

    public float MinTime;
    public int DataID;
    public bool IsNew;

    /// <summary>
    /// Rounds seconds to whole minutes, e.g. 90 s gives 2 and 150 s also gives 2, because halves
    /// round to even.
    /// </summary>
    public int RemainingDurabilityInMinutes()
    {
        return Mathf.RoundToInt(RemainingTime / 60f);
    }
    
    public Artifact(ArtifactData data)
    {
        this.Data = data;
        this.DataID = data.ID;
        this.RemainingTime = data.Durability;
    }
}
