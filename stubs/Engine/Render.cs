// Stand-in for the Unity engine's rendering, particles and uGUI: they accept their calls and draw nothing.
namespace UnityEngine
{
    public static class GL
    {
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; }
    }

    public class Material : Object { }
    public class Texture : Object { }

    public sealed class Shader : Object
    {
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public sealed class MaterialPropertyBlock
    {
        public void SetColor(int nameID, Color value) { }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    /// <summary>A played system runs for its duration (one second), then stops.</summary>
    public sealed class ParticleSystem : Component
    {
        private float start_ = float.MinValue;
        public float duration { get; set; } = 1;
        public bool isPlaying { get { return Time.time - start_ < duration; } }
        public void Play() { start_ = Time.time; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    /// <summary>Setting another value tells the listeners, as a dragged slider does.</summary>
    public class Slider : MonoBehaviour
    {
        public class SliderEvent
        {
            private System.Action<float> listeners_;
            public void AddListener(System.Action<float> call) { listeners_ += call; }
            public void Invoke(float value) { listeners_?.Invoke(value); }
        }

        private float value_;
        public SliderEvent onValueChanged { get; } = new SliderEvent();
        public float value
        {
            get { return value_; }
            // No clamping here, unlike Unity's slider, which keeps its value between minValue and
            // maxValue.
            set { if (value_ != value) { value_ = value; onValueChanged.Invoke(value); } }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
