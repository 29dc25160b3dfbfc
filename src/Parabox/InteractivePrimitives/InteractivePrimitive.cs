using UnityEngine;

namespace Parabox.InteractivePrimitives
{
	/// <summary>
	/// Base of the primitives that are dragged out and sized in the editor.
	/// </summary>
	public abstract class InteractivePrimitive : MonoBehaviour
	{
		static Material defaultDiffuse;

		/// <summary>
		/// The engine's built-in diffuse material, which a new primitive is drawn with.
		/// </summary>
		public static Material DefaultDiffuse
		{
			get
			{
				if (defaultDiffuse == null)
					defaultDiffuse = new Material(Shader.Find("Diffuse"));
				return defaultDiffuse;
			}
		}

		/// <summary>
		/// Builds this primitive's mesh.
		/// </summary>
		public abstract void ToMesh();

		/// <summary>
		/// Bakes the scale that the sizing drag left into the mesh, and sets the scale to one.
		/// </summary>
		public virtual void OnFinishDragSizing()
		{
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			Vector3[] vertices = mesh.vertices;

			for (int i = 0; i < vertices.Length; i++)
				vertices[i] = Vector3.Scale(vertices[i], transform.localScale);

			mesh.vertices = vertices;
			mesh.RecalculateNormals();
			transform.localScale = Vector3.one;
		}
	}
}
