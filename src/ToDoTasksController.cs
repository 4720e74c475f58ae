/*
 * Empty subclass of BaseObject; all of its behaviour comes from the base class.
 */
using UnityEngine;
using ZalvaTor;

public class ToDoTasksController : BaseObject
{
}
