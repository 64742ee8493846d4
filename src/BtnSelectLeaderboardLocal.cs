/*
 * Leaderboard button whose name is the localized "ID_GM_056" text, a space and NetConfig.region,
 * rebuilt each time LocalizationManager reports a new language.
 */
using UnityEngine;

public class BtnSelectLeaderboardLocal : BtnSelectLeaderboard
{
    protected override void Start()
    {
        base.Start();
        
        _Name.text = TSingleton< LocalizationManager >.singleton.GetText("ID_GM_056") + " " + NetConfig.region;
        
        LocalizationManager.EventNewLanguageLoaded += EvLanguageChanged;
    }
    
    void OnDestroy()
    {
        // Removing the handler here stops the static event from calling this button after it is
        // destroyed.
        LocalizationManager.EventNewLanguageLoaded -= EvLanguageChanged;
    }
    
    void EvLanguageChanged(LocalizationManager.ELanguageID eLanguageChanged)
    {
        _Name.text = TSingleton< LocalizationManager >.singleton.GetText("ID_GM_056") + " " + NetConfig.region;
    }
}
