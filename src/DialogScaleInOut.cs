using UnityEngine;

/// <summary>
/// Show and hide animation via animation scale.
/// </summary>
public class DialogScaleInOut : DialogInOut
{
    /// <summary>
    /// Internal machine states.
    /// </summary>
    protected enum EState
    {
        HIDE_SCALE,
        SCALE_IN,
        ACTIVE,
        SCALE_OUT
    };

    /// <summary>
    /// Fade in/out time in seconds.
    /// </summary>
    public float _FadeInOutTime = 0.5f;


    protected EState m_eState = EState.ACTIVE; //!< Internal machine state.
    protected float m_fTimer; //!< Timer for showing and hiding.

    protected Transform m_COTransform; //!< Fast transform variable.

    protected Vector3 m_vInitScale;

    /// <summary>
    /// Get or sets visibility to dialog.
    /// </summary>
    public override bool Visible
    {
        // A dialog that is scaling in already counts as visible, so a repeated show request does
        // not restart it.
        get { return (m_eState == EState.ACTIVE) || (m_eState == EState.SCALE_IN); }
        set
        {
            // We want to show a dialog
            if (value)
            {
                // Activate gameobject
                this.gameObject.SetActive(true);

                // We don't have to start a show animation, if we are showing one.
                if ((m_eState == EState.HIDE_SCALE) || (m_eState == EState.SCALE_OUT))
                    m_eState = EState.SCALE_IN;
            }
            else
            {
                // We want to hide a dialog
                // We don't have to start a hide animation, if we are hiding one.
                if ((m_eState == EState.ACTIVE) || (m_eState == EState.SCALE_IN))
                {
                    m_eState = EState.SCALE_OUT;
                }
            }
        }
    }

    public override bool IsActive
    {
        get
        {
            return m_eState == EState.ACTIVE;

        }
    }


    /// <summary>
    /// Initializes a dialog.
    /// </summary>
    protected override void Awake()
    {
        m_COTransform = transform;
        m_vInitScale = m_COTransform.localScale;
        // The default ACTIVE state is fully shown, so a first hide scales out over the whole time.
        m_fTimer = _FadeInOutTime;
        base.Awake();
    }


    /// <summary>
    /// Updates the scale animation according to the current state.
    /// </summary>
    private void Update()
    {
        switch (m_eState)
        {
            case EState.HIDE_SCALE:
                break;

            case EState.SCALE_IN:
                UpdateScaleIn();
                break;

            case EState.ACTIVE:
                break;

            case EState.SCALE_OUT:
                UpdateScaleOut();
                break;
        }
    }

    /// <summary>
    /// Updates a scale when the dialog is scale out.
    /// </summary>
    protected virtual void UpdateScaleOut()
    {
        m_fTimer -= Time.deltaTime;
        if (m_fTimer > 0)
        {
            // The scale is the remaining time as a fraction of _FadeInOutTime. For example, 0.25 s
            // left of 0.5 gives half size.
            SetScale(m_fTimer / _FadeInOutTime);
        }
        else
        {
            m_fTimer = 0;
            SetScale(0);
            m_eState = EState.HIDE_SCALE;
            // Raised once, at the moment the state reaches HIDE_SCALE. The gameObject is left
            // active here.
            if (_EvEndHiding != null) _EvEndHiding();
        }
    }

    /// <summary>
    /// Updates a scale when the dialog is scale in.
    /// </summary>
    protected virtual void UpdateScaleIn()
    {
        m_fTimer += Time.deltaTime;
        if (m_fTimer < _FadeInOutTime)
        {
            SetScale(m_fTimer / _FadeInOutTime);
        }
        else
        {
            m_fTimer = _FadeInOutTime;
            SetScale(1);
            m_eState = EState.ACTIVE;
            if (_EvEndShowing != null) _EvEndShowing();
        }
    }

    /// <summary>
    /// Sets a specific scale.
    /// </summary>
    /// <param name="fScale">Scale in range from 0 to 1.</param>
    protected virtual void SetScale(float fScale)
    {
        m_COTransform.localScale = m_vInitScale * fScale;
    }

    /// <summary>
    /// Sets a visiblity of dialog.
    /// </summary>
    /// <param name="bVisible">Whether is visible.</param>
    public override void SetVisible(bool bVisible)
    {
        if (bVisible)
        {
            SetScale(1);
            m_eState = EState.ACTIVE;
            this.gameObject.SetActive(true);
            m_fTimer = _FadeInOutTime;
        }
        else
        {
            SetScale(0);
            m_eState = EState.HIDE_SCALE;
            this.gameObject.SetActive(false);
            m_fTimer = 0;
        }
    }
    /// <summary>
    /// Takes the current scale as the new full size and reapplies the scale for the current
    /// animation progress. It is skipped before Awake has cached the transform.
    /// </summary>
    public void UpdateInitScale()
    {
        m_vInitScale = this.transform.localScale;
        if (m_COTransform)
        {
            SetScale(m_fTimer / _FadeInOutTime);
        }
    }

}
