/*
 * A scene component deriving from BaseObject, with no members of its own.
 */
using UnityEngine;

public class CustomTasksController : BaseObject{

}
