using UnityEngine;

/// <summary>
/// Makes the floating texts over the map (resource gains, warnings) from one prefab per TextType,
/// and removes them when their life time is over.
/// </summary>
public class TextElementsManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by TextType.
    /// </summary>
    public TextElement[] prefabs;

    /// <summary>
    /// A negative lifeTime keeps the text until RemoveTextElement; child, when given, is placed
    /// under the text.
    /// </summary>
    public TextElement CreateTextElement(TextType type, string value, Vector3 position, Color color, float fontSize = 3f, float lifeTime = 1f, GameObject child = null)
    {
        TextElement element = Instantiate(prefabs[(int)type], position, Quaternion.identity, transform);
        element.Text.text = value;
        element.Text.color = color;
        element.SetFontSize(fontSize);
        if (child != null)
        {
            child.transform.SetParent(element.transformCached, false);
        }
        if (lifeTime >= 0f)
        {
            Destroy(element.gameObject, lifeTime);
        }
        return element;
    }

    public void RemoveTextElement(TextElement element)
    {
        Destroy(element.gameObject);
    }
}
