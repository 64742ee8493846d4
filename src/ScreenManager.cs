/*
 * Tracks the native screen size and DPI alongside the size the game currently renders at, and
 * changes the device resolution on request. The static constructor captures the native size once.
 * SetLowResolution, SetFullResolution and SetScreenScale route through the singleton to
 * SetResolution, which updates the current size and DPI and then runs a coroutine that switches
 * resolution behind a clearing camera and raises ResolutionChangedEvent afterwards. QualityManager
 * sets ScreenScaleLow, the scale used for low resolution.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent(typeof(Camera))]
public class ScreenManager : TSingleton<ScreenManager>
{
    private Camera                 m_CoClearCamera;

    public  static event Action<int, int> ResolutionChangedEvent;

    /// <summary>
    /// Always true, so SetResolution acts only on forced calls; the non-forced paths just record
    /// the scale.
    /// </summary>
    public  static bool            FixedResolution
    {
        get { return true; }
    }

    public  static int             Width
    {
        get { return m_nWidth; }
    }

    public  static int             Height
    {
        get { return m_nHeight; }
    }

    public  static float          Aspect
    {
        get { return m_fAspectRatio; }
    }

    public  static float           DPI
    {
        get { return m_fDPI; }
    }

    public  static int             ScreenWidth
    {
        get { return m_nScreenWidth; }
    }

    public  static int             ScreenHeight
    {
        get { return m_nScreenHeight; }
    }

    public  static float           ScreenDPI
    {
        get { return m_fScreenDPI; }
    }

    public static float            ScreenScale
    {
        get { return m_fScreenScale; }
    }

    public static float            ScreenScaleLow
    {
        get { return m_fScreenScaleLow; }
        set { m_fScreenScaleLow = value; }
    }

    private static int             m_nWidth;
    private static int             m_nHeight;
    private static float           m_fDPI;
    private static float           m_fAspectRatio  = 1f;

    private static int             m_nScreenWidth;
    private static int             m_nScreenHeight;
    private static float           m_fScreenDPI;
    private static float           m_fScreenScaleLow = 1.0f;
    private static float           m_fScreenScale = 1.0f;

    /// <summary>
    /// Lazily caches the camera that RequireComponent guarantees; it is enabled only around a
    /// resolution switch.
    /// </summary>
    private Camera                 ClearCamera
    {
        get 
        {
            if (m_CoClearCamera == null)
            {
                m_CoClearCamera = camera;
            }
            return m_CoClearCamera; 
        }
    }

    /// <summary>
    /// Runs once when the type is first used, so the native size is whatever Screen reports at that
    /// moment, and the current size starts equal to it.
    /// </summary>
    static ScreenManager()
    {
        //! Current resolution
        m_nWidth        = m_nScreenWidth = Screen.width;
        m_nHeight       = m_nScreenHeight = Screen.height;
        m_fAspectRatio  = (float)m_nWidth / (float)m_nHeight;
    }

    protected override void Awake()
    {
        base.Awake();    
        DontDestroyOnLoad(gameObject);

        if (ClearCamera)
        {
            ClearCamera.enabled = false;
        }

        m_fDPI          = m_fScreenDPI = Screen.dpi;
                
        m_fDPI          = m_fScreenDPI = DisplayMetricsAndroid.DensityDPI;
    }
                        
    /// <summary>
    /// Forced, this rescales the native size by ScreenScaleLow: 0.5 on 1920x1080 asks for 960x540.
    /// </summary>
    public static void SetLowResolution(bool bForce = false)
    {
        if (bForce)
        {   
            if (ScreenManager.singleton)
            {
                ScreenManager.singleton.SetResolution(Mathf.RoundToInt(m_fScreenScaleLow * m_nScreenWidth), Mathf.RoundToInt(m_fScreenScaleLow * m_nScreenHeight), true);
            }
        }
        else
        {
            SetScreenScale(m_fScreenScaleLow);
        }
    }
    
    /// <summary>
    /// Resets the scale to 1 and asks for the native size without forcing.
    /// </summary>
    public static void SetFullResolution()
    {
        m_fScreenScale = 1.0f;
        if (ScreenManager.singleton)
        {
            ScreenManager.singleton.SetResolution(m_nScreenWidth, m_nScreenHeight, false);
        }
    }
    
    public static void SetScreenScale(float fScale)
    {
        if (ScreenManager.singleton)
        {
            ScreenManager.singleton.ChangeScreenScale(fScale);
        }
    }

    /// <summary>
    /// Stores the scale, then rounds the scaled native size; for example 0.75 on 1280x720 gives
    /// 960x540.
    /// </summary>
    void ChangeScreenScale(float fScale)
    {
        m_fScreenScale     = fScale;
        int nWidth         = Mathf.RoundToInt(m_nScreenWidth * fScale);
        int nHeight        = Mathf.RoundToInt(m_nScreenHeight * fScale);
        SetResolution(nWidth, nHeight, false);
    }

    void SetResolution(int nWidth, int nHeight, bool bForce = false)
    {        
        if (!FixedResolution || bForce)
        {
            // Results of 128 or less on either side fall back to the native size, so a very small
            // scale restores full resolution.
            if (nWidth <= 128 || nHeight <= 128)    // Some devices might go bananas for resolutions equal or smaller than 128 wide/high.
            {
                nWidth = m_nScreenWidth;
                nHeight = m_nScreenHeight;
            }

            // Skips the switch when the size is unchanged, so repeated calls don't restart the
            // coroutine.
            if (m_nWidth != nWidth || m_nHeight != nHeight)
            {
                m_nWidth = nWidth;
                m_nHeight = nHeight;
                
                float fScale = (float)nWidth / (float)m_nScreenWidth;
                // DPI scales with the width. For example, a width scale of 0.5 gives half the
                // screen DPI.
                m_fDPI = m_fScreenDPI * fScale;
        
                if (ClearCamera != null)
                {
                    StartCoroutine(ChangeResolution(nWidth, nHeight));
                }
            }
        }
    }
    
    /// <summary>
    /// Turns the clearing camera on for several frames around Screen.SetResolution, turns it off
    /// again, and waits one more frame before notifying listeners with the new size.
    /// </summary>
    IEnumerator ChangeResolution(int nWidth, int nHeight)
    {
        ClearCamera.enabled = true;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame(); // Call twice since Screen.SetResolution may skip one WaitForEndOfFrame()
        yield return new WaitForEndOfFrame();
        Debug.Log("----> SetResolution: " + nWidth + "x" + nHeight);
        Screen.SetResolution(nWidth, nHeight, true);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame(); // Call twice since Screen.SetResolution may skip one WaitForEndOfFrame()
        yield return new WaitForEndOfFrame();
        ClearCamera.enabled = false;
        yield return new WaitForEndOfFrame(); // Get a frame to have the new camera on backbuffer.
        
        if (ResolutionChangedEvent != null)
        {
            ResolutionChangedEvent(nWidth, nHeight);
        }
    }
}
