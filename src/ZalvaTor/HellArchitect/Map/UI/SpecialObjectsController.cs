/*
 * Places question-mark objects on map cells that carry a special-object id. When a dig event
 * reaches one, it reveals it with a randomly chosen special type. It ticks all objects each fixed
 * step and converts them to and from save records. specialObjects follows the order in which
 * addQuestionMarks walks the grid, and saves rely on that order: save i applies to object i.
 * setFromLoad sets inited, so a later init does not add the marks again.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Types;

namespace ZalvaTor.HellArchitect.Map.UI
{

    public class SpecialObjectsController : BaseObject
    {
        [Header("Base")]
        public GameEvent specialObjectsEvent;

        MapGrid usedMap;

        public List<MapSpecialObject> specialObjects = new List<MapSpecialObject>();

        public List<MapSpecialObjectData> typeOfObjects = new List<MapSpecialObjectData>();
        /// <summary>
        /// Sorting order for unrevealed marks; the _Discovered order replaces it after a reveal or
        /// when loading a non-empty object.
        /// </summary>
        public int sortOrderForQuestionMark = 2000;
        public int sortOrderForQuestionMark_Discovered;
        public Sprite spriteForQuestionMark, discoveredQuestionMark;

        public override void init()
        {
            base.init();

            if (inited == false)
            {
                inited = true;

                usedMap = GlobalDataContainer.It.mapInfo.map;

                addQuestionMarks();
            }
        }

        /// <summary>
        /// Saves must be ordered like the freshly built specialObjects list and be no longer than
        /// it; each save's dataTypeID indexes typeOfObjects.
        /// </summary>
        public void setFromLoad(SpecialObject_Save[] saves)
        {
            inited=true;

            usedMap = GlobalDataContainer.It.mapInfo.map;

            addQuestionMarks();

            for (int i = 0; i < saves.Length; i++)
            {
                specialObjects[i].setFromSave(saves[i], typeOfObjects[saves[i].dataTypeID]);
                if(specialObjects[i].status != MapSpecialObject.SpecialObjectStatus.EMPTY)
                {
                    specialObjects[i].sr.sprite = discoveredQuestionMark;
                    specialObjects[i].sr.sortingOrder = sortOrderForQuestionMark_Discovered;
                }
            }
        }

        /// <summary>
        /// Finds the data asset's index in typeOfObjects; an object with no data, or with data not
        /// in the list, is saved as 0.
        /// </summary>
        int getIDForData(MapSpecialObjectData d)
        {
            for (int i = 0; i < typeOfObjects.Count; i++)
            {
                if (typeOfObjects[i] == d)
                {
                    return i;
                }
            }
            return 0;
        }
        public void getForSave(int id_, ref SpecialObject_Save save_)
        {
            int tid = getIDForData(specialObjects[id_].data);
            save_.dataTypeID = tid;
            specialObjects[id_].setForSave(ref save_);
        }

        /// <summary>
        /// True when at least one ACTIVE object's data has the given kind.
        /// </summary>
        public bool isTypeActive(MapSpecialObjectData.SpecialType typeObj)
        {
            for (int i = 0; i < specialObjects.Count; i++)
            {
                if(specialObjects[i].data.type_ == typeObj && specialObjects[i].status == MapSpecialObject.SpecialObjectStatus.ACTIVE)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks uniformly from typeOfObjects and retries when the asset is already active. On the
        /// 21st pick it returns whatever came up, so at most 21 picks are made. typeOfObjects must
        /// not be empty.
        /// </summary>
        MapSpecialObjectData getRandomData()
        {
            bool cont=false;
            int maxTrys=0;
            while(cont == false)
            {
                int rnd = Random.Range(0, typeOfObjects.Count);
                maxTrys++;
                if (hasActive(typeOfObjects[rnd]) == false ||  maxTrys > 20)
                {
                    return typeOfObjects[rnd];
                }
            }
            return null;
        }

        bool hasActive(MapSpecialObjectData type_)
        {
            for (int i = 0; i < specialObjects.Count; i++)
            {
                if(specialObjects[i].data == type_ && specialObjects[i].status == MapSpecialObject.SpecialObjectStatus.ACTIVE)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks for an object at exactly the dug position, using Unity's Vector3 equality, and
        /// handles only the first match.
        /// </summary>
        public void onDigAt(EventParams p)
        {
            Vector3 pos = p.vec3Param;

            for (int i = 0; i < specialObjects.Count; i++)
            {
                if(specialObjects[i].position == pos)
                {
                    specialObjects[i].sr.sprite = discoveredQuestionMark;
                    specialObjects[i].sr.sortingOrder = sortOrderForQuestionMark_Discovered;

                    var objData = getRandomData();
                    int type = (int)objData.type_;
                    // Event data: x is the chosen kind as an int, y is 1, z is 0. The event is
                    // raised before onDiscover, so listeners run before the object becomes active.
                    specialObjectsEvent.eventParams.vec3Param = new Vector3(type,1,0);
                    specialObjectsEvent.Raise();

                    specialObjects[i].onDiscover(objData);
                    break;
                }
            }

        }

        /// <summary>
        /// Outer loop over columns (j), inner loop over rows (k), reading grid[j * columnsCount +
        /// k]: with columnsCount 8, cell (2, 5) reads index 21. Negative ids mean no object.
        /// </summary>
        public void addQuestionMarks()
        {
            for (int j = 0; j < usedMap.columnsCount; j++)
            {
                for (int k = 0; k < usedMap.rowsCount; k++)
                {
                    int id = usedMap.grid[j * usedMap.columnsCount + k].specialObject;
                    if (id >= 0)
                    {
                            addSingleQuestionMark(new Vector3(j, k, 0), id);
                    }
                }
            }
        }

        /// <summary>
        /// The id only chooses the sprite, and id 0 shows the revealed sprite at once. The object's
        /// status stays at its default, EMPTY, and the kind it becomes is chosen randomly on
        /// discovery.
        /// </summary>
        public void addSingleQuestionMark(Vector3 position, int specialObjectType)
        {
            var go = new GameObject("QuestionMark");

            var soc = go.AddComponent<MapSpecialObject>();
            soc.sr = go.AddComponent<SpriteRenderer>();

            if (specialObjectType > 0)//equal 0 has the none type
            {
                soc.sr.sprite = spriteForQuestionMark;
            }
            else
            {
                soc.sr.sprite = discoveredQuestionMark;
            }

            soc.position = position;

            Transform goTransform = go.transform;

            goTransform.position = position;
            goTransform.SetParent(transformCached);
            soc.sr.sortingOrder = sortOrderForQuestionMark;

            specialObjects.Add(soc);
        }

        /// <summary>
        /// Ticks every object in list order; only ACTIVE objects do any work.
        /// </summary>
        public override void onFixedUpdate(float fixedDelta)
        {
            base.onFixedUpdate(fixedDelta);

            for (int i = 0; i < specialObjects.Count; i++)
            {
                specialObjects[i].updateObject(fixedDelta);
            }
        }


    }
}
