/*
 * Draws a square spanning -0.5 to 0.5 as a radial fill that sweeps counterclockwise from the top
 * centre. The swept part takes activeColor and the rest takes inactiveColor, both through vertex
 * colours. UpdateMesh builds the geometry from the cached _fill and colour copies. LateUpdate
 * copies the public fields into those caches and rebuilds only when one of them changed.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent( typeof( MeshFilter ) )]
[RequireComponent( typeof( MeshRenderer ) )]
[AddComponentMenu( "TorreNor/Circle Fill" )]
public class CircleFillMesh : MonoBehaviour
{
	Mesh _mesh;
	
	Vector3[] _vertices;
	Vector2[] _uv;
	Color[] _colors;
	int[] _triangles;
	
	float _fill = 0.75f;
	
	[Range( 0.0f, 1.0f )]
	public float fill = 0.75f;
	
	Color _activeColor = Color.white;
	public Color activeColor = Color.white;
	
	Color _inactiveColor = Color.clear;
	public Color inactiveColor = Color.clear;
	
	public void Awake()
	{
		// A second CircleFillMesh on the same object removes itself, so only one component drives
		// the MeshFilter.
		if (gameObject.GetComponents<CircleFillMesh>().Length > 1) {
			DestroyImmediate(this);
		}
	}

	public void OnEnable()
	{
		UpdateMesh ();
		
	}
	
	public void OnDisable()
	{
		GetComponent<MeshFilter>().mesh = null;
		DestroyImmediate( _mesh );
		_mesh = null;
	}
	
	public void Start()
	{
		UpdateMesh ();
	}
	
	public void UpdateMesh()
	{
		// Buffers are allocated only when there is no mesh, such as after OnDisable; later calls
		// only rewrite their contents.
		if(_mesh == null)
		{
			_vertices = new Vector3[10];
			_colors = new Color[10];
			Vector2[] uvs = new Vector2[7]{
				new Vector2( 0, 1 ),
				new Vector2( 0, 0 ),
				new Vector2( 1, 0 ),
				new Vector2( 1, 1 ),
				new Vector2( 0.5f, 0.5f ),
				new Vector2( 0.5f, 1 ),
				Vector2.zero 
			};
			_uv = new Vector2[]{
				uvs[4],
				uvs[4],
				uvs[5],
				uvs[0],
				uvs[1],
				uvs[2],
				uvs[3],
				uvs[5],
				uvs[6],
				uvs[6]
			};
			_triangles = new int[21];
			
			GetComponent<MeshFilter>().mesh = _mesh = new Mesh();
			_mesh.name = "Mesh_CircleFill";
			_mesh.hideFlags = HideFlags.DontSave;
		}
		
		Vector3[] verts = new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 0, 0.5f, 0 ),
			new Vector3( -0.5f, 0.5f, 0 ),
			new Vector3( -0.5f, -0.5f, 0 ),
			new Vector3( 0.5f, -0.5f, 0 ),
			new Vector3( 0.5f, 0.5f, 0 ),
			Vector3.zero
		};
		
		
		// Direction of the sweep edge: fill 0 points up, 0.25 points left and 0.5 points down.
		verts[6] = new Vector3( -Mathf.Sin( _fill * 2 * Mathf.PI ), Mathf.Cos( _fill * 2 * Mathf.PI ), 0 );
		
		// Scales the direction so its larger coordinate is 0.5, which puts the point on the
		// square's edge rather than on a circle.
		if( Mathf.Abs( verts[6].x ) >= Mathf.Abs( verts[6].y ) )
		{
			verts[6] *= 0.5f / Mathf.Abs( verts[6].x );
		}
		else
		{
			verts[6] *= 0.5f / Mathf.Abs( verts[6].y );
		}
		
		// Counts the corners the sweep has passed, which sit at fills 0.125, 0.375, 0.625 and
		// 0.875. For example, fill 0.75 gives ceil(2.5) = 3, so the top-left, bottom-left and
		// bottom-right corners are active.
		int prim = (int)Mathf.Ceil( ( _fill - 0.125f ) * 4.0f );

		Color cactive = _activeColor;
		
		_vertices[0] = verts[0];
		// The centre and the edge point each get an active and an inactive copy (0/1 and 8/9), so
		// colours meet at a hard line instead of blending.
		_colors[0] = _inactiveColor;
		
		_vertices[1] = verts[0];
		_colors[1] = cactive;
		
		_vertices[2] = verts[1];
		_colors[2] = cactive;
		
		_vertices[3] = verts[2];
		_colors[3] = prim < 1 ? _inactiveColor : cactive;
		
		_vertices[4] = verts[3];
		_colors[4] = prim < 2 ? _inactiveColor : cactive;
		
		_vertices[5] = verts[4];
		_colors[5] = prim < 3 ? _inactiveColor : cactive;
		
		_vertices[6] = verts[5];
		_colors[6] = prim < 4 ? _inactiveColor : cactive;
		
		_vertices[7] = verts[1];
		_colors[7] = prim < 5 ? _inactiveColor : cactive;
		
		_vertices[8] = verts[6];
		_colors[8] = cactive;
		
		_vertices[9] = verts[6];
		_colors[9] = _inactiveColor;
		
		_uv[8] = _uv[9] = new Vector2( 0.5f + verts[6].x, 0.5f + verts[6].y );
		
		System.Collections.Generic.List<int> ind= new System.Collections.Generic.List<int>();
		
		// Lists the perimeter vertices 2..7 in order, inserting the edge pair 8,9 after position
		// prim. Since prim stays within 0..4, ind always holds the eight entries the seven
		// triangles read.
		for( int i = 0; i < 6; i++ )
		{
			ind.Add( i+2 );
			
			if( i == prim )
			{
				ind.Add(8);
				ind.Add(9);
			}
		}
		
		for( int i = 0; i < 7; i++ )
		{
			bool show = i <= prim;
			// Triangles up to the sweep point use the active centre, and the 8–9 triangle has zero
			// area. The reversed order gives clockwise winding.
			_triangles[i*3] = ( !show ) ? 0 : 1;
			_triangles[i*3+1] = ind[i+1];
			_triangles[i*3+2] = ind[i];
		}
		
		_mesh.vertices = _vertices;
		_mesh.colors = _colors;
		_mesh.uv = _uv;
		_mesh.triangles = _triangles;
		
		_mesh.RecalculateBounds();
	}
	
	public void LateUpdate()
	{
		bool changed = false;
		if( _fill != fill )
		{
			// The clamped value is written back to fill, so the inspector shows the value that was
			// used.
			fill = _fill = Mathf.Clamp01( fill );
			changed = true;
		}
		
		if( _activeColor != activeColor )
		{
			_activeColor = activeColor;
			changed = true;
		}
		
		if( _inactiveColor != inactiveColor )
		{
			_inactiveColor = inactiveColor;
			changed = true;
		}
		
		if( changed )
		{
			UpdateMesh();
		}
	}
}
