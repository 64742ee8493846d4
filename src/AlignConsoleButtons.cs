using UnityEngine;

/// <summary>
/// Lines up the active gamepad hints in a row, _Spacing apart, so hidden hints leave no gap.
/// </summary>
public class AlignConsoleButtons : MonoBehaviour
{
	public Transform[] _Buttons;
	public float _Spacing = 1f;

	public void Align()
	{
		float fPosX = 0f;

		for (int i = 0; i < _Buttons.Length; ++i)
		{
			if (_Buttons[i] == null || !_Buttons[i].gameObject.activeSelf)
				continue;

			Vector3 vPos = _Buttons[i].localPosition;
			vPos.x = fPosX;
			_Buttons[i].localPosition = vPos;
			fPosX += _Spacing;
		}
	}
}
