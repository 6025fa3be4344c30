// Stand-in for the Unity engine: materials, renderers and UI text. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);

        /// <summary>For the host: a material made by name.</summary>
        public Material(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;

        public Material sharedMaterial
        {
            get => shared;
            set
            {
                shared = value;
                own = false;
            }
        }

        /// <summary>The renderer's own copy, named "(Instance)", made once.</summary>
        public Material material
        {
            get
            {
                if (!own)
                    material = shared;
                return shared;
            }
            set
            {
                shared = new Material(value.name + " (Instance)") { color = value.color };
                own = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;

        public Vector3 GetPosition(int index) => points[index];
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
