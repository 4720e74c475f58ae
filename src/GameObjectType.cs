/*
 * Asset tagging an object as default, character or construction.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/GameObjectType")]
public class GameObjectType : ScriptableObject {
    public enum ObjectType { OT_DEFAULT, OT_CHARACTER, OT_CONSTRUCTION };

    public ObjectType type;
}
