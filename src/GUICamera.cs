using UnityEngine;

/// <summary>
/// The camera that renders the dialogs.
/// </summary>
public class GUICamera : TSingleton<GUICamera>
{
	public Camera _GUICamera;

	protected override void Awake()
	{
		base.Awake();

		if (_GUICamera == null)
			_GUICamera = camera;
	}
}
