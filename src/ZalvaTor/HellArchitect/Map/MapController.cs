/*
 * Sets up the map once. It clears listeners on the listed events and computes game settings. It
 * then takes the scenario map and hands it to the global container, the characters manager, the
 * constructions manager and the save system. Next it sets the first sprite glow group, initializes
 * the global container and starts the map; A* is set up only for a new game. Destroying the object
 * ends the map if one was taken.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Hell;

namespace ZalvaTor.HellArchitect.Map
{
    public class MapController : BaseObject
	{
		public GameEvent[] eventsToReset;
		public SaveLoadSystem slSystem;
		public SpriteMapGroupsController spriteGroup;

		MapDataInfo mapInfo;

		public override void init()
		{
			base.init();
			if (!inited)
			{
				for (int i = 0; i < this.eventsToReset.Length; i++)
				{
					this.eventsToReset[i].clearListeners();
				}

				slSystem.computeGameSettings();

				mapInfo = ScenarioConfig.Get().scenarioMap;
				GlobalDataContainer.It.mapInfo = mapInfo;
				GlobalDataContainer.It.charsMgr.mapInfo = mapInfo;
				GlobalDataContainer.It.constrMgr.map = mapInfo;

				slSystem.mapData = mapInfo;

				spriteGroup.groups[0] = ScenarioConfig.Get().spriteGlowGroup;




				GlobalDataContainer.It.init();
				
				mapInfo.map.onStart();

				if (!GlobalDataContainer.It.mainSettings.loadedGame) 
				{
					GlobalDataContainer.It.aStarController.init();
				}
				inited = true;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (mapInfo != null)
			{
				mapInfo.map.onEnd();
			}
		}
	}
}
