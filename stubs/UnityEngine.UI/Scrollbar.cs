// Stands in for the Unity engine: UnityEngine.UI.Scrollbar. value (0..1) fires onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField]
        internal float m_Value;
        [SerializeField]
        internal float m_Size = 0.2f;

        public ScrollEvent onValueChanged = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        // The handle's share of the bar, 0..1.
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
    }
}
