/*
 * Picks and applies graphics quality settings for the running device and keeps the player's
 * choices in PlayerPrefs. Awake reads the stored post-processing, anti-aliasing, resolution and
 * quality level, classifies the GPU from its lowercased name, probes render texture support,
 * indexes the inspector quality options by level and picks a water material. It then applies the
 * default level, kept as the fallback option, and then the stored level. A coroutine later fetches
 * a JSON config from _ConfigURL whose first matching device entry overrides those choices through
 * the same property setters, which persist each value. SelectQuality pushes an option into frame
 * rate, texture limit and shader LOD and raises EventQualityChanged, while the resolution setter
 * feeds ScreenManager.ScreenScaleLow.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using Prime31;                            
                                          
/// <summary>
/// Inspector-set bundle of engine settings for one quality level; SelectQuality copies the frame
/// rate, texture limit and shader LOD from it.
/// </summary>
[System.Serializable]
public class QualityOption
{
    public CustomQualityLevel           _QualityLevel;

    public int                          _MasterTextureLimit;
    public int                          _ShaderMaximumLOD;
    public int                          _TargetFrameRate;
    public bool                         _RenderVignette = true;
}

/// <summary>
/// Pairs a GPU name fragment with a water material; Awake picks the first entry whose fragment
/// appears in the lowercased device name, so fragments must be lowercase to match.
/// </summary>
[System.Serializable]
public class PlatformCustomMaterials
{
    public string                       _GraphicsDeviceName;
    public Material                     _WaterMaterial;
}

public class QualityManager : TSingleton<QualityManager>
{
    static   public        bool         _ForceReparentObjects = false;

    /// <summary>
    /// Filled from _QualityOptions in Awake; being static, it is shared with the static
    /// SelectQuality.
    /// </summary>
    private  static Dictionary<CustomQualityLevel, QualityOption> m_QualityOptionsDict = new Dictionary<CustomQualityLevel, QualityOption>();
    private  static Dictionary<string, PlatformCustomMaterials> m_PlatformCustomMaterialsDict = new Dictionary<string, PlatformCustomMaterials>();
    /// <summary>
    /// Fallback used when SelectQuality gets a level with no entry; Awake sets it to the option
    /// chosen for _DefaultQualityLevel.
    /// </summary>
    private  static QualityOption m_DefaultQualityOption = null;
    private  static string        m_GraphicsDeviceName;
    /// <summary>
    /// Number taken from the first run of digits in the device name, as worked out by
    /// GetGeneration.
    /// </summary>
    private  static int           m_GraphicsDeviceGeneration;

    private  static Material      m_CurrentPlatformWaterMaterial;
                                  
    public QualityOption[]              _QualityOptions;
    /// <summary>
    /// Awake reads element 0 as the fallback water material, so this array needs at least one
    /// entry.
    /// </summary>
    public PlatformCustomMaterials[]    _AndroidCustomShaders;
    public Material                     _WP8WaterMaterial;

    public CustomQualityLevel           _DefaultQualityLevel;

                                                
    public Shader[]                     _PreloadShaders;
                                                                        
    /// <summary>
    /// Option last applied by SelectQuality; SystemManager checks it for null to decide whether to
    /// set its own frame rate.
    /// </summary>
    public static QualityOption         _Selected;
    public static CustomQualityLevel    _CurrentQualityLevel;

    public static int                   _ShaderMaximumLOD;
    /// <summary>
    /// Fraction of the native screen height used for low-resolution rendering, set by the
    /// ScreenResolution setter and reset to 1 by SelectQualityAndroid.
    /// </summary>
    public static float                 _ResolutionMult;
    public static int                   _Width;                         
    public static int                   _Height;                        
    public static RenderTextureFormat   _RenderTextureDefaultFormat;
    
    static public        bool         _TilesActivation = true;
    static public        bool         _ForceDisableTiles = false;
    static public        bool         _EnableBullets = true;
    static public        bool         _EnableExplosions = true;
    static public        bool         _SpawnBonuses = true;
    static public        bool         _SpawnWaves = true;
    static public        bool         _RenderCubeFonts = true;
    static public        bool         _ShowHumans = true;
    static public        bool         _ShowCannons = true;
    static public        bool         _BulletCollisions = true;
    static public        bool         _BulletParticleFX = true;
    static public        bool         _ScaleBullets = true;
    static public        bool         _AnimateBullets = true;
    static public        bool         _EnableColliders = true;

    private              int          m_nFrames;
    private              int          m_nFPS;
    private              float        m_fFPSRefreshTime;

    private              Material[]   m_ShaderCacheMaterials;

    /// <summary>
    /// Saved as 1 or 0 under QualityPostpro on each set; Awake reads it back with 1 as the default.
    /// </summary>
    public  bool                Postpro
    {
        get { return m_bPostpro; }
        set
        {
            m_bPostpro = value;
            PlayerPrefs.SetInt("QualityPostpro", m_bPostpro ? 1 : 0);
        }
    }

    /// <summary>
    /// Setting this both persists the mode and applies it to QualitySettings at once, while Awake
    /// only reapplies a stored mode other than None.
    /// </summary>
    public  AntiAliasingMode    AntiAliasing
    { 
        get { return m_AntiAliasing; } 
        set 
        {
            m_AntiAliasing = value;
            PlayerPrefs.SetInt("QualityAntiAliasing", (int)AntiAliasing);
            QualitySettings.antiAliasing = (int)AntiAliasing;
        }
    }

    /// <summary>
    /// Turns the chosen resolution into a scale of the native screen height and hands it to
    /// ScreenManager.ScreenScaleLow. For example, Res720p on a screen 1440 pixels tall gives 720 /
    /// 1440 = 0.5. IDs without a branch here, such as the default Res900p, start from the current
    /// height capped at 1080.
    /// </summary>
    public  ScreenResolutionID  ScreenResolution
    {
        get { return m_ScreenResolution; }
        set
        {
            m_ScreenResolution  = value;
            PlayerPrefs.SetInt("QualityResolution", (int)m_ScreenResolution);
            float fScreenHeight = Mathf.Min(1080, ScreenManager.Height);

            if (m_ScreenResolution == ScreenResolutionID.Res540p)
            {
                fScreenHeight = 540.0f;
            }
            else if (m_ScreenResolution == ScreenResolutionID.Res720p)
            {
                fScreenHeight = 720.0f;
            }
            else if (m_ScreenResolution == ScreenResolutionID.Res1080p)
            {
                fScreenHeight = 1080.0f;
            }

            // Never aims above the native height, so the scale stays at most 1; asking for 1080p
            // on a screen 720 pixels tall gives a scale of 1.
            fScreenHeight = Mathf.Min(fScreenHeight, ScreenManager.ScreenHeight);

            float fNewScreenScale = Mathf.Min(1.0f, fScreenHeight / ScreenManager.ScreenHeight);
            _ResolutionMult       = fNewScreenScale;
            ScreenManager.ScreenScaleLow = fNewScreenScale;
        }
    }

    /// <summary>
    /// Persists the level and forces SelectQuality, so engine settings are reapplied and listeners
    /// notified even when the level is unchanged.
    /// </summary>
    public CustomQualityLevel CustomQuality
    {
        get { return m_CustomQualityLevel; }
        set
        {
            m_CustomQualityLevel = value;
            PlayerPrefs.SetInt("QualityLevel", (int)m_CustomQualityLevel);

            SelectQuality(m_CustomQualityLevel, true);
        }
    }

    private static GraphicsDeviceFamily m_GraphicsDeviceFamily = GraphicsDeviceFamily.Unknown;
    public static GraphicsDeviceFamily GPUFamily
    {
        get { return m_GraphicsDeviceFamily; }
    }

    public static int GPUGeneration
    {
        get { return m_GraphicsDeviceGeneration; }
    }

    public static Material WaterMaterial
    {
        get            { return m_CurrentPlatformWaterMaterial; }
    }

    public  enum GraphicsDeviceFamily
    {
        Unknown,
        Mali,
        Tegra,
        PowerVR,
        Adreno,
    }

    private bool    m_bPostpro;
    private AntiAliasingMode m_AntiAliasing;
    private ScreenResolutionID m_ScreenResolution;
    private CustomQualityLevel m_CustomQualityLevel;

    public static event Action EventQualityChanged;

    public string _ConfigURL;

    /// <summary>
    /// Order matters here: the family must be known before GetGeneration, which reads it for Tegra;
    /// the default option must be selected and stored before any later SelectQuality falls back to
    /// it; ScreenScaleLow is reset before the resolution setter recomputes it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        int nDefaultPostpro = 1;
        int nDefaultQualityLevel = (int)CustomQualityLevel.High;

        // Missing keys give post-processing on, no anti-aliasing, Res900p and High quality.
        m_bPostpro                    = PlayerPrefs.GetInt("QualityPostpro", nDefaultPostpro) == 0 ? false : true;
        m_AntiAliasing                = (AntiAliasingMode)PlayerPrefs.GetInt("QualityAntiAliasing", (int)AntiAliasingMode.None);
        if (m_AntiAliasing != AntiAliasingMode.None)
        {
            QualitySettings.antiAliasing  = (int)m_AntiAliasing;
        }

        m_ScreenResolution            = (ScreenResolutionID)PlayerPrefs.GetInt("QualityResolution", (int)ScreenResolutionID.Res900p);
        m_CustomQualityLevel          = (CustomQualityLevel)PlayerPrefs.GetInt("QualityLevel", (int)nDefaultQualityLevel);

        DontDestroyOnLoad(gameObject);

        // Lowercased so the substring checks below and the lowercase water-material fragments
        // match however the driver capitalises its name.
        m_GraphicsDeviceName                                = SystemInfo.graphicsDeviceName.ToLower();
        if (m_GraphicsDeviceName.Contains("adreno"))
        {
            m_GraphicsDeviceFamily = GraphicsDeviceFamily.Adreno;
        }
        else if (m_GraphicsDeviceName.Contains("powervr"))
        {
            m_GraphicsDeviceFamily = GraphicsDeviceFamily.PowerVR;
        }
        else if (m_GraphicsDeviceName.Contains("tegra"))
        {
            m_GraphicsDeviceFamily = GraphicsDeviceFamily.Tegra;
        }
        else if (m_GraphicsDeviceName.Contains("mali"))
        {
            m_GraphicsDeviceFamily = GraphicsDeviceFamily.Mali;
        }
        else
        {
            m_GraphicsDeviceFamily = GraphicsDeviceFamily.Unknown;
        }

        m_GraphicsDeviceGeneration = GetGeneration(m_GraphicsDeviceName);

        // Clears the shader cache on drivers whose name contains "immersion", or on PowerVR parts
        // whose name's first number is 544.
        if (m_GraphicsDeviceName.Contains("immersion") || (m_GraphicsDeviceFamily == GraphicsDeviceFamily.PowerVR && m_GraphicsDeviceGeneration == 544))
        {
            Handheld.ClearShaderCache();
        }

        //!Check if the device support RGB565
        _RenderTextureDefaultFormat                      = RenderTextureFormat.Default;
        // Creates a small render texture in the Default format to see what the device actually
        // gives; if that turns out to be RGB565, ARGB32 becomes the default format instead.
        RenderTexture testrt                             = new RenderTexture(16, 16, 0, _RenderTextureDefaultFormat);
        testrt.Create();

        if (testrt.format == RenderTextureFormat.RGB565)
        {
            _RenderTextureDefaultFormat                  = RenderTextureFormat.ARGB32;
        }

        testrt.Release();

        foreach (QualityOption option in _QualityOptions)
        {
            // Dictionary.Add throws on a repeated key, so each entry in _QualityOptions needs its
            // own quality level.
            m_QualityOptionsDict.Add(option._QualityLevel, option);
        }

        m_CurrentPlatformWaterMaterial = _AndroidCustomShaders[0]._WaterMaterial;
        // The first matching entry wins; with no match the first entry's material stays.
        for (int i = 0; i < _AndroidCustomShaders.Length; ++i)
        {
            PlatformCustomMaterials platformInfo = _AndroidCustomShaders[i];
            if (m_GraphicsDeviceName.Contains(platformInfo._GraphicsDeviceName))
            {
                m_CurrentPlatformWaterMaterial = platformInfo._WaterMaterial;
                break;
            }
        }
        
        SelectQuality(_DefaultQualityLevel, true);
        m_DefaultQualityOption          = _Selected;
        ScreenManager.ScreenScaleLow    = 1.0f;
        // Assigning through the property runs its setter, which saves the value and recomputes
        // ScreenScaleLow from the stored resolution.
        ScreenResolution                = m_ScreenResolution;
        SelectQuality(m_CustomQualityLevel, true);

        // Starts the remote config fetch; once it arrives, its result can override everything set
        // above.
        StartCoroutine(DownloadConfig());
    }

    void Start()
    {
        m_fFPSRefreshTime               = Time.realtimeSinceStartup;
    }

    public  void CacheShaders()
    {
        return;
    }

    /// <summary>
    /// Destroys any cached materials before the base class tears down the singleton.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_ShaderCacheMaterials != null)
        {
            for (int i = 0; i < m_ShaderCacheMaterials.Length; ++i)
            {
                if (m_ShaderCacheMaterials[i])
                {
                    DestroyImmediate(m_ShaderCacheMaterials[i]);
                    m_ShaderCacheMaterials[i]   = null;
                }
            }
        }

        base.OnDestroy();
    }

    public static void SelectQuality(CustomQualityLevel quality_level)
    {
        SelectQuality(quality_level, false);
    }

    /// <summary>
    /// Looks up the option for the level, or falls back to m_DefaultQualityOption. Engine settings
    /// are pushed only when the level differs from the current one or force is set.
    /// _CurrentQualityLevel takes the level of the option actually applied, so a missing level
    /// records the default's level.
    /// </summary>
    public static void SelectQuality(CustomQualityLevel quality_level, bool force)
    {
        if (m_QualityOptionsDict.ContainsKey(quality_level))
        {
            _Selected           = m_QualityOptionsDict[quality_level];
        }
        else
        {
            _Selected           = m_DefaultQualityOption;
        }

        if (_CurrentQualityLevel != quality_level || force)
        {
            _CurrentQualityLevel            = _Selected._QualityLevel;
            Application.targetFrameRate     = _Selected._TargetFrameRate;
            QualitySettings.masterTextureLimit = _Selected._MasterTextureLimit;

            Shader.globalMaximumLOD         = _ShaderMaximumLOD = _Selected._ShaderMaximumLOD;

            if (EventQualityChanged != null)
            {
                EventQualityChanged();
            }
        }
    }

    /// <summary>
    /// Restores full-size rendering and forces High quality.
    /// </summary>
    void SelectQualityAndroid()
    {
        _ResolutionMult                 = 1.0f;
        ScreenManager.ScreenScaleLow    = 1.0f;
        SelectQuality(CustomQualityLevel.High, true);
    }

    /// <summary>
    /// Reads the first run of digits in the name as the generation: "adreno (tm) 330" gives 330 and
    /// "mali-t628" gives 628. A name with no digits, or a run too long for an int, fails TryParse
    /// and gives 0.
    /// </summary>
    int GetGeneration(string strDeviceName)
    {
        int   nGeneration  = 0;
        string strNumber    = string.Empty;
        bool  bFound        = false;

        for (int i = 0; i < strDeviceName.Length; ++i)
        {
            char cNextChar  = strDeviceName[i];

            if (cNextChar >= '0' && cNextChar <= '9')
            {
                strNumber   += cNextChar;
                bFound      = true;
            }
            else if (bFound)
            {
                break;
            }
        }

        int nValue = 0;
        if (int.TryParse(strNumber, out nValue))
        {
            nGeneration  = nValue;
        }

        // For Tegra, any number other than 3 is replaced by a guess from the hardware: four or
        // more cores give 4, otherwise more than 1500 MB of memory gives 5, else 2.
        if (m_GraphicsDeviceFamily == QualityManager.GraphicsDeviceFamily.Tegra && nGeneration != 3)
        {
            // Tegra, generation 2 for Tegra 2, Generation 4 for T4i and Generation 5 for TK1.
            if (SystemInfo.processorCount >= 4)
            {
                nGeneration = 4;
            }
            else if (SystemInfo.systemMemorySize > 1500)
            {
                nGeneration = 5;
            }
            else
            {
                nGeneration = 2;
            }
        }

        return nGeneration;
    }

    /// <summary>
    /// Fetches the remote JSON config and applies the first entry in its QualityOptions array whose
    /// device filters all match; filters an entry leaves out match any device. On a network error,
    /// an empty body or any exception while parsing, the current settings stay as they are.
    /// </summary>
    IEnumerator DownloadConfig()
    {
        WWW www = new WWW(_ConfigURL);
            
        yield return www;

        string text_data = www.text;
        if (www.error == null && !string.IsNullOrEmpty(text_data))
        {
            try
            {
                JsonObject data                   = (JsonObject)Json.decode(text_data);
                JsonArray  options                = (JsonArray)data["QualityOptions"];
                string     strDeviceModel         = SystemInfo.deviceModel.ToLower();
                string     strProcessorType       = SystemInfo.processorType.ToLower();
                int        nProcessorCount        = SystemInfo.processorCount;
                string     strGraphicsDeviceName  = SystemInfo.graphicsDeviceName.ToLower();

                // Starts from the current settings, so if no entry matches they are simply
                // reapplied, which still forces SelectQuality and raises EventQualityChanged.
                bool                 bPostproEnabled = m_bPostpro;
                ScreenResolutionID   rResolutionType = m_ScreenResolution;
                CustomQualityLevel   qQualityLevel   = m_CustomQualityLevel;
                AntiAliasingMode     aaAntiAlias     = m_AntiAliasing;

                for (int idx = 0; idx < options.Count; ++idx)
                {
                    // Each array element is turned back into text and decoded again as its own
                    // object.
                    JsonObject config = Json.decode<JsonObject>(options[idx].ToString());
                    bool bUseConfig = true;
                    string strConfigValue = string.Empty;

                    bUseConfig &= CheckKey(config, "deviceModel", strDeviceModel);
                    bUseConfig &= CheckKey(config, "graphicsDeviceName", strGraphicsDeviceName);
                    bUseConfig &= CheckKey(config, "processorType", strProcessorType);
                    bUseConfig &= CheckKey(config, "processorCount", nProcessorCount);

                    if (bUseConfig)
                    {
                        qQualityLevel       = (CustomQualityLevel)GetOption(config, "QualityLevel", (int)m_CustomQualityLevel, typeof(CustomQualityLevel));
                        rResolutionType     = (ScreenResolutionID)GetOption(config, "QualityResolution", (int)m_ScreenResolution, typeof(ScreenResolutionID));
                        aaAntiAlias         = (AntiAliasingMode)GetOption(config, "AntiAliasing", (int)m_AntiAliasing, typeof(AntiAliasingMode));
                        bPostproEnabled     = GetOption(config, "QualityPostpro", m_bPostpro);

                        // Only the first matching entry is used; later entries are not checked.
                        break;
                    }
                }

                // The setters persist each value. Anti-aliasing is written to the field and saved
                // without going through its setter, so QualitySettings.antiAliasing picks it up
                // when Awake reads it back on a later launch.
                Postpro                     = bPostproEnabled;
                ScreenResolution            = rResolutionType;
                CustomQuality               = qQualityLevel; 
                m_AntiAliasing              = aaAntiAlias;
                PlayerPrefs.SetInt("QualityAntiAliasing", (int)AntiAliasing);
            }
            catch {}
        }
    }

    /// <summary>
    /// Matches when the key is missing or empty, or when every ';'-separated part of the lowercased
    /// value appears in the system string. For example "adreno;330" matches "adreno (tm) 330" but
    /// "adreno;420" does not.
    /// </summary>
    bool CheckKey(JsonObject option, string strKey, string strSystemValue)
    {
        if (option.ContainsKey(strKey))
        {
            string strConfigValue = option[strKey].ToString();
            if (!string.IsNullOrEmpty(strConfigValue))
            {
                string[] allowedDeviceString = strConfigValue.ToLower().Split(new char[] { ';' });
                foreach (string strAllowedDevice in allowedDeviceString)
                {
                    if (!strSystemValue.Contains(strAllowedDevice))
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Treats the config number as a minimum: a processorCount of 4 rejects a two-core device and
    /// accepts eight cores. A missing or non-numeric value matches.
    /// </summary>
    bool CheckKey(JsonObject option, string strKey, int nSystemValue)
    {
        if (option.ContainsKey(strKey))
        {
            int nConfigValue = 0;
            if (int.TryParse(option[strKey].ToString(), out nConfigValue))
            {
                if (nSystemValue < nConfigValue)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Parses the value as a name of enumType, ignoring case, and returns its integer; an unknown
    /// name logs a warning and falls back to nDefaultValue, as does a missing key.
    /// </summary>
    int GetOption(JsonObject option, string strKey, int nDefaultValue, Type enumType)
    {
        if (option.ContainsKey(strKey))
        {
            int nValue          = nDefaultValue;
            string strValue     = option[strKey].ToString();

            try
            {
                nValue = (int)Enum.Parse(enumType, strValue, true);
            }
            catch
            {
                Debug.LogWarning("Uknown QualityOption key: " + strValue);
                nValue              = nDefaultValue;
            }

            return nValue;
        }
        else
        {
            return nDefaultValue;
        }
    }

    /// <summary>
    /// Accepts only what bool.TryParse does, such as "true" or "False"; anything else, or a missing
    /// key, gives bDefaultValue.
    /// </summary>
    bool GetOption(JsonObject option, string strKey, bool bDefaultValue)
    {
        if (option.ContainsKey(strKey))
        {
            bool bValue         = bDefaultValue;
            return (bool.TryParse(option[strKey].ToString(), out bValue)) ? bValue : bDefaultValue;
        }
        else
        {
            return bDefaultValue;
        }
    }
}
