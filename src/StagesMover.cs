using UnityEngine;

/// <summary>
/// Slides the stage map so the selected stage icon comes to the map's starting point: MoveTo takes
/// the icon's local position and the map eases towards start minus that position in x and y, closing
/// _Speed times the remaining gap per second.
/// </summary>
public class StagesMover : MonoBehaviour
{
	public float	_Speed = 8f;

	private Vector3	m_vStartPos;
	private Vector3	m_vTargetPos;
	private bool	m_bMoving = false;

	void Awake()
	{
		m_vStartPos = transform.localPosition;
		m_vTargetPos = m_vStartPos;
	}

	public void MoveTo(Vector3 vIconLocalPos)
	{
		m_vTargetPos = new Vector3(m_vStartPos.x - vIconLocalPos.x, m_vStartPos.y - vIconLocalPos.y, m_vStartPos.z);
		m_bMoving = true;
	}

	void Update()
	{
		if (m_bMoving)
		{
			Vector3 vPos = Vector3.Lerp(transform.localPosition, m_vTargetPos, Mathf.Clamp01(_Speed * Time.deltaTime));

			// Snaps once close, so the ease ends instead of approaching forever.
			if ((vPos - m_vTargetPos).magnitude < 0.01f)
			{
				vPos = m_vTargetPos;
				m_bMoving = false;
			}

			transform.localPosition = vPos;
		}
	}
}
