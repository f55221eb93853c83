// Stand-in for Unity's UI package (UnityEngine.UI) and TextMesh Pro (TMPro): the widgets the scripts
// write to, holding what they show; a Button runs its onClick when the player presses it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Component { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class RawImage : Graphic { public Texture texture; }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveAllListeners() => listeners.Clear();
            public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic { public string text = ""; }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
