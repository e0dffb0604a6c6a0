// Stand-in for Unity's drawing parts, plain: Sprite, SpriteRenderer, Renderer, MeshRenderer, Material, ParticleSystem, Animator.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder.</summary>
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string a_name) { name = a_name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [System.NonSerialized] Material _material;
        public Material sharedMaterial = new Material();

        /// <summary>This renderer's own material instance (made on first use, as Unity does).</summary>
        public Material material
        {
            get { if (_material == null) _material = new Material(sharedMaterial); return _material; }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material a_source) { if (a_source != null) { name = a_source.name; foreach (var p in a_source._colors) _colors[p.Key] = p.Value; } }
        public void SetColor(string a_name, Color a_color) => _colors[a_name] = a_color;
        public Color GetColor(string a_name) => _colors.TryGetValue(a_name, out Color c) ? c : Color.white;
    }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool _playing;
        public bool isPlaying => _playing;
        public void Play() => _playing = true;
        /// <summary>
        /// Ignores withChildren and only sets this system's flag; Unity also plays child systems.
        /// </summary>
        public void Play(bool a_withChildren) => _playing = true;
        public void Stop() => _playing = false;
        public void Stop(bool a_withChildren) => _playing = false;
    }

    /// <summary>Records the parameters and triggers it is given; nothing is drawn.</summary>
    public class Animator : Behaviour
    {
        [System.NonSerialized] public List<string> triggers = new List<string>();
        [System.NonSerialized] public Dictionary<string, int> integers = new Dictionary<string, int>();
        /// <summary>
        /// Triggers are only appended and never consumed, unlike Unity, where a transition resets
        /// the trigger it uses.
        /// </summary>
        public void SetTrigger(string a_name) => triggers.Add(a_name);
        public void SetInteger(string a_name, int a_value) => integers[a_name] = a_value;
    }
}
