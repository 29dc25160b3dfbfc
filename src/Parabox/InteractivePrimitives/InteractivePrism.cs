/*
 * Builds a unit triangular prism centred on the origin, with a square base at y=-0.5 and a ridge
 * along z at y=0.5, then assigns it with the default material. Once drag sizing ends, UVs are
 * rebuilt from the object's localScale so textures keep a steady size as it stretches. ToMesh must
 * run before OnFinishDragSizing, which writes UVs into the mesh ToMesh assigned.
 */
using UnityEngine;

namespace Parabox.InteractivePrimitives
{
	public class InteractivePrism : InteractivePrimitive
	{		
		public override void ToMesh()
		{
			Mesh mesh = new Mesh();
			// Faces share no vertices, so RecalculateNormals gives each face flat normals and each
			// face gets its own UVs: base 0-3, right slope 4-7, left slope 8-11, front triangle
			// 12-14, back triangle 15-17.
			mesh.vertices = new Vector3[] {
			   new Vector3(-.5f, -.5f, -.5f),
			   new Vector3(.5f, -.5f, -.5f),
			   new Vector3(-.5f, -.5f, .5f),
			   new Vector3(.5f, -.5f, .5f),

			   new Vector3(.5f, -.5f, -.5f),
			   new Vector3(.5f, -.5f, .5f),

			   new Vector3( 0f, .5f, -.5f),
			   new Vector3( 0f, .5f, .5f),
			   new Vector3( 0f, .5f, -.5f),
			   new Vector3( 0f, .5f, .5f),

			   new Vector3(-.5f, -.5f, -.5f),
			   new Vector3(-.5f, -.5f, .5f),

			   new Vector3(-.5f, -.5f, -.5f),
			   new Vector3(.5f, -.5f, -.5f),
			   new Vector3( 0f, .5f, -.5f),

			   new Vector3(-.5f, -.5f, .5f),
			   new Vector3(.5f, -.5f, .5f),
			   new Vector3( 0f, .5f, .5f)
			};

			// All zero until OnFinishDragSizing replaces them.
			mesh.uv = new Vector2[18];

			mesh.triangles = new int[] {
				0, 1, 2,
				1, 3, 2,

				6, 5, 4,
				6, 7, 5,

				10, 9, 8,
				10, 11, 9,

				14, 13, 12,

				15, 16, 17
			};

			mesh.RecalculateNormals();

			GetComponent<MeshFilter>().sharedMesh = mesh;
			GetComponent<MeshRenderer>().sharedMaterial = DefaultDiffuse;
		}

		public override void OnFinishDragSizing()
		{
			float x = transform.localScale.x,
				y = transform.localScale.y,
				z = transform.localScale.z,
				c = 1.414f;

			base.OnFinishDragSizing();

			// Scale (2,1,4) gives base UVs spanning u from 1 to -1 and v from -2 to 2, and slope
			// edges at u=±1.414.
			Vector2[] uvs = new Vector2[18];

			uvs[0] = new Vector2(0.5f * x, -0.5f * z);
			uvs[1] = new Vector2(-0.5f * x, -0.5f * z);
			uvs[2] = new Vector2(0.5f * x, 0.5f * z);
			uvs[3] = new Vector2(-0.5f * x, 0.5f * z);
			
			uvs[4] = new Vector2(c * y, -0.5f * z);
			uvs[5] = new Vector2(c * y, 0.5f * z);
			
			uvs[6] = new Vector2(0, -0.5f * z);
			uvs[7] = new Vector2(0, 0.5f * z);
			uvs[8] = new Vector2(0, -0.5f * z);
			uvs[9] = new Vector2(0, 0.5f * z);

			uvs[10] = new Vector2(-c * y, -0.5f * z);
			uvs[11] = new Vector2(-c * y, 0.5f * z);

			uvs[12] = new Vector2(-0.5f * x, -0.5f * y);
			uvs[13] = new Vector2(0.5f * x, -0.5f * y);
			uvs[14] = new Vector2(0, 0.5f * y);

			uvs[15] = new Vector2(0.5f * x, -0.5f * y);
			uvs[16] = new Vector2(-0.5f * x, -0.5f * y);
			uvs[17] = new Vector2(0, 0.5f * y);

			GetComponent<MeshFilter>().sharedMesh.uv = uvs;
		}
	}
}
