using System;
using UnityEngine;

/// <summary>
/// Base of the parts that show and hide with an animation. _EvEndShowing and _EvEndHiding are
/// called when an animated show or hide ends; SetVisible jumps to the end state without them. The
/// base has no animation: it switches its GameObject and ends at once.
/// </summary>
public class DialogInOut : MonoBehaviour
{
	public float _FadeTime = 0.5f;

	public Action _EvEndShowing;
	public Action _EvEndHiding;

	public float FadeTime
	{
		get { return _FadeTime; }
		set { _FadeTime = value; }
	}

	public virtual bool Visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			SetVisible(value);

			if (value)
			{
				if (_EvEndShowing != null)
					_EvEndShowing();
			}
			else if (_EvEndHiding != null)
			{
				_EvEndHiding();
			}
		}
	}

	/// <summary>
	/// True once fully shown.
	/// </summary>
	public virtual bool IsActive
	{
		get { return Visible; }
	}

	protected virtual void Awake()
	{
	}

	public virtual void SetVisible(bool bVisible)
	{
		gameObject.SetActive(bVisible);
	}

	public virtual void ResetComponent()
	{
		SetVisible(false);
	}
}
