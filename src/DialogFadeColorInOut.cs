/*
 * A four-state fader that tints every renderer in _Renderers and an optional TextMesh between
 * _ColorFrom and _ColorTo along _Anim. Setting Visible starts a move in or out, Update advances
 * m_fTimer with unscaled time, and reaching either end fires the base class's end event.
 * SetVisible jumps to an end state at once.
 */
using UnityEngine;

public class DialogFadeColorInOut : DialogInOut
{
	public float _MoveTime = 0.5f;

	public Renderer[] _Renderers;
	public TextMesh _Text;
	public AnimationCurve _Anim;
	
	public Color _ColorFrom = Color.white;
	public Color _ColorTo = Color.white;
	
	protected EState m_eState;
	protected float m_fTimer = 0.0f;	
	
	protected enum EState
	{
		HIDE,
		MOVE_IN,
		ACTIVE,
		MOVE_OUT,
	};
	
	public override bool Visible
	{
		get { return m_eState != EState.HIDE; }
		set
		{
			// Reversing mid-fade keeps m_fTimer, so the fade continues from the current colour; at
			// 0.2 of 0.5 seconds into MOVE_IN, hiding counts down from 0.2.
			if (value)
			{
				if(m_eState == EState.HIDE ||  m_eState == EState.MOVE_OUT)
				{
					m_eState = EState.MOVE_IN;
				}
			}
			else
			{
				if (m_eState == EState.ACTIVE || m_eState == EState.MOVE_IN)
				{
					m_eState = EState.MOVE_OUT;
				}
			}
		}
	}
	
	public override bool IsActive
	{
		get { return m_eState == EState.ACTIVE; }
	}
	
	public float FadeTime
	{
		set 
		{
			// Rescales the timer to keep the same progress: 0.25 of 0.5 becomes 0.5 of 1.0.
			m_fTimer = m_fTimer/_MoveTime*value;
			_MoveTime = value;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
	}

	void Update()
	{
		switch (m_eState)
		{
			case EState.HIDE:
				break;
			case EState.MOVE_IN:
				UpdateMoveIn();
				break;
			case EState.ACTIVE:
				break;
			case EState.MOVE_OUT:
				UpdateMoveOut();
				break;
		}
	}

	void UpdateMoveOut()
	{
		// Unscaled time keeps the fade running while Time.timeScale is 0.
		m_fTimer -= Time.unscaledDeltaTime;
		
		if (m_fTimer > 0f)
		{
			SetColor(m_fTimer/_MoveTime);
		}
		else
		{
			m_fTimer = 0f;
			
			SetColor(0f);
			
			m_eState = EState.HIDE;
			
			if (_EvEndHiding != null)
				_EvEndHiding();
		}
	}
	
	
	void UpdateMoveIn()
	{	
		m_fTimer += Time.unscaledDeltaTime;
		
		if (m_fTimer < _MoveTime)
		{
			SetColor(m_fTimer/_MoveTime);
		}
		else
		{
			m_fTimer = _MoveTime;
			
			SetColor(1f);
			
			m_eState = EState.ACTIVE;
			
			if (_EvEndShowing != null)
				_EvEndShowing();	
		}
	}
	
	protected virtual void SetColor(float fColorPercent)
	{
		if (_Renderers.Length > 0)
		{
			for (int i = 0; i < _Renderers.Length; i++)
			{
				// The curve reshapes the linear progress before blending, so each renderer and the
				// text get the same colour.
				_Renderers[i].material.color = Color.Lerp(_ColorFrom, _ColorTo, _Anim.Evaluate(fColorPercent));
			}
		}

		if (_Text != null)
		{
			_Text.color = Color.Lerp(_ColorFrom, _ColorTo, _Anim.Evaluate(fColorPercent));
		}
	}

	/// <summary>
	/// Jumps straight to the end state without raising _EvEndShowing or _EvEndHiding.
	/// </summary>
	public override void SetVisible ( bool bVisible )
	{
		if (bVisible)
		{
			SetColor(1f);
			m_eState = EState.ACTIVE;
			m_fTimer = _MoveTime;
		} 
		else 
		{
			SetColor(0f);
			m_eState = EState.HIDE;
			m_fTimer = 0f;
		}
	}

	public override void ResetComponent ()
	{
		SetVisible(false);
	}
	
	public void SetFromTo(Color vFrom, Color vTo)
	{
		_ColorFrom = vFrom;
		_ColorTo = vTo;
	}
}
