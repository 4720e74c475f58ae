/*
 * Creates one plain sprite object per prepared element of each group, under a shared parent and
 * with a shared material.
 */
using UnityEngine;

public class SpriteMapGroupsController : BaseObject
{
    public MapRandomSpriteGroup[] groups;
    public Transform parent;

    public Material material;
    
    public override void init()
    {
        base.init();
        foreach (var group in groups)
        {
            addGroup(group);
        }
    }

    void addGroup(MapRandomSpriteGroup group)
    {
        // Only the first addedElements entries of randomizedPositions are used.
        for (var i = 0; i < group.addedElements; i++)
        {
            addSprite(group.randomizedPositions[i]);
        }
    }

    void addSprite(MapRandomSpriteGroup.SpriteGroupElement element)
    {
        var obj = new GameObject("RandomSpriteFromGroup");
        var tr = obj.GetComponent<Transform>();
        tr.SetParent(parent);
        tr.localPosition = Vector3.zero;
        // The world position is set after parenting, so the element's pos is a world coordinate
        // wherever the parent sits.
        tr.position = element.pos;
        // Scale is uniform on all three axes.
        tr.localScale = new Vector3(element.scale, element.scale, element.scale);
        var sr = obj.AddComponent<SpriteRenderer>();
        sr.sprite = element.spr;
        sr.sortingOrder = element.renderOrder;
        sr.material = material;
    }
}
