using UnityEngine;

/// <summary>
/// Plain dialog button. While disabled it shows _GameObjectDisabled, when one is set.
/// </summary>
public class TButton : TDialogComponent
{
	public GameObject _GameObjectDisabled;

	public override bool Enabled
	{
		get { return base.Enabled; }
		set
		{
			base.Enabled = value;

			if (_GameObjectDisabled != null)
				_GameObjectDisabled.SetActive(!value);
		}
	}
}
