// Stand-in for the Unity engine's UI, events, scenes and audio mixer, and its TextMeshPro package (which cannot run here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }

    public class UnityEvent<T>
    {
        List<UnityAction<T>> listeners = new List<UnityAction<T>>();

        public void AddListener(UnityAction<T> call) => listeners.Add(call);
        public void Invoke(T arg) => listeners.ToList().ForEach(l => l(arg));
    }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor;
    }

    public class Button : Behaviour
    {
        public ColorBlock colors;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    // onValueChanged fires only when the value changes; the value stays within 0..1.
    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set {
                float v = Mathf.Clamp(value, 0f, 1f);
                if (v != current) {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    // A disabled toggle can't be switched and does not fire.
    public class Toggle : Behaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set {
                // Unlike this stub, Unity's Toggle setter changes the value and fires
                // onValueChanged whether or not the component is enabled.
                if (enabled && value != on) {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Scene name to the code that builds it, as a scene file would.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

        // The load completes at the next frame.
        public static void LoadScene(string sceneName)
        {
            if (sceneName != null && scenes.ContainsKey(sceneName)) {
                Engine.pendingScene = sceneName;
            }
            else {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build.");
            }
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : UnityEngine.Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is stored and true is returned every time, unlike Unity, whose mixer
            // returns false for a parameter it does not expose; GetFloat here likewise finds only
            // names set before.
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
