/*
 * Holds ten boolean feature flags, indexed by FeatureFlag value, plus a needs multiplier. After
 * every change, slot 0 is copied to ScreenInvertProcessor.UseInvert. Only Set fires
 * OnFeatureFlagSet; the Toggle methods update silently.
 */
using System;
using UnityEngine;

public class FeaturesFlagsController
{
  private bool[] _Flags = new bool[10];

  private float _NeedsMultiplier = 1.0f;

  public float InvertInputDeltaOrNot(float value)
  {
    return value * (Get(FeatureFlag.InvertInput) ? -1f : 1f);
  }

  public Vector2 InvertInputDeltaOrNot(Vector2 value)
  {
    return value * (Get(FeatureFlag.InvertInput) ? -1f : 1f);
  }

  public Vector2 InvertScreenPositionOrNot(Vector2 pos)
  {
    if (!Get(FeatureFlag.InvertInput))
      return pos;

    // Mirrors the position through the screen centre. For example, on a 1920×1080 screen, (100,
    // 200) becomes (1820, 880).
    return new Vector2(Screen.width - pos.x, Screen.height - pos.y);
  }

  private void UpdateInvert()
  {
    ScreenInvertProcessor.UseInvert = _Flags != null && _Flags[0];
  }

  public bool Get(FeatureFlag flag)
  {
    return _Flags[(int)flag];
  }

  public void Set(FeatureFlag flag, bool value)
  {
    _Flags[(int)flag] = value;
    UpdateInvert();

    OnFeatureFlagSet(flag, value);
  }

  public void ToggleOn(FeatureFlag flag) { _Flags[(int)flag] = true; UpdateInvert(); }
  public void ToggleOff(FeatureFlag flag) { _Flags[(int)flag] = false; UpdateInvert(); }
  public void Toggle(FeatureFlag flag) { _Flags[(int)flag] = !_Flags[(int)flag]; UpdateInvert(); }

  public void Load(bool[] flags, float needsMultiplier)
  {
    if (flags != null)
      for (int i = 0; i < flags.Length; i++)
        _Flags[i] = flags[i];

    _NeedsMultiplier = needsMultiplier;

    UpdateInvert();
  }

  /// <summary>
  /// Returns the live array rather than a copy, so later flag changes show up in the returned
  /// value.
  /// </summary>
  public bool[] Save()
  {
    return _Flags;
  }

  public void SetNeedsMultiplier(float value)
  {
    _NeedsMultiplier = value;
  }

  /// <summary>
  /// The stored multiplier applies only while its flag is on; otherwise this returns 1.
  /// </summary>
  public float GetNeedsMultiplier()
  {
    if (Get(FeatureFlag.UseScenarioActionNeedsMultiplier))
      return _NeedsMultiplier;
    else
      return 1f;
  }

  public Action<FeatureFlag, bool> OnFeatureFlagSet = (a, b) => { };
}
