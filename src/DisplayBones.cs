/*
 * Draws editor gizmos for every descendant transform: a wire sphere at each, a line to its parent,
 * and for leaves a stub five bone sizes long along negative right.
 */
using UnityEngine;

public class DisplayBones : MonoBehaviour 
{
	public Color _Color = Color.red;
	public float _BoneSize = 1f;
	
	void OnDrawGizmos()
	{
		Gizmos.color = _Color;
		
		Transform[] transforms = GetComponentsInChildren<Transform>();
		foreach (Transform bone in transforms)
		{
			if (bone != transform && bone.parent)
			{
				Gizmos.DrawWireSphere(bone.position, _BoneSize);
				Gizmos.DrawLine(bone.position, bone.parent.position);
				if (bone.childCount == 0)
				{
					Gizmos.DrawLine(bone.position, bone.position - bone.right * _BoneSize * 5f);
				}
			}
		}
	}
}
