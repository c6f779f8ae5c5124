// Stand-in for the Unity engine, which can't run here: only what UVScroller uses. The host sets
// Time.time and calls Update; a material keeps the offsets that it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2(float x, float y)
    {
        public float x = x;
        public float y = y;
    }

    public static class Time
    {
        public static float time;
    }

    public class Material
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 offset)
        {
            offsets[name] = offset;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return offsets[name];
        }
    }

    public class Renderer
    {
        public Material material = new Material();
    }

    public class MonoBehaviour
    {
        public Renderer renderer = new Renderer();
    }
}
