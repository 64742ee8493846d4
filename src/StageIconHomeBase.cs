using UnityEngine;

/// <summary>
/// Hangar icon on the stage map. It shows the locked mark until the hangar tutorial has been done
/// (or ShowState unlocks it), a marker while a new item can be bought, and the selection colour.
/// </summary>
public class StageIconHomeBase : MonoBehaviour
{
	public Renderer		_Renderer;
	public GameObject	_IconLocked;
	public GameObject	_IconNewItemAvailable;
	public DialogUpgradeShopConsole	_UpgradeShop;	// the level's hangar shop, asked whether a new item can be bought

	public Color		_ColorSelected = Color.white;
	public Color		_ColorNotSelected = Color.white;

	public bool IconNewItemAvailableVisible
	{
		set
		{
			if (_IconNewItemAvailable != null)
				_IconNewItemAvailable.SetActive(value);
		}
	}

	public bool Selected
	{
		set
		{
			if (_Renderer != null)
				_Renderer.material.color = value ? _ColorSelected : _ColorNotSelected;
		}
	}

	/// <summary>
	/// The hangar has no stage data, so the argument may be null.
	/// </summary>
	public void Init(StageDataConsole coStageData)
	{
		IconNewItemAvailableVisible = false;
		Selected = false;
	}

	public void InitState(StageDataConsole coStageData)
	{
		ShowState(PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1 ? StageDataConsole.EStageStatus.LOCKED : StageDataConsole.EStageStatus.UNLOCKED);
		IconNewItemAvailableVisible = _UpgradeShop != null && _UpgradeShop.IsNewItemAvailable;
	}

	public void ShowState(StageDataConsole.EStageStatus eState)
	{
		if (_IconLocked != null)
			_IconLocked.SetActive(eState == StageDataConsole.EStageStatus.LOCKED);
	}
}
