/*
 * Asset holding sprite sets, each tagged with an integer direction value. Each of the five getters
 * finds the set whose value equals its argument and returns that set's sprite for one construction
 * stage, or null when no set matches.
 */
using UnityEngine;

[UnityEngine.CreateAssetMenu(menuName = "HellAssets/Data/Constructions/DynamicConstructionSprite")]
public class DynamicConstructionSprite : ScriptableObject
{
    [System.Serializable]
    public class DirectionOption
    {
        /// <summary>
        /// Key compared for exact equality against the argument of every getter.
        /// </summary>
        public int value;
    }

    [System.Serializable]
    public class SpriteOption
    {
        [Header("Sprites For Option")]
        public string name_;

        public Sprite prepareSprite;
        public Sprite constructionSprite;
        public Sprite visualSprite;
        public Sprite destroyingSprite;
        public Sprite destroyedSprite;

        [Header("Direction")]
        public DirectionOption directions = new DirectionOption();
    }

    /// <summary>
    /// Searched in array order, so when two entries share a direction value only the earlier one is
    /// ever returned.
    /// </summary>
    public SpriteOption[] options;

    public Sprite getPrepareSprite(int compare)
    {
        var opt = findOption(compare);
        if (opt == null)
            return null;
        return opt.prepareSprite;
    }
    public Sprite getConstructionSprite(int compare)
    {
        var opt = findOption(compare);
        if (opt == null)
            return null;
        return opt.constructionSprite;
    }
    public Sprite getDestroyingSprite(int compare)
    {
        var opt = findOption(compare);
        if (opt == null)
            return null;
        return opt.destroyingSprite;
    }
    public Sprite getDestroyedSprite(int compare)
    {
        var opt = findOption(compare);
        if (opt == null)
            return null;
        return opt.destroyedSprite;
    }
    public Sprite getVisualSprite(int compare)
    {
        var opt = findOption(compare);
        if (opt == null)
            return null;
        return opt.visualSprite;
    }

    /// <summary>
    /// Linear scan returning the first match, e.g. values {0, 1, 1} with forSett 1 return the entry
    /// at index 1. An empty array, or no equal value, returns null, which every getter passes
    /// through.
    /// </summary>
    private SpriteOption findOption(int forSett)
    {
        for (int i = 0; i < options.Length; i++)
        {
            if (options[i].directions.value == forSett)
                return options[i];
        }
        return null;
    }
}
