// Stand-in for Unity's audio (the speaker), sprites and UI: blank named clips and sprites, sources
// that play for their clip's length, and the Text, Image, Slider and Button components with their
// events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }

    /// <summary>A named blank that lasts length seconds.</summary>
    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        double _startedAt = -1;
        public bool isPlaying => _startedAt >= 0 && clip != null && Time.now - _startedAt < clip.length;
        public void Play() => _startedAt = Time.now;
        public void Stop() => _startedAt = -1;

        /// <summary>
        /// Unity spawns a temporary object whose AudioSource plays the clip there and is then
        /// destroyed; this stub creates nothing and only prints the clip name, position and volume.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) =>
            Console.WriteLine(FormattableString.Invariant($"Sound {clip.name} at {(Vector2)position} volume {volume:0.00}"));
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float _value;
        public float value { get => _value; set => _value = Mathf.Clamp(value, 0, 1); }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData { }
}
