using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the scene builders share: making GameObjects, UI elements, blank art and data assets in code,
    /// as Unity's editor would have saved them in the scenes and asset files.
    /// </summary>
    public static class SceneKit
    {
        static Sprite blank;

        /// <summary>Missing art: one blank placeholder sprite for every image.</summary>
        public static Sprite BlankSprite => blank ? blank : blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

        public static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (!active)
                go.SetActive(false);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
            => Go(name, parent, active).AddComponent<T>();

        /// <summary>A UI element: a GameObject with a RectTransform of the given size.</summary>
        public static RectTransform Ui(string name, Transform parent, float width = 100, float height = 30, bool active = true)
        {
            var go = new GameObject(name);
            var rect = go.AddComponent<RectTransform>();
            if (parent != null)
                rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(width, height);
            if (!active)
                go.SetActive(false);
            return rect;
        }

        public static T Ui<T>(string name, Transform parent, float width = 100, float height = 30, bool active = true) where T : Component
            => Ui(name, parent, width, height, active).gameObject.AddComponent<T>();

        public static TextMeshProUGUI Label(string name, Transform parent, string text = "")
        {
            var label = Ui<TextMeshProUGUI>(name, parent);
            label.text = text;
            return label;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            var image = Ui<Image>(name, parent, active: active);
            image.sprite = BlankSprite;
            return image;
        }

        /// <summary>A button with an image and, when a caption is given, a child label.</summary>
        public static Button Button(string name, Transform parent, string caption = null)
        {
            var button = Ui<Button>(name, parent);
            button.targetGraphic = button.image = button.gameObject.AddComponent<Image>();
            button.image.sprite = BlankSprite;
            if (caption != null)
                Label("Text", button.transform, caption);
            return button;
        }

        /// <summary>A data asset, named as its file would be.</summary>
        public static T Asset<T>(string name) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        /// <summary>Several blank sprites, for arrays of art.</summary>
        public static Sprite[] Sprites(int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
                sprites[i] = BlankSprite;
            return sprites;
        }

        public static List<T> List<T>(params T[] items) => new List<T>(items);

        /// <summary>Sets fields as the scene file would, private [SerializeField] ones too: Set(x, ("_field", value), ...).</summary>
        public static T Set<T>(T target, params (string field, object value)[] fields)
        {
            foreach (var (field, value) in fields)
            {
                System.Reflection.FieldInfo info = null;
                for (var type = target.GetType(); info == null && type != null; type = type.BaseType)
                    info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (info == null)
                    throw new System.MissingFieldException(target.GetType().Name, field);
                info.SetValue(target, value);
            }
            return target;
        }

        /// <summary>The scene's camera, tagged MainCamera.</summary>
        public static Camera MainCamera()
        {
            var go = Go("Main Camera");
            go.tag = "MainCamera";
            var camera = go.AddComponent<Camera>();
            return camera;
        }

        /// <summary>A screen-space canvas with the EventSystem beside it.</summary>
        public static RectTransform Canvas(string name = "Canvas")
        {
            var canvas = Ui(name, null, Screen.width, Screen.height);
            canvas.gameObject.AddComponent<Canvas>();
            Add<UnityEngine.EventSystems.EventSystem>("EventSystem");
            return canvas;
        }

        /// <summary>Missing video: a blank clip that plays for the given seconds.</summary>
        public static UnityEngine.Video.VideoClip Video(string name, double seconds = 3)
            => new UnityEngine.Video.VideoClip { name = name, length = seconds };

        /// <summary>Missing sound: a blank clip of the given length.</summary>
        public static AudioClip Sound(string name, float seconds = 2)
            => new AudioClip { name = name, length = seconds };

        /// <summary>A button whose click calls the action (as a persistent onClick listener set in the scene).</summary>
        public static Button Button(string name, Transform parent, string caption, UnityEngine.Events.UnityAction onClick)
        {
            var button = Button(name, parent, caption);
            button.onClick.AddListener(onClick);
            return button;
        }
    }
}
