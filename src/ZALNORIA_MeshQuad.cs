using UnityEngine;

/// <summary>
/// Quad of _QuadSize whose left edge is at the local origin (a bar grows to the right), textured with
/// the _UVs rectangle. GenerateQuad rebuilds it into the MeshFilter on this GameObject.
/// </summary>
public class ZALNORIA_MeshQuad : MonoBehaviour
{
	public Vector2	_QuadSize = Vector2.one;
	public Rect		_UVs = new Rect(0f, 0f, 1f, 1f);

	private Mesh	m_Mesh;

	void Awake()
	{
		GenerateQuad();
	}

	public void GenerateQuad()
	{
		if (m_Mesh == null)
		{
			m_Mesh = new Mesh();
			MeshFilter coFilter = GetComponent<MeshFilter>();
			if (coFilter == null)
				coFilter = gameObject.AddComponent<MeshFilter>();
			coFilter.mesh = m_Mesh;
		}

		float fHalfHeight = _QuadSize.y * 0.5f;
		m_Mesh.vertices = new Vector3[]
		{
			new Vector3(0f, -fHalfHeight, 0f),
			new Vector3(0f, fHalfHeight, 0f),
			new Vector3(_QuadSize.x, fHalfHeight, 0f),
			new Vector3(_QuadSize.x, -fHalfHeight, 0f),
		};
		m_Mesh.uv = new Vector2[]
		{
			new Vector2(_UVs.x, _UVs.y),
			new Vector2(_UVs.x, _UVs.y + _UVs.height),
			new Vector2(_UVs.x + _UVs.width, _UVs.y + _UVs.height),
			new Vector2(_UVs.x + _UVs.width, _UVs.y),
		};
		m_Mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
	}
}
