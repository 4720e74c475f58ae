/*
 * Picks a decoration for the new-decoration random event, preferring ones the player has not built
 * yet, and fills the event text, sprite and controller fields for it. PrepareRandomEventDesc
 * stores the chosen index in _Constr, and OnEnter later reads that index to record the
 * construction ID along with a 600 timer, so the two must run in that order.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Add RunNewDeco Action", menuName = "RandomEvents/Actions/RunNewDeco")]
public class RandomEventAction_RunNewDeco : ScenarioAction
{
    [System.NonSerialized] private int _Constr;
    public SpriteConstruction[] _Possible;
    /// <summary>
    /// Parallel to _Possible: the sprite at each index belongs to the construction at the same
    /// index.
    /// </summary>
    public Sprite[] _Sprites;

    public override string GetElementDescription()
    {
        return "RunNewDeco";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.hellProgressController.RandomEventsNewDecoTime = 600;
        GlobalDataContainer.It.hellProgressController.RandomEventsNewDecoID = _Possible[_Constr].constructionID;
    }

    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        _ = GlobalDataContainer.It.mainSettings.AllBuildings.buildings[0].constructions[0].constructions;

        ConstructionsManager manager = GlobalDataContainer.It.constrMgr;

        System.Collections.Generic.List<int> constrCount = new System.Collections.Generic.List<int>();

        // Example: with three candidates where only index 1 is built, constrCount becomes {0, 2},
        // and the integer roll of 0 or 1 picks index 0 or 2.
        for( int i = 0; i < _Possible.Length; i++ )
        {
            if( manager.getConstructedCount( _Possible[i] ) == 0 )
            {
                constrCount.Add( i );
            }
        }

        // If every candidate is already built, any candidate may be picked.
        if( constrCount.Count == 0 )
        {
            for( int i = 0; i < _Possible.Length; i++ )
            {
                constrCount.Add( i );
            }
        }
        // _Possible must not be empty, since an empty list leaves no index to pick.
        _Constr = constrCount[ Random.Range( 0, constrCount.Count ) ];
        sprite = _Sprites[ _Constr ];

        GlobalDataContainer.It.RandomEventCtrl.main = 9;
        GlobalDataContainer.It.RandomEventCtrl.detail = 22 + _Constr;
        GlobalDataContainer.It.RandomEventCtrl.sinName = _Possible[ _Constr ].desc.buildingName.getText();

        return desc.Replace( "[DECORATION NAME]", GlobalDataContainer.It.RandomEventCtrl.sinName );
    }
}
