// Stand-in for Unity's UI, event and scene modules (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SceneManagement): not the engine's, and nothing is drawn; only what the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        // A property, so that Instantiate gives each copy an onClick of its own.
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> calls = new List<Action>();

            public void AddListener(Action call) { calls.Add(call); }
            public void Invoke() { Array.ForEach(calls.ToArray(), Engine.Guard); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
