/*
 * A technology asset pairs an icon with the ScriptableObject it unlocks. Explicit conversions wrap
 * it in a TechnologyObject, which research nodes use to read the building's localized name and
 * description and to flag the technology available.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.ResearchModule;

namespace ZalvaTor.HellArchitect.Data.Research
{
	[CreateAssetMenu(fileName = "NewUnlockableTech", menuName = "HellArchitect/Research/UnlockableTech")]
	public class Technology : ScriptableObject
	{
		public Sprite Icon;
		public ScriptableObject Data;

		/// <summary>
		/// Each conversion builds a new wrapper, so converting the same asset twice yields two
		/// distinct objects.
		/// </summary>
		public static explicit operator TechnologyObject(Technology tech)
        {
			return new TechnologyObject(tech);
        }
        public static explicit operator Technology(TechnologyObject techObj)
        {
            return techObj._technology;
        }
    }

	public class TechnologyObject : ITechnologyController {

		internal Technology _technology;
		public bool Available;

		public TechnologyObject(Technology tech)
		{ 
			_technology = tech;
		}

		public string GetName()
        {
			// Only BaseConstruction data yields a name, and the buildingName text is refreshed
			// before it is read; other data logs a warning and returns an empty string.
			if(_technology.Data is BaseConstruction construction && construction != null)
			{
				construction.desc.buildingName.updateText();
				return construction.desc.buildingName.getText();
			}
            else
            {
				Debug.LogWarning("construction not found " + _technology.name);
				return "";
			}
		}

		public string GetDescription()
		{
			if (_technology.Data is BaseConstruction construction && construction != null)
			{
				
				return construction.desc.buildingDescriptionInBuildingPaneel.textLocalized.getText();
			}
            else
            {
				Debug.LogWarning("construction not found " + _technology.name);
				return "";
			}
        }

		public Sprite GetIcon()
        {
			return _technology.Icon;

        }

		public bool isTechData(Technology technology)
        {
			return technology.Equals(_technology);
        }

		public void SetAvailable()
        {
			Available = true;
        }

        public bool ContainsData(ScriptableObject construction)
        {
			// Reference comparison against the wrapped asset's Data; the manager uses it to find
			// which node unlocks a construction.
			return _technology.Data == construction;
        }
    }
}
