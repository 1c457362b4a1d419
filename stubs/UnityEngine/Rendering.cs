// Stand-in for Unity (not rebuilt): nothing is drawn. Sprites and renderers keep what the game
// sets, so the host can print the screen; particles live for their duration after Play.
using System.Collections.Generic;

namespace UnityEngine
{
    // Placeholder art: a sprite is only its name.
    public class Sprite : Object { }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    // Plays when its object becomes active (play on awake), and is alive for its duration after.
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 1;
        bool m_Playing;
        double m_StartTime;

        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        /// <summary>
        /// Kept but read by nothing here: IsAlive goes by the time since Play alone, while Unity's
        /// stays true as long as particles are still living.
        /// </summary>
        public bool enableEmission { get; set; } = true;

        public void Play(bool withChildren = true)
        {
            m_Playing = true;
            m_StartTime = Engine.s_Time;
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                    if (child != this) child.Play(false);
        }

        public bool IsAlive(bool withChildren = true)
        {
            if (m_Playing && Engine.s_Time - m_StartTime < m_Duration) return true;
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                    if (child != this && child.IsAlive(false)) return true;
            return false;
        }

        internal override void OnEngineEnable() { Play(false); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        public float speed { get; set; } = 1;
        public string currentState { get; private set; }

        /// <summary>
        /// Parameters are only stored here and change no state, whereas in Unity they feed the
        /// controller's transitions.
        /// </summary>
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public void Play(string stateName) { currentState = stateName; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly System.Collections.Generic.List<UnityAction> m_Listeners = new System.Collections.Generic.List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in m_Listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    // Runtime listeners are not serialized: a copy starts with none.
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }
        public Image image { get { return GetComponent<Image>(); } }
    }
}
