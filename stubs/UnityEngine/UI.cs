// Stand-in for Unity's UI, events and event systems: texts, images, buttons and pointer triggers.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) {
            listeners.Add(call);
        }

        public void Invoke() {
            foreach (UnityAction call in listeners.ToArray()) {
                call();
            }
        }
    }

    public class UnityEvent<T0> {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in listeners.ToArray()) {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }

    public class Image : Component {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// onClick is raised here only when something calls Invoke; the stub has no pointer handling,
    /// unlike Unity's Button, which raises it on a click.
    /// </summary>
    public class Button : Component {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems {
    public enum EventTriggerType {
        PointerDown,
        PointerUp
    }

    public class BaseEventData {
    }

    public class EventTrigger : Component {
        public List<Entry> triggers = new List<Entry>();

        public class Entry {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public class TriggerEvent : UnityEvent<BaseEventData> {
        }
    }
}
