// Stand-in for Unity's UI, EventSystems, Audio and Serialization modules: only what the game's
// scripts call, plain enough to let them run.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue = 0;
        public float maxValue = 1;
        float current;

        // Clamped to the slider's range, as in Unity.
        public float value
        {
            get => current;
            set => current = System.Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Serialization { }
