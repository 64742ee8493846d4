/*
 * Shows a message pop-up that fades in, plays _Anim, types its text out in Update, blinks, then
 * hides itself after a delay. Show resets the state and starts the fade, and the fade's
 * end-showing callback plays the animation. Update stays off until EvEndAnimation enables it. When
 * typing finishes, blinking starts; the blink's stop event starts DelayedHide and raises
 * EventEndShowingMsg.
 */
using UnityEngine;
using System.Collections;

public class DialogSelectStageMsg : MonoBehaviour
{
    public DialogFadeInOut _DialogFadeInOut;
    public Animation _Anim;
    public TextMesh _Message;
    public BlinkGameObject _Blinking;
    public float _TimeShowingText = 0.5f;
    public float _DelayToHideMsg = 2f;

    int m_nCurrentIndex = 0;
    float m_fTimer = 0;
    string m_strMessageToShow;
    private bool m_bEnabled = true;

    /// <summary>
    /// Recomputed in Show as _TimeShowingText divided by the message length; for example, 0.5 s
    /// over 20 characters gives 0.025 s per letter.
    /// </summary>
    float m_fTimeForOneLetter = 0.1f;

    /// <summary>
    /// Start and end indexes of the next rich-text tag after the typed part, or -1 when there is
    /// none. While typing runs ahead of that tag, the tag is appended so the partial markup stays
    /// closed.
    /// </summary>
    int m_nStartFormattedIndex = -1;
    int m_nLastFormattedIndex = -1;

    public event System.Action EventEndShowingMsg;

    public bool Enabled
    {
        set
        {
            m_bEnabled = value;
        }
        get
        {
            return m_bEnabled;
        }
    }

    public bool Visible
    {
        set
        {
            // Hiding cancels DelayedHide and the blinking before the fade-out starts.
            if (!value)
            {
                _Blinking.EventStoppedBlinking -= EvEndBlinking;
                StopAllCoroutines();
                _Blinking.Stop();
            }

            _DialogFadeInOut.Visible = value;
        }

        get
        {
            return _DialogFadeInOut.Visible;
        }
    }

    void Awake()
    {
        _DialogFadeInOut._EvEndShowing += EvEndShowing;
        _DialogFadeInOut._EvEndHiding += EvEndHiding;
    }

    void Update()
    {
        m_fTimer += Time.deltaTime;
        if (m_fTimer >= m_fTimeForOneLetter)
        {
            m_fTimer -= m_fTimeForOneLetter;

            // At an opening '<' past the tracked tag, the cursor skips to just after its '>' and
            // the next tag's bounds are located.
            if (m_strMessageToShow[m_nCurrentIndex] == '<' && m_nCurrentIndex > m_nStartFormattedIndex)
            {
                m_nCurrentIndex = m_strMessageToShow.IndexOf('>', m_nCurrentIndex + 1)+1;
                m_nStartFormattedIndex = m_strMessageToShow.IndexOf('<', m_nCurrentIndex);
                m_nLastFormattedIndex = (m_nStartFormattedIndex < 0) ? -1 : m_strMessageToShow.IndexOf('>', m_nStartFormattedIndex);
            }

            if (m_nCurrentIndex < m_nStartFormattedIndex)
            {
                _Message.text = m_strMessageToShow.Substring(0, m_nCurrentIndex + 1) + m_strMessageToShow.Substring(m_nStartFormattedIndex, m_nLastFormattedIndex - m_nStartFormattedIndex + 1);
            }
            else
            {
                _Message.text = m_strMessageToShow.Substring(0, m_nCurrentIndex + 1);
            }

            m_nCurrentIndex++;

            // Reaching the letter just before the tracked tag jumps the cursor to that tag's '>',
            // so the tag is never typed character by character.
            if (m_nCurrentIndex == m_nStartFormattedIndex - 1)
            {
                m_nCurrentIndex = m_nLastFormattedIndex;
            }

            // Once the whole message is typed, blinking starts and Update turns itself off; the
            // blink's stop event carries the sequence on.
            if (m_nCurrentIndex >= m_strMessageToShow.Length)
            {
                _Blinking.Start();
                enabled = false;
            }
        }
    }

    void Init()
    {
    }

    void EvEndShowing()
    {
        _Anim.Play();
    }

    void EvEndHiding()
    {
        _Blinking.EventStoppedBlinking -= EvEndBlinking;
    }

    public void EvEndAnimation()
    {
        enabled = true;
    }

    void EvEndBlinking()
    {
        StartCoroutine(DelayedHide());

        if (EventEndShowingMsg != null)
            EventEndShowingMsg();
    }

    IEnumerator DelayedHide()
    {
        yield return new WaitForSeconds(_DelayToHideMsg);
        Visible = false;
    }

    /// <summary>
    /// Does nothing while Enabled is false. It re-subscribes EvEndBlinking exactly once, rewinds
    /// the animation to frame 0, and keeps Update off until EvEndAnimation. A null message throws
    /// on Length. An empty message makes the interval infinite, so Update never advances.
    /// </summary>
    public void Show(string strMessage)
    {
        if (m_bEnabled)
        {
            m_nStartFormattedIndex = -1;
            m_nLastFormattedIndex = -1;

            _Blinking.EventStoppedBlinking -= EvEndBlinking;
            _Blinking.Stop();
            _Blinking.EventStoppedBlinking += EvEndBlinking;

            Visible = true;
            _Anim.Rewind();
            gameObject.SampleAnimation(_Anim.clip, 0);

            m_nCurrentIndex = 0;
            _Message.text = string.Empty;

            m_strMessageToShow = strMessage;
            m_fTimeForOneLetter = _TimeShowingText / m_strMessageToShow.Length;

            enabled = false;

            // When the fade is already active, EvEndShowing is called directly rather than waiting
            // for the fade's event.
            if (_DialogFadeInOut.IsActive)
                EvEndShowing();
        }
    }

    /// <summary>
    /// Skips the fade-out by stopping coroutines, the animation and the blinking and hiding at
    /// once; it does nothing when already hidden and does not raise EventEndShowingMsg.
    /// </summary>
    public void HideNow()
    {
        if (Visible)
        {
            StopAllCoroutines();
            _Blinking.EventStoppedBlinking -= EvEndBlinking;
            _Anim.Stop();
            _Blinking.Stop();
            enabled = false;
            _DialogFadeInOut.SetVisible(false);
        }
    }
}
