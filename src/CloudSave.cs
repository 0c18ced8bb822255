/*
 * Provides a lazily created CloudSave singleton. It offers a login through Unity's Social API and
 * loading of player save data through the SA.iOS key-value store. IosLoadToCloud replaces the
 * local save with the stored object, saves it and reloads the main scene. The UTF-8 helpers
 * convert between strings and bytes for the cloud data.
 */
using SA.iOS.Foundation;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class CloudSave : MonoBehaviour
{
    public CMainScene mpMainScene;
    private static CloudSave instance = null;
    private const string m_saveFileName = "game_save_data";
    public static CloudSave Instance
    {
        get
        {
            // The instance is found in the scene or created on a new GameObject, then cached.
            // Unity's null check treats a destroyed instance as null, so the lookup runs again.
            if (instance == null)
            {
                instance = FindObjectOfType<CloudSave>();
                if (instance == null)
                {
                    instance = new GameObject("PlayGameCloudData").AddComponent<CloudSave>();
                }
            }
            return instance;
        }

    }
    public bool isProcessing { get; private set; }
    public string loadedData { get; private set; }
    public bool isAuthenticated
    {
        get { return Social.localUser.authenticated; }
    }

    private void InitiatePlayGames()
    {
    }
    private void Awake()
    {
    }

    private void Start()
    {
    }
    public void Login()
    {
        // A failed authentication is only logged.
        Social.localUser.Authenticate((bool success) =>
        {
            if (!success)
            {
                Debug.Log("Fail Login");
            }
        });
    }

    private void ProcessCloudData(byte[] cloudData)
    {
        // Null data leaves loadedData at its current value.
        if (cloudData == null)
        {
            Debug.Log("No Data saved to the cloud");
            return;
        }
        loadedData = BytesToString(cloudData);

    }

    public void LoadFromCloud(Action<string> afterLoadAction)
    {
        if (isAuthenticated && !isProcessing)
        {
        }
        else
        {
            // Login is started when the user is not authenticated or isProcessing is set.
            Login();
        }

    }
    public void IosLoadToCloud()
    {
        ISN_NSKeyValueObject _tCloud = ISN_NSUbiquitousKeyValueStore.KeyValueStoreObjectForKey(m_saveFileName);
        // When the key holds no object, the local save data is left untouched.
        if(_tCloud != null) 
        {
            // The whole save object is replaced and written locally. Reloading the scene then
            // rebuilds its objects from the new data.
            CPlayerDataMgr.GetInst().mPlayerSaveData = _tCloud.GetObject<CPlayerSaveData>();
            CPlayerDataMgr.GetInst().Player_Save();
            SceneManager.LoadScene("mainScene_zero");
        }
    }
    public void SaveToCloud(string dataToSave)
    {
    }

    private byte[] StringToBytes(string stringToConvert)
    {
        return System.Text.Encoding.UTF8.GetBytes(stringToConvert);
    }
    private string BytesToString(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
}
