/*
 * Asset holding hell progression tuning values, perk and task lists, gate sprites per level and
 * level-up effects, with lookups of tasks and perks by ID.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/HellProgress/HellProgressConfig")]
public class HellProgressConfig:ScriptableObject
{
   public int TalentsPerLevel;

   public HellProgressPerk[] AllPerks;
   
   public HellProgressTask[] AllTasks;

   public int DefaultMaxSinners;
   
   public int StartMaxSinners;
   
   public int MaxSinnersPerLevel;

   public Sprite[] GateSprites;
   public Sprite[] GateSpritesHover;

   public GameObject LevelUpGateParticles;

   public Animator OnFireParticles;
   
   public HellProgressTask GetTask(int id)
   {
      // Linear scan returning the first task whose ID matches; returns null when none matches.
      for (int i = 0; i < AllTasks.Length; i++)
      {
         if (AllTasks[i].ID.Equals(id))
         {
            return AllTasks[i];
         }
      }
      
      return null;
   }

   public HellProgressPerk GetPerk(int id)
   {
      // Same lookup as GetTask: the first perk with a matching ID, otherwise null.
      for (int i = 0; i < AllPerks.Length; i++)
      {
         if (AllPerks[i].ID.Equals(id))
         {
            return AllPerks[i];
         }
      }
      
      return null;
   }
}
