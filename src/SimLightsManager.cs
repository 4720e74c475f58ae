/*
 * Attaches an instance of a light prefab to every character and keeps the instances so they can be
 * removed together. The next-sinner text is hidden while lights are on and shown again on removal.
 * The first instance to wake registers itself in GlobalDataContainer, later characters get a light
 * through AddLightToSim only while lights are on, and Save and Load carry just that on/off flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimLightsManager : MonoBehaviour
{
    [SerializeField] private GameObject _lightsPrefab;
    [SerializeField] private Vector3 _lightsPosition = Vector3.zero;
    private List<GameObject> _lightsAdded = new List<GameObject>();
    private bool _isLightAdded = false;

    public bool SinnerLightsAdded => _isLightAdded;

    public GameObject LightsPrefab
    {
        get => _lightsPrefab;
        set => _lightsPrefab = value;
    }

    public Vector3 LightsPosition 
    {
        get => _lightsPosition;
        set => _lightsPosition = value;
    }

    private void Awake()
    {
        if (GlobalDataContainer.It.SimLightsManager == null)
        {
            GlobalDataContainer.It.SimLightsManager = this;
        }
    }

    public void AddLightsToSims()
    {
        // Existing instances make this a no-op; with no characters the list stays empty but the
        // flag is still set.
        if (_lightsAdded.Count > 0) return;

        foreach (Character sinner in GlobalDataContainer.It.charsMgr.characters)
        {
            GameObject simLightsInstance = Instantiate(_lightsPrefab, sinner.transform);
            simLightsInstance.transform.localPosition = _lightsPosition;
            _lightsAdded.Add(simLightsInstance);
        }
        GlobalDataContainer.It.charsInstancer.DisplayNextSinnerText(false);
        _isLightAdded = true;
    }

    public void AddLightToSim(Character characterToGetLight)
    {
        // Lights off means late characters get none; they get one when AddLightsToSims runs again.
        if (!_isLightAdded) return;

        var simLightsInstance = Instantiate(_lightsPrefab, characterToGetLight.transform);
        simLightsInstance.transform.localPosition = _lightsPosition;
        _lightsAdded.Add(simLightsInstance);
    }

    public void RemoveLightsFromSims()
    {
        while (_lightsAdded.Count > 0)
        {
            // Unity destroys the object at the end of the frame, but the reference leaves the list
            // at once.
            Destroy(_lightsAdded[0]);
            _lightsAdded.RemoveAt(0);
        }
        GlobalDataContainer.It.charsInstancer.DisplayNextSinnerText(true);
        _lightsAdded.Clear();
        _isLightAdded = false;
    }

    public bool Save()
    {
        return _isLightAdded;   
    }

    public void Load(bool isActive)
    {
        // Tracks the previous flag so a false load removes only lights that were on; a true load
        // with instances present adds nothing, as AddLightsToSims returns early.
        bool wasLightAdded = _isLightAdded;
        _isLightAdded = isActive;
        if (_isLightAdded)
        {
            AddLightsToSims();
        }
        else if (wasLightAdded)
        {
            RemoveLightsFromSims();
        }
    }
}
