using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cNewsData
{
    public string uid;
    public int typ;
    public int s;
    public int d;
    public int n;
}


public class GameNews : MonoBehaviour
{
    public static GameNews singleton;

    private Dictionary<string, object> entries = new Dictionary<string, object>();
    private List<string> news_queue = new List<string>();

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        LoadPlayerData();
        LoadQueue();
        DownloadNews();
    }

    void OnEnable()
    {
        Stage.EventGameOver += EvGameOver;
        Stage.EventGameCompleted += EvGameCompleted;
    }

    void OnDisable()
    {
        Stage.EventGameOver -= EvGameOver;
        Stage.EventGameCompleted -= EvGameCompleted;
    }

    void InitEmpty()
    {
        // Keys have the form S{stage}D{difficulty}D. The difficulty in the key is 1-based,
        // matching SelectedDifficulty + 1.
        entries.Add("S1D1D", 0);    // Stage S1, Diff 0/1/2
        entries.Add("S1D2D", 0);    // Stage S1, Diff 0/1/2
        entries.Add("S1D3D", 0);    // Stage S1, Diff 0/1/2
        entries.Add("S2D1D", 0);    // Stage S2, Diff 0/1/2
        entries.Add("S2D2D", 0);    // Stage S2, Diff 0/1/2
        entries.Add("S2D3D", 0);    // Stage S2, Diff 0/1/2
        entries.Add("S3D1D", 0);    // Stage S3, Diff 0/1/2
        entries.Add("S3D2D", 0);    // Stage S3, Diff 0/1/2
        entries.Add("S3D3D", 0);    // Stage S3, Diff 0/1/2
        entries.Add("S4D1D", 0);    // Stage S4, Diff 0/1/2
        entries.Add("S4D2D", 0);    // Stage S4, Diff 0/1/2
        entries.Add("S4D3D", 0);    // Stage S4, Diff 0/1/2
        entries.Add("S7D1D", 0);    // Stage S7, Diff 0/1/2
        entries.Add("S7D2D", 0);    // Stage S7, Diff 0/1/2
        entries.Add("S7D3D", 0);    // Stage S7, Diff 0/1/2
        entries.Add("S8D1D", 0);    // Stage S8, Diff 0/1/2
        entries.Add("S8D2D", 0);    // Stage S8, Diff 0/1/2
        entries.Add("S8D3D", 0);    // Stage S8, Diff 0/1/2
    }

    void LoadQueue()
    {
        // Query player prefs for news
        if (PlayerPrefsWrapper.HasKey("NewsQueue"))
        {
            try
            {
                // A decode failure leaves news_queue unchanged. A null result clears the stored
                // key.
                news_queue = Json.decode<List<string>>(PlayerPrefsWrapper.GetString("NewsQueue", string.Empty));
            }
            catch (Exception)
            {
            }

            // A null queue starts empty again, so EvGetNewsComplete can add to it.
            if (news_queue == null)
            {
                news_queue = new List<string>();
                PlayerPrefsWrapper.DeleteKey("NewsQueue");
                return;
            }
        }
    }

    void SaveQueue()
    {
        // Save player data into playerprefs
        string data = Json.encode(news_queue);
        PlayerPrefsWrapper.SetString("NewsQueue", data);
    }

    void LoadPlayerData()
    {
        // Query player prefs for news
        if (PlayerPrefsWrapper.HasKey("News"))
        {
            string data = PlayerPrefsWrapper.GetString("News", string.Empty);
            // Undecodable data leaves entries null. The event handlers then return early and
            // nothing is saved.
            entries = Json.decode(data) as Dictionary<string, object>;
            if (entries == null)
            {
                PlayerPrefsWrapper.DeleteKey("News");
                return;
            }
        }
        else
        {
            InitEmpty();
        }
    }

    void SavePlayerData()
    {
        if (entries == null)
            return;

        // Save player data into playerprefs
        string data = Json.encode(entries);
        PlayerPrefsWrapper.SetString("News", data);
    }

    void EvGameOver()
    {
        int difficulty = 0;

        difficulty = (int)GameSettings.SelectedDifficulty + 1;

        string nn = string.Format("S{0}D{1}D", GameSettings.SelectedStage, difficulty);    // Stage S1, Diff 1/2 after loosing the stage

        if (entries == null)
            return;

        int e = 0;
        // Only keys created by InitEmpty are counted. Other stages and difficulties are ignored.
        if (entries.ContainsKey(nn) && int.TryParse(entries[nn].ToString(), out e))
        {
            // Count losing!
            e++;
            entries[nn] = e;
        }

        SavePlayerData();
    }

    public void DownloadNews()
    {
        if (NetConfig.News)
        {
            // Connects to the server and download any news ids matching our id
            string user_id = IDSocial.singleton.ID();
            Hashtable args = new Hashtable();
            args.Add("uid", user_id);
            NetTransporter.SendData("get_news", Json.encode(args), EvGetNewsComplete);
        }
    }

    void EvGameCompleted()
    {
        // Deduce string
        int difficulty = 0;

        difficulty = (int)GameSettings.SelectedDifficulty + 1;

        // 1. Send the news
        // 2. Erase our local count
        // 3. Save player prefs!

        if (entries == null)
            return;

        string nn = string.Format("S{0}D{1}D", GameSettings.SelectedStage, difficulty);
        if (entries.ContainsKey(nn))
        {
            // Send data to the server if count is > 0.
            int e = 0;
            if (!int.TryParse(entries[nn].ToString(), out e))
                return;

            List<IDGameCenterWrapper.GCFriend> list = TSingleton<FriendsManager>.singleton.GetSortedAllAppFriends();
            // Without app friends the count is kept, so it can be sent on a later completion.
            if (list == null || list.Count == 0)
            {
                return;
            }
            else
            {
                // Reset, since we sent
                entries[nn] = 0;

                if (e > 0)
                {
                    Dictionary<string, string> dd = new Dictionary<string, string>();

                    string uid = IDSocial.singleton.ID();


                    cNewsData nd = new cNewsData();
                    nd.uid = uid;
                    nd.typ = 0;
                    nd.s = GameSettings.SelectedStage;
                    nd.d = difficulty;
                    nd.n = e;

                    string myid = IDSocial.singleton.ID();
                    for (int i = 0; i != list.Count; i++)
                    {
                        // Sends one entry per friend, keyed by friend and sender, excluding the
                        // player.
                        if (list[i]._Id != myid)
                        {
                            dd.Add("news:" + list[i]._Id + ":" + uid, Json.encode(nd));
                        }
                    }
                    if (NetConfig.News)
                    {
                        NetTransporter.SendData("send_news", Json.encode(dd), null);
                    }
                }

                SavePlayerData();
            }
        }
    }

    void EvGetNewsComplete(bool ok, string data)
    {
        if (!ok)
            return;

        if (data == "empty")
        {
            // Nothing to store!
            return;
        }

        // Check first time news or not. ( So as not to show old news on enter )
        if (!PlayerPrefsWrapper.HasKey("NewsFirstTime"))
        {
            PlayerPrefsWrapper.SetInt("NewsFirstTime", 1);
            return;
        }

        List<string> l = null;
        try
        {
            l = Json.decode<List<string>>(data);
        }
        catch (Exception)
        {
        }

        if (l == null)
            return;

        for (int i = 0; i != l.Count; i++)
        {
            news_queue.Add(l[i]);
        }

        SaveQueue();
    }

    public cNewsData getNextNews()
    {
        if (news_queue != null && news_queue.Count > 0)
        {
            // Choose a random entry in the list
            List<string> l = new List<string>();
            for (int i = 0; i != news_queue.Count; i++)
            {
                cNewsData n = null;
                try
                {
                    n = Json.decode<cNewsData>(news_queue[i]);
                }
                catch (Exception)
                {
                    // An undecodable entry is dropped from the queue.
                    news_queue.RemoveAt(i--);
                }

                if (n != null)
                {
                    // Only types 0 and 1 are eligible. Other types stay queued and are never
                    // picked.
                    if (n.typ == 0) // Share Free Tank
                    {
                        l.Add(news_queue[i]);
                    }
                    if (n.typ == 1) // Share Voucher
                    {
                        l.Add(news_queue[i]);
                    }
                }
            }

            if (l.Count == 0)
                return null;

            // Pick one!
            string random_pick = l[UnityEngine.Random.Range(0, l.Count)];
            cNewsData nd = null;
            try
            {
                nd = Json.decode<cNewsData>(random_pick);
            }
            catch (Exception)
            {
                return null;
            }

            // Remove it, and save
            news_queue.Remove(random_pick);
            SaveQueue();

            if (nd != null)
                return nd;
        }

        return null;
    }
}
