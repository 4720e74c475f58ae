/*
 * When its GameObject is destroyed, clears global state that would otherwise outlive the scene:
 * all DOTween tweens and their cache, then the static ComponentCache store for each type listed
 * below.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;

public class OnSceneExit : MonoBehaviour
{
    void OnDestroy()
    {
        DOTween.Clear();
        DOTween.ClearCachedTweens();
        DOTween.KillAll();
        // Also callable from the inspector context menu. Only the types listed here are cleared,
        // so a cached type left off this list keeps its entries across scenes.
        ClearComponentsCache();
    }
    [ContextMenu("Clear Cache")]
    public void ClearComponentsCache()
    {
        ComponentCache<Camera>.ClearCache();
        ComponentCache<TextMeshPro>.ClearCache();
        ComponentCache<TextMeshProUGUI>.ClearCache();
        ComponentCache<SimpleProgressBar>.ClearCache();
        ComponentCache<BaseConstructionPanel>.ClearCache();
        ComponentCache<Character>.ClearCache();
        ComponentCache<CharacterStateController>.ClearCache();
        ComponentCache<ScaledNotificationItem>.ClearCache();
        ComponentCache<ConstructionUpgradeFX>.ClearCache();
        ComponentCache<SpriteRenderer>.ClearCache();
        ComponentCache<ExecutionExtraEffectPlayer>.ClearCache();
        ComponentCache<BuildingWarningSprite>.ClearCache();
        ComponentCache<Animator>.ClearCache();
        ComponentCache<Tilemap>.ClearCache();
        ComponentCache<GameObjectInfo>.ClearCache();
        ComponentCache<GridInformation>.ClearCache();
        ComponentCache<ConstructionObject>.ClearCache();
        ComponentCache<Grid>.ClearCache();
        ComponentCache<ICharacterSex>.ClearCache();
    }
}
