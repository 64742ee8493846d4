// Stand-in for the stage gameplay: the stage camera, read for its position along the stage ("fast position").
using UnityEngine;

/// <summary>
/// The camera does not move by itself. A fast position is a whole world unit along z.
/// </summary>
public class GameCamera : TSingleton<GameCamera>
{
	public static Vector3 CameraPosition
	{
		get { return singleton != null ? singleton.transform.position : Vector3.zero; }
	}

	/// <summary>Happening "camera moved on": the stage scrolls fDistance units along z.</summary>
	public void MoveOn(float fDistance)
	{
		transform.position += Vector3.forward * fDistance;
	}

	public int fast_pos
	{
		get { return DistanceToFastPos(transform.position.z); }
	}

	public int DistanceToFastPos(float fZ)
	{
		return Mathf.FloorToInt(fZ);
	}

	/// <summary>Objects below the water surface (y &lt; 0) get their depth as offset; others none.</summary>
	public static float GetFastPosWaterOffset(Vector3 vPosition)
	{
		return Mathf.Max(0f, -vPosition.y);
	}
}
