using UnityEngine;

/// <summary>
/// Icon of a normal stage on the stage map: locked mark, "just unlocked" mark until the stage is
/// first selected, named extra icons (e.g. "VIP"), the medals (_IconMissions) and the selection
/// colour. A stage unlocked by the last game keeps its locked mark until ShowJustUnlocked.
/// </summary>
public class StageIconNormal : MonoBehaviour
{
	public Renderer				_Renderer;
	public GameObject			_IconLocked;
	public GameObject			_IconJustUnlocked;
	public StageIconMissions	_IconMissions;

	public Color				_ColorSelected = Color.white;
	public Color				_ColorNotSelected = Color.white;

	public bool Selected
	{
		set
		{
			if (_Renderer != null)
				_Renderer.material.color = value ? _ColorSelected : _ColorNotSelected;

			// Selecting the stage clears its just-unlocked state (BtnSelectStageNormal).
			if (value && _IconJustUnlocked != null)
				_IconJustUnlocked.SetActive(false);
		}
	}

	public void Init(StageDataNormalConsole coStageData)
	{
		Selected = false;
	}

	public void InitState(StageDataNormalConsole coStageData)
	{
		if (_IconLocked != null)
			_IconLocked.SetActive(coStageData.StageState == StageDataConsole.EStageStatus.LOCKED || coStageData.IsJustUnlocked);
		if (_IconJustUnlocked != null)
			_IconJustUnlocked.SetActive(coStageData.IsJustUnlockedNotSelected);

		_IconMissions.Init(coStageData);
	}

	public void ShowJustUnlocked()
	{
		if (_IconLocked != null)
			_IconLocked.SetActive(false);
		if (_IconJustUnlocked != null)
			_IconJustUnlocked.SetActive(true);
	}

	/// <summary>
	/// Shows or hides the child GameObject of that name, at any depth.
	/// </summary>
	public void SetIconVisible(string strIconName, bool bVisible)
	{
		Transform[] arrChildren = GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < arrChildren.Length; ++i)
		{
			if (arrChildren[i].name == strIconName)
				arrChildren[i].gameObject.SetActive(bVisible);
		}
	}
}
