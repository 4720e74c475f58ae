/*
 * Shows a demon either set down at once when a game loads, through the FastLand trigger, or,
 * during gameplay, flown in. The flight waits 2 seconds, then moves in a straight line from start
 * to end, facing the travel direction, and triggers Land on arrival.
 */
using UnityEngine;

public class EvaDemon : MonoBehaviour
{
   [SerializeField] 
   private Animator _Animator;
   
   private float _WaitOffset;
   private bool _RunFly;

   private bool _Fly;
   private float _FlyTime;

   private Vector2 _StartPos;
   private Vector2 _EndPos;
   
   
   public void RunFromLoad(Vector2 pos)
   {
      transform.position = pos;
      _Animator.SetTrigger("FastLand");
   }
   
   public void RunFromGameplay(Vector2 startPos, Vector2 finalPos)
   {
      _StartPos = startPos;
      _EndPos = finalPos;
      
      transform.position = startPos;
      _Animator.SetTrigger("Fly");
      _RunFly = true;   
   }
    
   // Update is called once per frame
   void Update()
   {
      if (_Fly)
      {
         // Dividing by the distance gives a speed of one unit per second, so a distance of 4 takes
         // 4 seconds. Progress freezes while the game is paused.
         _FlyTime += (GlobalDataContainer.It.timeController.isPaused ? 0 : 1) *  Time.deltaTime *
                     (1f / Vector2.Distance(_StartPos, _EndPos));
         transform.position = Vector2.Lerp(_StartPos, _EndPos, _FlyTime);
         transform.localScale =
            new Vector3(_StartPos.x - _EndPos.x < 0 ? 1 : -1, 1, 1);
         if (_FlyTime >= 1)
         {
            transform.position = _EndPos;
            _Fly = false;
            _Animator.SetTrigger("Land");
         }
     }
     else if(_RunFly)
      {
         // This delay counts real frame time even while the game is paused.
         _WaitOffset += Time.deltaTime;
         if (_WaitOffset > 2)
         {
            _RunFly = false;
            _Fly = true;
            _FlyTime = 0;
         }
      }
   }
}
