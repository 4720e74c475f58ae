using System.Collections.Generic;
using UnityEngine;

public class SimAudioSetDistributor : MonoBehaviour
{
    public List<SimAudioSet> maleAudioSets;
    public List<SimAudioSet> femaleAudioSets;
    
    private int simAudioSetsMaleDistributed;
    private int simAudioSetsFemaleDistributed;

    /// <summary>
    /// Returns the index the next GetSimAudioSet call for the same sex will use, without advancing
    /// the counter. An empty list throws DivideByZeroException.
    /// </summary>
    public int getNextDistributedId(int sex)
    {
        if (sex == 1)
        {
            return (simAudioSetsMaleDistributed + 1) % maleAudioSets.Count;
        }
        else 
        {
            return (simAudioSetsFemaleDistributed + 1) % femaleAudioSets.Count;
        }
    }

    public AudioSet GetSimAudioSet(int sex)
    {
        if (sex == 1)
        {
            //Adding 1 suggests to tend to offset to the next voice, in order for us not to assign the first sim always to the first voice
            simAudioSetsMaleDistributed = (simAudioSetsMaleDistributed + 1) % maleAudioSets.Count;

            // The counter is already below Count, so this modulo leaves it unchanged.
            int index = simAudioSetsMaleDistributed % maleAudioSets.Count;

            return maleAudioSets[index];
        }
        else 
        {
            // Any sex other than 1 draws from the female list.
            simAudioSetsFemaleDistributed = (simAudioSetsFemaleDistributed + 1) % femaleAudioSets.Count;
            int index = simAudioSetsFemaleDistributed % femaleAudioSets.Count;
            return femaleAudioSets[index];
        }
    }
}
