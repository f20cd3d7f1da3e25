// Stand-in for Unity UI (Image, Text, Slider, UIBehaviour, pointer events), UnityEvent and
// TextMeshPro's dropdown: plain values that the game sets and a host reads; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }

    public class PointerEventData { }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Image : EventSystems.UIBehaviour
    {
        float fill = 1f;
        public Color color = Color.white;

        /// <summary>Kept within 0..1 as Unity keeps it.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : EventSystems.UIBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Slider : EventSystems.UIBehaviour
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        public float value
        {
            get => current;
            // No clamp is applied here, unlike Unity's Slider, which keeps value within
            // minValue..maxValue (0..1 by default).
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Dropdown : UnityEngine.EventSystems.UIBehaviour
    {
        public int value;
    }
}
