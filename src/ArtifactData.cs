/*
 * Designer-authored artifact definition: ID, localized name and description, icon, durability,
 * cost and the effect asset. As a notifier it has no follow target, uses its current localized
 * name, and sits at a fixed position of (50, 50).
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/ArtifactData")]
public class ArtifactData : ScriptableObject, INotifier
{
    public int ID;
    public ObjectLocalizedText Name;
    public ObjectLocalizedText Desc;
    public Sprite Icon;
    [Range(0f, 1000f)]
    public int Durability;
    [Range(0f, 100f)]
    public int CostPerSecond;
    public ArtifactEffect Effect;
    public bool Usable;
    public bool RestoreDurabilityAfterUse;

    public Transform GetFollowTransform()
    {
        return null;
    }
    public string GetNotificationDisplayName()
    {
        Name.updateText();
        return Name.getText();
    }

    public Vector2 GetNotificationPosition()
    {
        return new Vector2(50, 50);
    }
}
