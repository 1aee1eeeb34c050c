// Stand-in for the Unity engine's UI components (UnityEngine.UI) and UnityEvent: Text, Image, Button, Toggle,
// Slider, InputField, ScrollRect and CanvasGroup keep their values; onValueChanged events run their listeners,
// which are wired as in the inspector (persistent calls) and copied with the prefab.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    /// <summary>A listener wired in the inspector: a method on an object, with an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public class UnityEventBase {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Wires a listener as the inspector does: it is copied with the prefab.</summary>
        public void AddPersistentListener(Object target, string methodName, string argument = null) {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object value) {
            foreach (PersistentCall call in persistentCalls.ToArray()) {
                if (!call.target) {
                    continue;
                }
                MethodInfo m = null;
                // The method is matched by name alone: the first public one with at most one
                // parameter wins, and the argument is converted with Convert.ChangeType. Unity
                // instead binds a persistent call to a method whose parameters match the call's
                // argument mode.
                foreach (MethodInfo candidate in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)) {
                    if (candidate.Name == call.methodName && candidate.GetParameters().Length <= 1) {
                        m = candidate;
                        break;
                    }
                }
                if (m == null) {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1) {
                    object arg = call.argument != null ? call.argument : value;
                    args = new[] { Convert.ChangeType(arg, ps[0].ParameterType) };
                }
                m.Invoke(call.target, args);
            }
        }
    }

    /// <summary>
    /// Unlike Unity's UnityEvent, this stub has no Invoke() or AddListener, so nothing can raise a
    /// Button's onClick through it.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase {
    }

    [Serializable]
    public class UnityEvent<T> : UnityEventBase {
        /// <summary>
        /// Only persistent calls run here, whereas Unity's Invoke also runs listeners added from
        /// code.
        /// </summary>
        public void Invoke(T value) {
            InvokePersistent(value);
        }
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = string.Empty;
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }

    public class Image : Graphic {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour {
        public bool interactable = true;
    }

    public class Button : Selectable {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField]
        private bool m_IsOn;

        public bool isOn {
            get { return m_IsOn; }
            set {
                if (m_IsOn == value) {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable {
        [Serializable]
        public class SliderEvent : UnityEvent<float> {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        [SerializeField]
        private float m_Value;

        public float value {
            get { return m_Value; }
            set {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) {
                    v = Mathf.Round(v);
                }
                if (v == m_Value) {
                    return;
                }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        [SerializeField]
        private string m_Text = string.Empty;

        public string text {
            get { return m_Text; }
            set {
                string v = value ?? string.Empty;
                if (v == m_Text) {
                    return;
                }
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : Behaviour {
        public RectTransform content;
    }

    public class CanvasGroup : Behaviour {
        public bool interactable = true;
    }
}
