/*
 * Sets up process-wide services at launch: it stops the app running in the background, primes the
 * managed heap, attaches the in-app purchase, friends, game-services and cloud components to its
 * own object and keeps that object across scenes. Each time the app resumes it polls network
 * reachability and reports the result through its events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System;

public class SystemManager : MonoBehaviour
{
    public  static event Action<ScreenOrientation>      EventScreenOrientationChanged;
    public  static event Action                         EventStartRefreshingInternetConnection;        
    public  static event Action<bool>                   EventEndRefreshingInternetConnection;
        
    public  IDInAppManager.InAppData[]                  _InAppsData;

    void Awake()
    {
        Application.runInBackground = false;                    

        //! We don't know how big was the heap before, we just need an approximation
        {
            // Allocating these arrays and then collecting them grows the managed heap to roughly
            // that size before gameplay starts allocating.
            int nChunks = 8192; //! 8K allocations of 1k is 8M
            object[] garbage_chunk = new object[nChunks];
            for (int i = 0; i < nChunks; ++i)
            {
                garbage_chunk[i] = new byte[1024];
            }
            garbage_chunk = null;
            System.GC.Collect();
        }        

        gameObject.AddComponent<IDInAppManagerAndroid>()._InApps    = _InAppsData;
        gameObject.AddComponent<FriendsManager>();
        gameObject.AddComponent<IDGameCenterWrapperAndroidTv>();
        gameObject.AddComponent<IDCloudManagerAndroid>();

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // QualityManager sets _Selected when it applies a quality option; without one, 60 fps is
        // used.
        if (QualityManager._Selected == null)
            Application.targetFrameRate     = 60;
    }

    public  static bool IsInternetConnection
    {
        get { return (Application.internetReachability != NetworkReachability.NotReachable); }
    }
    
    public static bool IsMinOSVersion(float fMinOSVersion)
    {
        return false;
    }    

    void OnApplicationPause(bool bPause)
    {    
        if (!bPause)
        {
            // Stops any earlier refresh still running, so only one poll loop reports.
            StopAllCoroutines();
            StartCoroutine(RefreshInternetConnection());  
        }
    }
    
    IEnumerator RefreshInternetConnection()
    {
        if (EventStartRefreshingInternetConnection != null)
        {
            EventStartRefreshingInternetConnection();
        }
        
        int numRefreshing = 0;
        // Polls up to ten times at 0.3 s intervals; the end event fires as soon as the connection
        // returns or after about 3 s, carrying the final reachability.
        while (!IsInternetConnection && numRefreshing < 10)
        {
            yield return new WaitForSeconds(0.3f); // Try for 3 seconds.
            ++numRefreshing;
        }
        if (EventEndRefreshingInternetConnection != null)
        {
            EventEndRefreshingInternetConnection(IsInternetConnection);
        }        
    }
}
