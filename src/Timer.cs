/*
 * Static wrappers over Unity's Time values, plus helpers that scale a per-second rate by the frame
 * or fixed step.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	public static float deltaTime { get { return Time.deltaTime; } }
	public static float time { get { return Time.time; } }
	public static float fixedDeltaTime { get { return Time.fixedDeltaTime; } }
	public static float TimeScale { get { return Time.timeScale; } }

	/// <summary>
	/// Example: a rate of 5 per second with a deltaTime of 0.02 gives 0.1 this frame.
	/// </summary>
	public static float computeFloat(float in_)
	{
		return in_ * deltaTime;
	}

	public static float computeFixedFloat(float in_)
	{
		return in_ * fixedDeltaTime;
	}
}
