using UnityEngine;

/// <summary>
/// Description of the selected upgrade in the hangar. Entry 0 of _TextIDs describes equipping the
/// item (level -1), entry n+1 the upgrade that follows level n; a level past the list shows the last.
/// </summary>
public class UpgradeShopDetails : MonoBehaviour
{
	public TextMesh		_Text;
	public string[]		_TextIDs;

	public void Show(int nUpgradeLevel)
	{
		gameObject.SetActive(true);

		if (_Text != null && _TextIDs != null && _TextIDs.Length > 0)
		{
			int nIndex = Mathf.Clamp(nUpgradeLevel + 1, 0, _TextIDs.Length - 1);
			_Text.text = TSingleton<LocalizationManager>.singleton.GetText(_TextIDs[nIndex]);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
