// Stands in for the Unity engine: UnityEngine.EventSystems.EventSystem with the part of the standalone input
// module that keyboard and pad play use. It holds the selected object; each frame it moves the selection along
// the Selectables' navigation (a selected Slider's value, for a horizontal push) when the Horizontal/Vertical
// axes are newly pushed past 0.5, and otherwise sends Submit to the selected object when the "Submit" button
// goes down (a Button clicks).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        // The most recently enabled EventSystem.
        public static EventSystem current
        {
            get { return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null; }
        }

        GameObject selected;
        bool wasPushed;

        public GameObject currentSelectedGameObject { get { return selected; } }

        bool alreadySelecting;

        protected override void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        protected override void OnDisable()
        {
            enabledSystems.Remove(this);
        }

        // Sends OnSelect to the new object; selecting the selected object does nothing.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting) return;
            if (ReferenceEquals(selected, this.selected) || (selected == null && this.selected == null)) return;
            alreadySelecting = true;
            try
            {
                this.selected = selected;
                Send<ISelectHandler>(selected, h => h.OnSelect(new BaseEventData(this)));
            }
            finally
            {
                alreadySelecting = false;
            }
        }

        // Calls `call` on every enabled component of `target` (active in the hierarchy) that implements T.
        static void Send<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
            {
                T handler = component as T;
                if (handler != null && component != null && component.enabled)
                    call(handler);
            }
        }

        void Update()
        {
            if (current != this) return;
            float h = Input.GetAxis("Horizontal"), v = Input.GetAxis("Vertical");
            bool pushed = Math.Abs(h) > 0.5f || Math.Abs(v) > 0.5f;
            bool newPush = pushed && !wasPushed;
            wasPushed = pushed;
            if (newPush)
            {
                Move(h, v);
                return;
            }
            if (Input.GetButtonDown("Submit"))
                Send<ISubmitHandler>(selected, s => s.OnSubmit(new BaseEventData(this)));
        }

        // One step along the selected Selectable's navigation, in the direction of the stronger axis. The
        // target must be active and enabled (it may be non-interactable, as in Unity); otherwise nothing moves.
        void Move(float h, float v)
        {
            if (selected == null || !selected.activeInHierarchy) return;
            Selectable from = selected.GetComponent<Selectable>();
            if (from == null || !from.IsActive()) return;
            Selectable to;
            // A slider takes a horizontal move as a tenth of its range.
            Slider slider = from as Slider;
            if (slider != null && Math.Abs(h) > Math.Abs(v))
            {
                slider.value += h > 0f ? 0.1f : -0.1f;
                return;
            }
            if (Math.Abs(h) > Math.Abs(v))
                to = h > 0f ? from.FindSelectableOnRight() : from.FindSelectableOnLeft();
            else
                to = v > 0f ? from.FindSelectableOnUp() : from.FindSelectableOnDown();
            if (to != null && to.IsActive())
                SetSelectedGameObject(to.gameObject);
        }
    }
}
