/*
 * Lets the character that carries the "Ewa" modifier eat this apple once it comes within 2 units.
 * On contact it increments the character's eaten-apple count, updates the counter display and the
 * character's effect, and queues this object's construction for removal. _Used stops any further
 * counting while removal is pending.
 */
using UnityEngine;

public class EvaApple : MonoBehaviour
{
    private static Vector3 _Offset = new Vector3(0, 0, 0);
    
    private float _Time;
    private bool _Used;

    public EveCounter eveCounter;

    public Character _EvaChar;

    /// <summary>
    /// Re-resolves the character when the cached one is null or in limbo. It takes the first match
    /// in the character list and can still return null.
    /// </summary>
    public Character EvaChar
    {
        get
        {
            if (_EvaChar == null || _EvaChar.IsInLimbo)
            {
                var iterator = GlobalDataContainer.It.charsMgr;
                for (int i = 0; i < iterator.characters.Count; i++)
                {
                    if (iterator.characters[i].modifiers.hasModifier("Ewa"))
                    {
                        _EvaChar = iterator.characters[i];
                        break;
                    }
                }
            }

            return _EvaChar;
        }
    }
    void Start()
    {
        gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        eveCounter = FindObjectOfType<EveCounter>();
    }

    // Update is called once per frame
    void Update()
    {
        _Time -= Time.deltaTime;
        if (_Time <= 0 && !_Used && EvaChar != null)
        {
            if (Vector2.Distance(transform.position + _Offset,
                    EvaChar.stateController.animControl.transform.position) < 2)
            {
                EvaChar.EwaEatenApples++;
                // Without a counter in the scene, the object is destroyed directly. Destroy takes
                // effect at the end of the frame, so the lines below still run.
                if (eveCounter != null)
                {
                    eveCounter.UpdateCounter(EvaChar.EwaEatenApples);
                }
                else
                {
                    Destroy(gameObject);
                }
                
                EvaChar.UpdateEwaEffect(true);
                var constr = GetComponent<ConstructionObject>();
                GlobalDataContainer.It.constrMgr.QueueConstructionForRemove(constr);
                _Used = true;
            }
        }
    }
}
