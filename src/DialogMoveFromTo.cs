using UnityEngine;

/// <summary>
/// Places the object between two local positions by a 0..1 percent.
/// </summary>
public class DialogMoveFromTo : MonoBehaviour
{
	public Vector3 _From;
	public Vector3 _To;

	public void SetPosNow(float fPercent)
	{
		transform.localPosition = Vector3.Lerp(_From, _To, fPercent);
	}
}
