/*
 * Synchronises a set of saved values between local PlayerPrefs storage and a cloud store reached
 * through IDCloudWrapper. Awake builds m_vKeys, mapping each key to an EKeyType that decides how
 * its value is encoded on upload and merged on download. SendDataToCloud walks that map, writes
 * each present value to the wrapper, and then saves once. ConsumeCloudData takes key/value pairs
 * from the wrapper and routes each one through HandleDecryptedKey to a per-type merge. Upgrade,
 * hi-score and card keys are stored encrypted in the map and decrypted to find their local secure
 * entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IDCloudManager : TSingleton<IDCloudManager>
{
 // Data types encoded by SendDataToCloud() and decoded by HandleDecryptedKey()
 protected enum EKeyType
 {
  INT = 0,
  SECURE_INT,
  FLOAT,
  SECURE_FLOAT,
  UPGRADE,
  STAGE,
  MISSION,
  HI_SCORE,
  CARD,
 }

 // All keys are mapped to their format for encoding and decoding.
 protected Dictionary<string,EKeyType> m_vKeys = new Dictionary<string, EKeyType>()
 {
  { "StarsSpentInShop",  EKeyType.INT }
 };
 public IDCloudManager()
 {
 }

 // On cloud enabled which is first action (or completion of available iCloud update) evokes this event
 public static event Action EventCloudEnabled; // NOTE even though it shows 0 reference event is evoked from code: FireEventCloudEnabled()

 /// <summary>
 /// Raised by HandleCard with the decrypted card key whenever a cloud card value is larger than the
 /// local one.
 /// </summary>
 public static event Action<string> EventCardFromCloud;

 protected override void Awake()
 {
  base.Awake();

  // Only the singleton instance initialises IDCloudWrapper and fills the key map.
  if (this == singleton)
  {
   IDCloudWrapper.Init();

   // Stage statuses, missions and hi scores
   for (int i=1;i<=9;++i)
   {
    m_vKeys.Add(("Stage"+i+"Status"),EKeyType.STAGE);
    for (int m=0;m<4;++m)
    {
     m_vKeys.Add(MissionsManager.GetNameForMission(i,m,EGameDifficulty.Default,GameSettings.EStageType.NORMAL),EKeyType.MISSION);
     m_vKeys.Add(MissionsManager.GetNameForMission(i,m,EGameDifficulty.Hard,GameSettings.EStageType.NORMAL),EKeyType.MISSION);
     m_vKeys.Add(MissionsManager.GetNameForMission(i,m,EGameDifficulty.Insane,GameSettings.EStageType.NORMAL),EKeyType.MISSION);
     m_vKeys.Add(MissionsManager.GetNameForMission(i,m,EGameDifficulty.Nightmare,GameSettings.EStageType.NORMAL),EKeyType.MISSION);
    }
    m_vKeys.Add(PlayerPrefsWrapper.Encrypt(GameSettings.GetShortStageNamePrefix(GameSettings.EStageType.NORMAL)+i+"_HiS"),EKeyType.HI_SCORE);
   }

   // Bonus stages statuses, missions and hi scores
   for (int i=1;i <= 0;++i)
   {
    m_vKeys.Add(("StageB"+i+"Status"),EKeyType.STAGE);
    for (int m=0;m<4;++m)
    {
     m_vKeys.Add(MissionsManager.GetNameForMission(i,m,EGameDifficulty.Default,GameSettings.EStageType.BONUS),EKeyType.MISSION);
     m_vKeys.Add(MissionsManager.GetNameForMission(i,m,EGameDifficulty.Hard,GameSettings.EStageType.BONUS),EKeyType.MISSION);
     m_vKeys.Add(MissionsManager.GetNameForMission(i,m,EGameDifficulty.Insane,GameSettings.EStageType.BONUS),EKeyType.MISSION);
     m_vKeys.Add(MissionsManager.GetNameForMission(i,m,EGameDifficulty.Nightmare,GameSettings.EStageType.BONUS),EKeyType.MISSION);
    }
    m_vKeys.Add(PlayerPrefsWrapper.Encrypt(GameSettings.GetShortStageNamePrefix(GameSettings.EStageType.BONUS)+i+"_HiS"),EKeyType.HI_SCORE);
   }

   // Weapon Upgrades
   m_vKeys.Add(PlayerPrefsWrapper.Encrypt("UShield"),EKeyType.UPGRADE);
   m_vKeys.Add(PlayerPrefsWrapper.Encrypt("USingle"),EKeyType.UPGRADE);
   m_vKeys.Add(PlayerPrefsWrapper.Encrypt("UDouble"),EKeyType.UPGRADE);
   m_vKeys.Add(PlayerPrefsWrapper.Encrypt("UMissile"),EKeyType.UPGRADE);
   m_vKeys.Add(PlayerPrefsWrapper.Encrypt("ULaser"),EKeyType.UPGRADE);
   m_vKeys.Add(PlayerPrefsWrapper.Encrypt("UEShield"),EKeyType.UPGRADE);
   m_vKeys.Add(PlayerPrefsWrapper.Encrypt("UMagnet"),EKeyType.UPGRADE);
   m_vKeys.Add(PlayerPrefsWrapper.Encrypt("UMBomb"),EKeyType.UPGRADE);

   // Cards
   for (int i=0;i<24;++i) m_vKeys.Add(PlayerPrefsWrapper.Encrypt("CCard"+(i+1)),EKeyType.CARD);
  }
 }

 protected override void OnDestroy()
 {
  if (this == singleton)
  {
  }

  base.OnDestroy();
 }

 /// <summary>
 /// Base version enables without any login step, loads from the cloud, and notifies listeners; the
 /// Android subclass overrides it to require a login first.
 /// </summary>
 public virtual void EnableCloud()
 {
  IDCloudWrapper.CloudEnabled = true;
  IDCloudWrapper.Load();

  FireEventCloudEnabled();
 }

 /// <summary>
 /// Only clears the enabled flag and leaves CloudAvailable alone, so SendDataToCloud stops until
 /// EnableCloud runs again.
 /// </summary>
 public virtual void DisableCloud()
 {
  IDCloudWrapper.CloudEnabled = false;
 }

 public virtual void ConsumeCloudData()
 {
  if (IDCloudWrapper.HasDataFromCloud)
  {
   Dictionary<string,object> vDecrypted;
   IDCloudWrapper.ConsumeCloudData(out vDecrypted);

   if (vDecrypted != null)
   {
    // Each value is cast to string, so a non-string value throws InvalidCastException and the
    // remaining pairs are not applied.
    foreach (var kv in vDecrypted) HandleDecryptedKey(kv.Key,(string)kv.Value);
   }
  }
 }

 /// <summary>
 /// Dispatches on the key's registered type; keys absent from m_vKeys are only logged as a warning
 /// and never written locally.
 /// </summary>
 protected void HandleDecryptedKey(string strKey,string strValue)
 {
  if (m_vKeys.ContainsKey(strKey) == true)
  {
   switch (m_vKeys[strKey])
   {
    case EKeyType.INT:     HandleInt(strKey,strValue);break;
    case EKeyType.SECURE_INT: HandleIntSecure(strKey,strValue);break;
    case EKeyType.FLOAT:     HandleFloat(strKey,strValue);break;
    case EKeyType.SECURE_FLOAT: HandleFloatSecure(strKey,strValue);break;

    case EKeyType.STAGE:       HandleStage(strKey,strValue);break;
    case EKeyType.MISSION:     HandleMission(strKey,strValue);break;
    case EKeyType.UPGRADE:     HandleUpgrade(strKey,strValue);break;
    case EKeyType.HI_SCORE:    HandleHisScore(strKey,strValue);break;
    case EKeyType.CARD:        HandleCard(strKey,strValue);break;
   }
  }
  else
  {
   Debug.LogWarning("iCloud -> NIEZNANY KLUCZ: " + strKey + " -> TRZEBA SPRAWDZIC !! ");
  }
 }

 /// <summary>
 /// Keeps the larger value: cloud "7" over local 5 writes 7 and returns true, while cloud 3 against
 /// local 5 leaves local untouched and returns false.
 /// </summary>
 protected bool HandleInt(string strKey,string strValue)
 {
  int iCloudValue = PlayerPrefsWrapper.ParseInt(strValue,0);
  int iLocalValue = PlayerPrefsWrapper.GetInt(strKey,0);
  if (iCloudValue > iLocalValue)
  {
   PlayerPrefsWrapper.SetInt(strKey,iCloudValue);
   return true;
  }

  return false;
 }

 /// <summary>
 /// Same larger-wins merge as HandleInt, but it reads and writes through the secure int accessors
 /// under the same key.
 /// </summary>
 protected bool HandleIntSecure(string strKey,string strValue)
 {
  int iCloudValue = PlayerPrefsWrapper.ParseInt(strValue,0);
  int iLocalValue = PlayerPrefsWrapper.GetIntSecure(strKey,0);
  if (iCloudValue > iLocalValue)
  {
   PlayerPrefsWrapper.SetIntSecure(strKey,iCloudValue);
   return true;
  }

  return false;
 }

 /// <summary>
 /// Float counterpart of HandleInt; equal values count as no change, so it returns false.
 /// </summary>
 protected bool HandleFloat(string strKey,string strValue)
 {
  float fCloudValue = PlayerPrefsWrapper.ParseFloat(strValue,0);
  float fLocalValue = PlayerPrefsWrapper.GetFloat(strKey,0);
  if (fCloudValue > fLocalValue)
  {
   PlayerPrefsWrapper.SetFloat(strKey,fCloudValue);
   return true;
  }

  return false;
 }

 /// <summary>
 /// Secure-storage counterpart of HandleFloat with the same larger-wins rule.
 /// </summary>
 protected bool HandleFloatSecure(string strKey,string strValue)
 {
  float fCloudValue = PlayerPrefsWrapper.ParseFloat(strValue,0);
  float fLocalValue = PlayerPrefsWrapper.GetFloatSecure(strKey,0);
  if (fCloudValue > fLocalValue)
  {
   PlayerPrefsWrapper.SetFloatSecure(strKey,fCloudValue);
   return true;
  }

  return false;
 }

 /// <summary>
 /// A local value of 3 is never replaced, and the cloud value must exceed the local one; a winning
 /// cloud 4 or 5 is stored as 2, so local 1 with cloud 5 leaves 2 stored.
 /// </summary>
 protected virtual bool HandleStage(string strKey,string strValue)
 {
  int iCloudValue = PlayerPrefsWrapper.ParseInt(strValue,0);
  int iLocalValue = PlayerPrefsWrapper.GetInt(strKey,0);
  if (iLocalValue != 3 && iCloudValue > iLocalValue)
  {
   if (iCloudValue == 4 || iCloudValue == 5) iCloudValue = 2;
   PlayerPrefsWrapper.SetInt(strKey,iCloudValue);
   return true;
  }

  return false;
 }

 /// <summary>
 /// Key and value both arrive encrypted: the key is decrypted to the plain hi-score name, and the
 /// value is decrypted and then parsed. The larger score is kept in secure storage. Unlike the int
 /// handlers, this returns nothing.
 /// </summary>
 protected virtual void HandleHisScore(string strKey,string strValue)
 {
  string strEncryptedKey = PlayerPrefsWrapper.Decrypt(strKey);
  int iCloudValue = PlayerPrefsWrapper.ParseInt(PlayerPrefsWrapper.Decrypt(strValue),0);
  int iLocalValue = PlayerPrefsWrapper.GetIntSecure(strEncryptedKey,0);
  if (iCloudValue > iLocalValue)
  {
   PlayerPrefsWrapper.SetIntSecure(strEncryptedKey,iCloudValue);
  }
 }

 /// <summary>
 /// Any cloud value above 0 marks an unset local mission as 1, and a cloud 1 always writes 1: cloud
 /// 2 with local 0 stores 1, cloud 2 with local 2 changes nothing, and cloud 1 with local 2 stores
 /// 1.
 /// </summary>
 protected virtual bool HandleMission(string strKey,string strValue)
 {
  int iCloudValue = PlayerPrefsWrapper.ParseInt(strValue,0);
  int iLocalValue = PlayerPrefsWrapper.GetInt(strKey,0);
  if ((iCloudValue > 0 && iLocalValue == 0) || iCloudValue == 1)
  {
   PlayerPrefsWrapper.SetInt(strKey,1);
   return true;
  }

  return false;
 }

 protected virtual bool HandleUpgrade(string strKey,string strValue)
 {
  string strEncryptedKey = PlayerPrefsWrapper.Decrypt(strKey);

  string strEncryptedValue = PlayerPrefsWrapper.Decrypt(strValue);
  // Both sides are pinned to -1..10, with -1 as the fallback, so cloud 15 counts as 10 and an
  // absent local entry reads -1.
  int iCloudValue = Mathf.Clamp(PlayerPrefsWrapper.ParseInt(strEncryptedValue,-1),-1,10);

  int iLocalValue = Mathf.Clamp(PlayerPrefsWrapper.GetIntSecure(strEncryptedKey,-1),-1,10);
  if (iCloudValue > iLocalValue)
  {
   // Levels are written through SaveGame properties rather than straight to prefs; for laser,
   // energy shield and mega bomb, InitHint receives the old level before it is overwritten.
   switch (strEncryptedKey)
   {
    case "UShield": SaveGame.UpgradeLevelShield = iCloudValue;break;
    case "USingle": SaveGame.UpgradeLevelSingleShot = iCloudValue;break;
    case "UDouble": SaveGame.UpgradeLevelDoubleShot = iCloudValue;break;
    case "UMissile":SaveGame.UpgradeLevelMissile = iCloudValue;break;
    case "ULaser": InitHint(SaveGame.UpgradeLevelLaser,"ShowHint_Laser");SaveGame.UpgradeLevelLaser = iCloudValue;break;
    case "UEShield":InitHint(SaveGame.UpgradeLevelEnergyShield,"ShowHint_EShield");SaveGame.UpgradeLevelEnergyShield = iCloudValue;break;
    case "UMagnet": SaveGame.UpgradeLevelMagnet = iCloudValue;break;
    case "UMBomb": InitHint(SaveGame.UpgradeLevelMegaBomb,"ShowHint_MBomb");SaveGame.UpgradeLevelMegaBomb = iCloudValue;break;
   }
   return true;
  }

  return false;
 }

 /// <summary>
 /// Only when the previous level is -1 are the remote icon flags and the given hint flag set to 1;
 /// raising a level that was already set leaves them alone.
 /// </summary>
 private void InitHint(int nUpgradeLevele,string strHintID)
 {
  if (nUpgradeLevele == -1)
  {
   PlayerPrefsWrapper.SetInt("ShowRemoteIcons_Pad",1);
   PlayerPrefsWrapper.SetInt("ShowRemoteIcons_Remote",1);
   PlayerPrefsWrapper.SetInt(strHintID,1);
  }
 }

 /// <summary>
 /// Decrypts key and value like HandleHisScore and keeps the larger count; on an increase it raises
 /// EventCardFromCloud with the decrypted key name.
 /// </summary>
 protected void HandleCard(string strKey,string strValue)
 {
  string strEncryptedKey = PlayerPrefsWrapper.Decrypt(strKey);
  int iCloudValue = PlayerPrefsWrapper.ParseInt(PlayerPrefsWrapper.Decrypt(strValue),0);
  int iLocalValue = PlayerPrefsWrapper.GetIntSecure(strEncryptedKey,0);
  if (iCloudValue > iLocalValue)
  {
   PlayerPrefsWrapper.SetIntSecure(strEncryptedKey,iCloudValue);
   if (EventCardFromCloud != null) EventCardFromCloud(PlayerPrefsWrapper.Decrypt(strKey));
  }
 }

 /// <summary>
 /// Does nothing unless the cloud is both enabled and available; otherwise it writes every present
 /// registered value to the wrapper and calls Save once after the loop, so a single save covers the
 /// whole batch.
 /// </summary>
 public void SendDataToCloud()
 {
  if (IDCloudWrapper.CloudEnabled == true && IDCloudWrapper.CloudAvailable == true)
  {
   foreach (var kv in m_vKeys)
   {
    switch (kv.Value)
    {
     case EKeyType.INT:     SendInt(kv.Key);break;
     case EKeyType.FLOAT:     SendFloat(kv.Key);break;

     case EKeyType.STAGE:       SendStage(kv.Key);break;
     case EKeyType.MISSION:       SendMission(kv.Key);break;
     case EKeyType.UPGRADE:       SendUpgrade(kv.Key);break;
     case EKeyType.HI_SCORE:       SendHiScore(kv.Key);break;
     case EKeyType.CARD:       SendCard(kv.Key);break;
    }
   }

   IDCloudWrapper.Save();
  }
 }

 /// <summary>
 /// Skips keys missing from PlayerPrefs, so an absent value is not uploaded as 0.
 /// </summary>
 protected void SendInt(string strKey)
 {
  if (PlayerPrefs.HasKey(strKey) == true)
  {
   int iValue = PlayerPrefs.GetInt(strKey,0);
   IDCloudWrapper.SetIntForCloud(strKey,iValue);
  }
 }

 /// <summary>
 /// Secure counterpart of SendInt, gated on the secure presence check.
 /// </summary>
 protected void SendIntSecure(string strKey)
 {
  if (PlayerPrefsWrapper.HasKeySecure(strKey) == true)
  {
   int iValue = PlayerPrefsWrapper.GetIntSecure(strKey,0);
   IDCloudWrapper.SetIntForCloud(strKey,iValue);
  }
 }

 protected void SendFloat(string strKey)
 {
  if (PlayerPrefs.HasKey(strKey) == true)
  {
   float fValue = PlayerPrefs.GetFloat(strKey,0);
   IDCloudWrapper.SetFloatForCloud(strKey,fValue);
  }
 }

 /// <summary>
 /// Secure counterpart of SendFloat, gated on the secure presence check.
 /// </summary>
 protected void SendFloatSecure(string strKey)
 {
  if (PlayerPrefsWrapper.HasKeySecure(strKey) == true)
  {
   float fValue = PlayerPrefsWrapper.GetFloatSecure(strKey,0);
   IDCloudWrapper.SetFloatForCloud(strKey,fValue);
  }
 }

 /// <summary>
 /// Stage values are plain ints locally, so they upload exactly like INT keys.
 /// </summary>
 protected void SendStage(string strKey)
 {
  SendInt(strKey);
 }

 /// <summary>
 /// Mission values are plain ints locally and upload like INT keys.
 /// </summary>
 protected void SendMission(string strKey)
 {
  SendInt(strKey);
 }

 /// <summary>
 /// The map key is the encrypted name. It is checked as is, then decrypted to read the local secure
 /// level (0 if absent). The level is re-encrypted as text so HandleUpgrade can decrypt and parse
 /// it on the way back.
 /// </summary>
 protected void SendUpgrade(string strKey)
 {
  if (PlayerPrefsWrapper.HasKey(strKey) == true)
  {
   string strEncryptedKey = PlayerPrefsWrapper.Decrypt(strKey);
   int iValue = PlayerPrefsWrapper.GetIntSecure(strEncryptedKey,0);

   string strEncryptedValue = PlayerPrefsWrapper.Encrypt(iValue.ToString());
   IDCloudWrapper.SetStringForCloud(strKey,strEncryptedValue);
  }
 }

 /// <summary>
 /// Same scheme as SendUpgrade, but a missing secure score falls back to -1 rather than 0.
 /// </summary>
 protected void SendHiScore(string strKey)
 {
  if (PlayerPrefsWrapper.HasKey(strKey) == true)
  {
   string strEncryptedKey = PlayerPrefsWrapper.Decrypt(strKey);
   int iValue = PlayerPrefsWrapper.GetIntSecure(strEncryptedKey,-1);

   string strEncryptedValue = PlayerPrefsWrapper.Encrypt(iValue.ToString());
   IDCloudWrapper.SetStringForCloud(strKey,strEncryptedValue);
  }
 }

 /// <summary>
 /// Same encrypted round trip as SendUpgrade, applied to card counts; HandleCard reverses it.
 /// </summary>
 protected void SendCard(string strKey)
 {
  if (PlayerPrefsWrapper.HasKey(strKey) == true)
  {
   string strEncryptedKey = PlayerPrefsWrapper.Decrypt(strKey);
   int iValue = PlayerPrefsWrapper.GetIntSecure(strEncryptedKey,0);
   string strEncryptedValue = PlayerPrefsWrapper.Encrypt(iValue.ToString());
   IDCloudWrapper.SetStringForCloud(strKey,strEncryptedValue);
  }
 }

 /// <summary>
 /// Removes the key from the cloud store through the wrapper.
 /// </summary>
 protected void DeleteInt(string strKey,int nValue)
 {
  IDCloudWrapper.RemoveKeyForCloud(strKey);
 }

 /// <summary>
 /// Removes the key from the cloud store through the wrapper.
 /// </summary>
 protected void DeleteFloat(string strKey,float fValue)
 {
  IDCloudWrapper.RemoveKeyForCloud(strKey);
 }

 protected void FireEventCloudEnabled()
 {
  // The null check covers the case with no subscribers, where invoking the event would throw.
  if (EventCloudEnabled != null) EventCloudEnabled();
 }

 /// <summary>
 /// Calls to Log are removed unless the DEBUG_CLOUD_ENABLED symbol is defined, and in that case
 /// their arguments are not evaluated either.
 /// </summary>
 [System.Diagnostics.Conditional("DEBUG_CLOUD_ENABLED")]
 protected void Log(string strLog)
 {
  Debug.Log(strLog);
 }
}
