// Engine stand-in: rendering, animation, particles and sound are not rebuilt; these plain
// components only keep their values (Animator keeps its parameters, AudioSource reports isPlaying
// after Play, ParticleSystem records Stop, renderers report isVisible while enabled and active).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool isVisible { get { return enabled && !destroyed && go.activeInHierarchy && !go.is_asset; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true;
        public int stopCount;
        public void Stop() { isPlaying = false; stopCount++; }
        public void Stop(bool withChildren) { Stop(); }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }
}

namespace UnityEngine.Monetization
{
    // The namespace alone: the game imports it and calls nothing in it.
    internal static class Namespace { }
}
