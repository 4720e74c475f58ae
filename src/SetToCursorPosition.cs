/*
 * Moves this object to the mouse position every frame and hides the system cursor in Awake.
 * Outside the main menu, the screen-space mouse position becomes the transform position directly.
 * In the main menu, the position is converted to world space through the main camera, the offset
 * since the last frame is logged, and the last position is updated.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.InputSystem;

public class SetToCursorPosition : BaseComponentCacheBehaviour
{
    public bool mainMenu;
    private Vector3 lastPos = new Vector3(-1,-1,10);
    
    [DllImport("user32.dll")]
     public static extern bool SetCursorPos(int X, int Y);

     protected virtual void Awake()
     {
         Cursor.visible = false;
         lastPos = Mouse.current.position.ReadValue();
     }

     void Update()
     {
         if (!mainMenu)
         {
             Vector3 vector2 = Mouse.current.position.ReadValue();

             transformCached.position = vector2;
         
             vector2.z = 10f;
             var mouseDir = vector2 - lastPos;
         }
         else
         {
             Vector3 vector2 = Mouse.current.position.ReadValue();
             // For ScreenToWorldPoint, z is the distance in front of the camera, so the object
             // sits 10 world units from the main camera.
             vector2.z = 10f;
             var mouseDir = vector2 - lastPos;
             
             Debug.Log("Offset is: "+mouseDir);
             transformCached.position = Camera.main.ScreenToWorldPoint(vector2);
             lastPos = vector2;

         }
     }
}
