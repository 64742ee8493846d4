using UnityEngine;

/// <summary>
/// Horizontal 0..1 slider dragged with the mouse (or a touch) inside the _Width x _Height area around
/// this transform, as the GUI camera sees it; once the pointer moves, Value follows it. A release
/// raises EventBtnUp; a release that left Value where the press found it also raises EventBtnClick.
/// PrevValue is the value the press found; the owner compares it with Value on release.
/// </summary>
public class SliderHorizontal : MonoBehaviour
{
	public Camera		_Camera;
	public Transform	_Handle;
	public float		_Width = 1f;
	public float		_Height = 0.2f;

	private float		m_fValue;
	private float		m_fPrevValue;
	private float		m_fPressX;
	private bool		m_bDragging = false;

	public event System.Action EventBtnUp;
	public event System.Action EventBtnClick;

	public float Value
	{
		get { return m_fValue; }
		set
		{
			m_fValue = Mathf.Clamp01(value);
			if (_Handle != null)
			{
				Vector3 vPos = _Handle.localPosition;
				vPos.x = (m_fValue - 0.5f) * _Width;
				_Handle.localPosition = vPos;
			}
		}
	}

	public float PrevValue
	{
		get { return m_fPrevValue; }
		set { m_fPrevValue = value; }
	}

	void Update()
	{
		Camera coCamera = (_Camera != null) ? _Camera : Camera.main;
		if (coCamera == null)
			return;

		Vector3 vPos = coCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, coCamera.nearClipPlane));
		Vector3 vLocal = vPos - transform.position;

		if (Input.GetMouseButtonDown(0) && Mathf.Abs(vLocal.x) <= _Width * 0.5f && Mathf.Abs(vLocal.y) <= _Height * 0.5f)
		{
			m_bDragging = true;
			m_fPrevValue = m_fValue;
			m_fPressX = vLocal.x;
		}

		// The handle follows the pointer only once it has moved, so a press and release in place is
		// a click.
		if (m_bDragging && Input.GetMouseButton(0) && vLocal.x != m_fPressX)
		{
			Value = Mathf.InverseLerp(-_Width * 0.5f, _Width * 0.5f, vLocal.x);
		}

		if (m_bDragging && Input.GetMouseButtonUp(0))
		{
			m_bDragging = false;
			bool bClick = m_fValue == m_fPrevValue;

			if (EventBtnUp != null)
				EventBtnUp();
			if (bClick && EventBtnClick != null)
				EventBtnClick();
		}
	}
}
