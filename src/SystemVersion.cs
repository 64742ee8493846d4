/*
 * Migrates tutorial settings saved by builds older than 1.11, then records _SystemVersion as the
 * stored version.
 */
using UnityEngine;
                          
                          
public class SystemVersion : MonoBehaviour 
{
    public      float _SystemVersion = 1.11f;

    void       Awake()
    {
        // With no stored version the field value is the default, so with _SystemVersion at 1.11 or
        // above a fresh install skips the migration.
        float fPlayerPrefSystemVersion  = PlayerPrefsWrapper.GetFloat("SystemVers", _SystemVersion);

        if (fPlayerPrefSystemVersion < 1.11f)
        {
            // Maps the old ShowTutorial value to two flags: 0 gives both 0, 1 enables only
            // TutHangar, 2 enables both, and anything else gives both 0.
            switch (PlayerPrefsWrapper.GetInt("ShowTutorial", (int)PlayerPrefsWrapper.TUTORIAL_ENUM.TUTORIAL_ALLENABLED))
            {
                case 0:
                    PlayerPrefsWrapper.SetInt("TutFirstPlay", 0);
                    PlayerPrefsWrapper.SetInt("TutHangar", 0);
                    break;

                case 1:
                    PlayerPrefsWrapper.SetInt("TutFirstPlay", 0);
                    PlayerPrefsWrapper.SetInt("TutHangar", 1);
                    break;

                case 2:
                    PlayerPrefsWrapper.SetInt("TutFirstPlay", 1);
                    PlayerPrefsWrapper.SetInt("TutHangar", 1);
                    break;

                default:
                    PlayerPrefsWrapper.SetInt("TutFirstPlay", 0);
                    PlayerPrefsWrapper.SetInt("TutHangar", 0);
                    break;
            }
        }

        PlayerPrefsWrapper.SetFloat("SystemVers", _SystemVersion);
    }
}
