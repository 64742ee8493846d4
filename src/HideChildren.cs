/*
 * Editor context-menu commands that hide or reveal every descendant in the Hierarchy window.
 */
using UnityEngine;

public class HideChildren : MonoBehaviour 
{
	private bool m_Hide = false;

	[ContextMenu("Hide")]
	private void Hide()
	{
		m_Hide = true;
		Transform[] trs = GetComponentsInChildren<Transform>();
		// Index 0 is this object's own Transform, which is left visible.
		for (int i = 1; i < trs.Length; i++)
		{
			trs[i].gameObject.hideFlags = HideFlags.HideInHierarchy;
		}
	}

	[ContextMenu("Show")]
	private void Show()
	{
		m_Hide = false;
		Transform[] trs = GetComponentsInChildren<Transform>();
		for (int i = 1; i < trs.Length; i++)
		{
			trs[i].gameObject.hideFlags = HideFlags.None;
		}
	}

}
