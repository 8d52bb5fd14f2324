// Stand-in for UnityEngine (engine): Graphics, GL, Gizmos. Nothing is drawn. Graphics and GL keep
// the render target and the matrix stack (GL.Clear fills the active render texture with the
// colour); Gizmos are editor drawing: the colour and matrix are kept and the Draw calls do nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Graphics
    {
        /// <summary>Number of DrawMeshNow calls (stand-in only).</summary>
        public static int drawCount { get; private set; }

        static Graphics()
        {
            EngineLoop.OnReset += () => drawCount = 0;
        }

        public static void SetRenderTarget(RenderTexture rt)
        {
            RenderTexture.active = rt;
        }

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
            // Only counts the call; Unity draws the mesh at once with the current material pass.
            drawCount++;
        }
    }

    public static class GL
    {
        private static readonly Stack<bool> s_matrices = new Stack<bool>();
        private static bool s_ortho;

        static GL()
        {
            EngineLoop.OnReset += () =>
            {
                s_matrices.Clear();
                s_ortho = false;
            };
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            Clear(clearDepth, clearColor, backgroundColor, 1f);
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
        {
            if (clearColor && RenderTexture.active != null)
            {
                RenderTexture.active.Fill(backgroundColor);
            }
        }

        public static void PushMatrix()
        {
            s_matrices.Push(s_ortho);
        }

        public static void PopMatrix()
        {
            s_ortho = s_matrices.Count > 0 && s_matrices.Pop();
        }

        public static void LoadOrtho()
        {
            s_ortho = true;
        }
    }

    public static class Gizmos
    {
        static Gizmos()
        {
            EngineLoop.OnReset += () =>
            {
                color = Color.white;
                matrix = Matrix4x4.identity;
            };
        }

        public static Color color { get; set; } = Color.white;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawMesh(Mesh mesh, Vector3 position) { }
        public static void DrawWireMesh(Mesh mesh, Vector3 position) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
    }
}
