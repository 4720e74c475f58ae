/*
 * Restores normal time speed when this object starts, undoing a pause or slow motion.
 */
using UnityEngine;

public class TimeScaleResetter : MonoBehaviour
{
	private void Start()
	{
		Time.timeScale = 1;
	}
}
