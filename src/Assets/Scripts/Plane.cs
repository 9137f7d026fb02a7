/*
 * Builds a single quad mesh from meshRect, textured by uvRect, and assigns it to the MeshFilter on
 * Awake, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Plane : MonoBehaviour {
	
	public Rect meshRect;
	public Rect uvRect;
	
	// Use this for initialization
	public void Awake () {
		Vector3[] vertices =
		{
			new Vector3(meshRect.xMin, meshRect.yMin, 0), //0
			new Vector3(meshRect.xMax, meshRect.yMin, 0), //1
			new Vector3(meshRect.xMax, meshRect.yMax, 0), //2
			new Vector3(meshRect.xMin, meshRect.yMax, 0), //3
		};

		Vector2[] uv =
		{
			new Vector2(uvRect.xMin, uvRect.yMin),
			new Vector2(uvRect.xMax, uvRect.yMin),
			new Vector2(uvRect.xMax, uvRect.yMax),
			new Vector2(uvRect.xMin, uvRect.yMax),
		};

		// Two triangles wound clockwise as seen from -z, the front side for a camera looking along
		// +z.
		int[] triangles =
		{
			0, 3, 2,
			2, 1, 0,
		};

		Mesh mesh = new Mesh()
    	{
			vertices = vertices,
			uv = uv,
			triangles = triangles,
		};

		MeshFilter mf = GetComponent<MeshFilter>();
		mf.mesh = mesh;
	}
	
	void Update()
	{
	}
}
