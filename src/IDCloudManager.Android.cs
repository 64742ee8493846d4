/*
 * Ties cloud syncing to the game-center login state. Login events mark the cloud available, may
 * enable it, and trigger a load, while logout disables it. Three dialog events push the current
 * save through SendDataToCloud. EnableCloud either enables at once or starts a login and leaves
 * the rest to the success handler, with a flag shared between the two. ConsumeCloudData is
 * overridden to drain the wrapper up to two times, resetting ShowTutorial after each batch when
 * the shield upgrade level is above 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IDCloudManagerAndroid : IDCloudManager
{
 /// <summary>
 /// Set when EnableCloud had to start a login; EvPlayerAuthenticated enables the cloud and clears
 /// it, while EvPlayerAuthenticatedFailed only clears it.
 /// </summary>
 private bool m_bEnableCloudAfterLogIn=false;

 public IDCloudManagerAndroid()
 {
 }

 protected override void Awake()
 {
  base.Awake();

  if (this == singleton)
  {
   IDGameCenterWrapper.EventLogInSuccess += new Action(EvPlayerAuthenticated);
   IDGameCenterWrapper.EventLogInFailed += new Action<string>(EvPlayerAuthenticatedFailed);
   IDGameCenterWrapper.EventLogOutCompleted += new Action(EvLoggedOut);

   // Each of these dialog events calls SendDataToCloud, which does nothing unless the cloud is
   // both enabled and available.
   DialogUpgradeShopConsole.EventEndHidingToStage += new Action(EvSendCloud);
   DialogStageSummaryConsole.EventBtnNextPressed += new Action(EvSendCloud);
   DialogEquipShip.EventDialogIsVisible += new Action(EvSendCloud);
  }
 }

 private void Start()
 {
  // If user is already logged in we are setting the status immediately to make security and status checks
  if (IDGameCenterWrapper.singleton.IsLoggedIn == true)
  {
   IDCloudWrapper.CloudAvailable = true;
   IDCloudWrapper.Load();
  }
 }

 protected override void OnDestroy()
 {
  if (this == singleton)
  {
   // Delegate removal matches on method and target, so these new delegate instances detach the
   // handlers added in Awake.
   IDGameCenterWrapper.EventLogInSuccess -= new Action(EvPlayerAuthenticated);
   IDGameCenterWrapper.EventLogInFailed -= new Action<string>(EvPlayerAuthenticatedFailed);
   IDGameCenterWrapper.EventLogOutCompleted -= new Action(EvLoggedOut);

   DialogUpgradeShopConsole.EventEndHidingToStage -= new Action(EvSendCloud);
   DialogStageSummaryConsole.EventBtnNextPressed -= new Action(EvSendCloud);
   DialogEquipShip.EventDialogIsVisible -= new Action(EvSendCloud);
  }

  base.OnDestroy();
 }

 private void EvSendCloud()
 {
  SendDataToCloud();
 }

 public override void EnableCloud()
 {
  if (IDGameCenterWrapper.singleton.IsLoggedIn == true)
  {
   IDCloudWrapper.CloudEnabled = true;

   FireEventCloudEnabled();
  }
  else
  {
   m_bEnableCloudAfterLogIn = true;
   IDGameCenterWrapper.singleton.LogIn();
  }
 }

 public override void ConsumeCloudData()
 {
  if (IDCloudWrapper.HasDataFromCloud)
  {
   Dictionary<string,object> vDecrypted;
   IDCloudWrapper.ConsumeCloudData(out vDecrypted);

   if (vDecrypted != null)
   {
    foreach (var kv in vDecrypted) HandleDecryptedKey(kv.Key,(string)kv.Value);

    // Special case for handling old bug
    if (SaveGame.UpgradeLevelShield > 0)
    {
     SaveGame.ShowTutorial = 0;
    }
   }

   // SPECIAL CASE handling for such cloud fetch method which returns us twice !!
   if (IDCloudWrapper.HasDataFromCloud)
   {
    IDCloudWrapper.ConsumeCloudData(out vDecrypted);

    if (vDecrypted != null)
    {
     foreach (var kv in vDecrypted) HandleDecryptedKey(kv.Key,(string)kv.Value);

     // Special case for handling old bug
     if (SaveGame.UpgradeLevelShield > 0)
     {
      SaveGame.ShowTutorial = 0;
     }
    }
   }
  }
 }

 private void EvPlayerAuthenticated()
 {
  IDCloudWrapper.CloudAvailable = true;

  // A missing BtnCloudPressed pref reads as 0, so login enables the cloud unless that pref holds
  // another value; Load runs in either case.
  if (m_bEnableCloudAfterLogIn == true || PlayerPrefs.GetInt("BtnCloudPressed",0) == 0)
  {
   IDCloudWrapper.CloudEnabled = true;
   FireEventCloudEnabled();

   m_bEnableCloudAfterLogIn = false;
  }

  IDCloudWrapper.Load();
 }

 private void EvPlayerAuthenticatedFailed(string strError)
 {
  m_bEnableCloudAfterLogIn = false;
 }

 private void EvLoggedOut()
 {
  DisableCloud();
  IDCloudWrapper.CloudAvailable = false;
 }
}
