/*
 * Keeps the player's persistent profile as a static, lazily loaded ProfileData that every static
 * property reads and writes. The first access loads the save file, which is Base64 text of
 * AES-encrypted XML, and copies stored mission states and inventory into the dispatcher lists.
 * Save copies those lists back into the data, then serializes, encrypts and rewrites the file.
 * Most setters change only memory and need a later Save, which also runs on quit and after
 * UpdateInfo records a run's results.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using System.Text;

public class Profile : MonoBehaviour
{
    public IlsClientComponent ClientComponent;
	public TestCaseButtonLayout mTestCaseButtonLayout;
	
	/// <summary>
	/// Null until the first property access; Save does nothing while it is null.
	/// </summary>
	private static ProfileData _data = null;
    /// <summary>
    /// Lock object that makes the first load and the copying into the dispatcher lists happen once,
    /// even under concurrent access.
    /// </summary>
    private static System.Object syncObj = new System.Object();
    /// <summary>
    /// Incremented in GameManager.Start for each run in this session and sent with the analytics
    /// event on quit; it is not stored in the profile.
    /// </summary>
    public static int numberTries = 0;
    public static string mGameName = "SkylandRunner";
    /// <summary>
    /// Time.time at the last play-time update; Save adds only the seconds since then.
    /// </summary>
    public static float lastSaveTime = 0;
    public Profile()
        : base()
    {
    }

    void OnApplicationQuit()
    {
        Save();
        // The quit event reports how many runs started this session.
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Number of tries", numberTries.ToString());
        FlurryAgent.logEvent("On application end", dict, false);
    }

    /// <summary>
    /// Loads the profile once and pushes its stored state into the mission and inventory lists.
    /// Load gives a new profile when the save file is missing or cannot be read.
    /// </summary>
    private static ProfileData getDataSingleton()
    {
        lock (syncObj)
        {
            if (_data == null)
            {
                _data = Profile.Load();

                if (_data == null)
                {
                    Debug.LogError("[Profile] data -- Error -- null reference of _data...");
                    return null;
                }
                else
                {
                    List<Mission> missions = MissionDispatcher.getAllMissions();
                    int index = 0;

                    foreach (Mission ms in missions)
                    {
                        // Mission order must match the saved list. Entry 0 means Opened and any
                        // other value means Completed, and missions past the end of the saved
                        // list, such as a fresh profile's empty one, start Opened.
                        if (index < _data.missionsData.Count)
                        {
                            if (_data.missionsData[index] == 0)
                            {
                                ms.state = Mission.State.Opened;
                            }
                            else
                            {
                                ms.state = Mission.State.Completed;
                            }
                        }
                        else
                        {
                            ms.state = Mission.State.Opened;
                        }
                        index++;
                    }

                    List<ConsumableItemData> mConsumables = InventoryDispatcher.getConsumableList();
                    // Counts are restored only when the saved list has exactly as many entries as
                    // the catalog; any mismatch leaves the catalog's own counts in place.
                    if(_data.consumableItemsCount.Count == mConsumables.Count)
                    {
                        for(int i = 0; i < mConsumables.Count; i++)
                        {
                            mConsumables[i].count = _data.consumableItemsCount[i];
                        }
                    }

                    List<EquipmentItemData> mEquipments = InventoryDispatcher.getEquipmentList();
                    if(_data.equipmentItemsBought.Count == mEquipments.Count)
                    {
                        for(int i = 0; i < mEquipments.Count; i++)
                        {
                            mEquipments[i].bought = _data.equipmentItemsBought[i];
                            // Only the item at currentEquippedItem is marked equipped and all
                            // others are cleared, so -1 leaves every item unequipped; with three
                            // items and index 1, only the second is equipped.
                            if(i == _data.currentEquippedItem)
                            {
                                mEquipments[i].equipped = true;
                            }
                            else
                            {
                                mEquipments[i].equipped = false;
                            }
                        }
                    }
                }
            }
        }

        return _data;
    }

    /// <summary>
    /// Each property goes through getDataSingleton, so reading or writing any of them forces the
    /// first load.
    /// </summary>
    public static ulong PlayTime
    {
        set { getDataSingleton().playTime = value; }
        get { return getDataSingleton().playTime; }
    }

    public static bool AlreadyBoughtItem
    {
        set { getDataSingleton().alreadyBoughtItem = value; }
        get { return getDataSingleton().alreadyBoughtItem; }
    }

    public static int BestRun
    {
        get { return getDataSingleton().bestRun; }
    }

    public static bool SoundEnabled
    {
        set
        {
            getDataSingleton().soundOn = value;
            Save(); // changes to take effect at once
        }
        get { return getDataSingleton().soundOn; }
    }

    public static bool MustShowHelp
    {
        // Saved immediately like SoundEnabled, unlike the other setters.
        set
        {
            getDataSingleton().mustShowHelp = value;
            Save();
        }
        get { return getDataSingleton().mustShowHelp; }
    }

    public static int CurrentEquippedItem
    {
        set { getDataSingleton().currentEquippedItem = value; }
        get { return getDataSingleton().currentEquippedItem; }
    }

    public static List<int> MissionsState
    {
        set { getDataSingleton().missionsData = value; }
        get { return getDataSingleton().missionsData; }
    }

    public static List<int> ConsumableItemsCount
    {
        set { getDataSingleton().consumableItemsCount = value; }
        get { return getDataSingleton().consumableItemsCount; }
    }

    public static List<bool> EquipmentItemsBought
    {
        set { getDataSingleton().equipmentItemsBought = value; }
        get { return getDataSingleton().equipmentItemsBought; }
    }  

    public static int TotalCoins
    {
        set { getDataSingleton().totalCoins = value; }
        get { return getDataSingleton().totalCoins; }
    }

    public static int TapCoins
    {
        set { getDataSingleton().tapCoins = value; }
        get { return getDataSingleton().tapCoins; }
    }
	
	public static int BillingCoins
    {
        set { getDataSingleton().billingCoins = value; }
        get { return getDataSingleton().billingCoins; }
    }
	
	public static string userId
    {
        set { getDataSingleton().mOwnID= value; }
        get { return getDataSingleton().mOwnID; }
    }
    public static void UpdateInfo()
    {
        // Adds the finished run from GameResult to the running totals and then saves: a best run
        // of 800 and a run of 950 raise bestRun to 950 and totalDistance by 950. The run's score
        // is added to totalCoins.
        ProfileData data = getDataSingleton();

        data.totalDistance += GameResult.Distance;

        if (data.bestRun < GameResult.Distance) data.bestRun = GameResult.Distance;

        data.totalCoins += GameResult.Score;

        Save();
    }

    private static string FileName
    {
        // Stored under Application.persistentDataPath by GetSaveFileFullPath.
        get { return "game_data.xml"; }
    }

    /// <summary>
    /// Reads the Base64 AES file, decrypts it and deserializes the XML. A missing file yields a
    /// fresh in-memory profile that is not yet on disk; a corrupt or undecryptable file is logged
    /// and yields one too, which the next save writes over it.
    /// </summary>
    private static ProfileData Load()
    {

        Debug.Log("\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n");
        Debug.Log("[Profile:Load] LOAD!!!");
        FileStream fs = null;

        try
        {
            string fileNamePath = Profile.GetSaveFileFullPath();
            Debug.Log("[Profile:Load]"+ fileNamePath);

            // A null stream means no file or an open failure, and the else branch then builds a
            // fresh profile.
            fs = GetFileStreamRead();

            if (fs != null)
            {
                StreamReader sr = new StreamReader(fs);
                string spData = sr.ReadToEnd();
                // Bad Base64 makes Convert.FromBase64String throw, and a wrong key or damaged data
                // fails PKCS7 unpadding; both exceptions land in the catch below.
                string spUnData = Decrypt(spData);

                MemoryStream unEncryptMs = new MemoryStream();
                StreamWriter unEncryptSw = new StreamWriter(unEncryptMs);

                unEncryptSw.Write(spUnData);
                unEncryptSw.Flush();

                // The writer leaves the position at the end, so the stream is rewound before the
                // XmlSerializer reads it.
                unEncryptMs.Seek(0, SeekOrigin.Begin);
                XmlSerializer xs = new XmlSerializer(typeof(ProfileData));
                return (ProfileData)xs.Deserialize(unEncryptMs);
            }
            else
            {
                Debug.LogWarning("[Profile:Load] Unable to load game profile. Creating a new Profile in memory (needs save).");
                ProfileData data = new ProfileData();
                // A fresh profile keeps the field initializers, so sound is on and help is shown,
                // and -1 marks that no item is equipped.
                data.playTime = 0;
                data.alreadyBoughtItem = false;
                data.missionsData = new List<int>();
                data.consumableItemsCount = new List<int>();
                data.equipmentItemsBought = new List<bool>();
                data.currentEquippedItem = -1;
                return data;
            }

        }
        catch (Exception e)
        {
            Debug.LogWarning("[Profile:Load] Error:" + e.Message);
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
            }
        }

        // Reached only after an exception; this fallback matches the missing-file profile.
        ProfileData newData = new ProfileData();
        newData.missionsData = new List<int>();
        newData.consumableItemsCount = new List<int>();
        newData.equipmentItemsBought = new List<bool>();
        newData.currentEquippedItem = -1;
        return newData;
    }

    public static void Save()
    {
        // Without a loaded profile there is nothing to write, so a Save before any property access
        // is skipped.
        if (_data == null)
        {
            Debug.Log("Game Profile not loaded");
            return;
        }


        Debug.Log("\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n");
        Debug.Log("[Profile:Save] SAVE!!!");

        FileStream fs = null;

        try
        {
            // save current play time in the profile
            if (AlreadyBoughtItem == false)
            {
                // Play time stops accumulating once an item has been bought. The cast drops
                // fractions: at Time.time 125.8 with lastSaveTime 0, it adds 125 and sets
                // lastSaveTime to 125.8.
                PlayTime += (ulong)(Time.time- lastSaveTime);
                lastSaveTime = Time.time;
            }

            List<Mission> missions = MissionDispatcher.getAllMissions();
            // Each MissionsState access returns the list now held in the profile data, so these
            // Adds fill the data that gets serialized; the same holds for the two lists below.
            MissionsState = new List<int>();
            foreach (Mission ms in missions)
            {
                if (ms.state == Mission.State.Opened)
                {
                    MissionsState.Add(0);
                }
                else
                {
                    MissionsState.Add(1);
                }
            }

            ConsumableItemsCount = new List<int>();
            List<ConsumableItemData> mConsumables = InventoryDispatcher.getConsumableList();
            foreach(ConsumableItemData it in mConsumables)
            {
                ConsumableItemsCount.Add(it.count);
            }

            EquipmentItemsBought = new List<bool>();
            List<EquipmentItemData> mEquipment = InventoryDispatcher.getEquipmentList();
            int count = 0;
            foreach(EquipmentItemData it in mEquipment)
            {
                EquipmentItemsBought.Add(it.bought);
                // If several items are flagged equipped, the last one wins; if none is,
                // CurrentEquippedItem keeps its previous value.
                if(it.equipped)
                {
                    CurrentEquippedItem = count;
                }
                count ++;
            }

            string fileNamePath = Profile.GetSaveFileFullPath();

			Debug.Log("[Profile:Save] path to save : " + fileNamePath);
            // Opening for write deletes any existing file first, so the stream starts empty.
            fs = GetFileStreamWrite();

            if (fs != null)
            {
                XmlSerializer xs = new XmlSerializer(typeof(ProfileData));
                MemoryStream dataMs = new MemoryStream();
                // The XML is serialized to memory and read back as a string because Encrypt works
                // on text and returns Base64 for the file.
                xs.Serialize(dataMs, _data);


                dataMs.Seek(0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader(dataMs);
                string spData = sr.ReadToEnd();
                string spEncryptData;

                spEncryptData = Encrypt(spData);

                StreamWriter encryptSw = new StreamWriter(fs);
                encryptSw.Write(spEncryptData);
                encryptSw.Flush();
            }
            else
            {
                Debug.Log("[Profile:Save] Unable to create stream to save file...");
            }
        }

        catch (Exception e)
        {
            // Errors are logged and not rethrown, so callers cannot tell whether the file was
            // written.
            Debug.LogWarning("[Profile:Save] Error to Write:" + e.Message);
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
            }
        }
    }


    public static string Encrypt(string toEncrypt)
    {
        // Decrypt must use the same key bytes, ECB mode and PKCS7 padding, or files written here
        // cannot be read back.
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHARACTER_KEY!!!");
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        // Base64 keeps the ciphertext printable so it can go through the StreamWriter as text.
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHARACTER_KEY!!!");
        // Reverses Encrypt: Base64 to bytes, then decryption, then UTF-8 back to the XML text.
        byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    private static string GetSaveFileFullPath()
    {
        return Application.persistentDataPath + "/" + FileName;
    }

    private static FileStream GetFileStreamRead()
    {
        FileStream fs = null;

        // Returns null when the file does not exist or cannot be opened; errors are logged, not
        // thrown.
        try
        {
            FileInfo fileInfo = new FileInfo(GetSaveFileFullPath());

            if (fileInfo.Exists)
            {
                fs = fileInfo.OpenRead();
            }
        }
        catch (Exception e)
        {
            Debug.Log("GetFileStreamRead ERROR: " + e.Message);
        }

        return fs;
    }

    private static FileStream GetFileStreamWrite()
    {
        FileStream fs = null;

        try
        {
            FileInfo fileInfo = new FileInfo(GetSaveFileFullPath());

            if (!fileInfo.Exists)
            {
                fs = fileInfo.Create();
            }
            else
            {
                // An existing file is deleted and recreated rather than overwritten in place, so
                // no stale bytes from a longer old file remain after the write.
                fileInfo.Delete();
                fs = fileInfo.Create();
            }
        }
        catch (Exception e)
        {
            Debug.Log("GetFileStreamWrite ERROR: " + e.Message);
        }

        return fs;
    }
}





//.DATA object
[Serializable()]
public class ProfileData
{
    // those are default values when new game is generated
    public ulong playTime;
    public bool alreadyBoughtItem;
    public int totalDistance;
    public int bestRun;
    /// <summary>
    /// XmlSerializer creates the object through the parameterless constructor before filling in the
    /// elements present, so these initializers also apply when a saved file lacks the element.
    /// </summary>
    public bool soundOn = true;
    public int totalCoins;
    public int tapCoins;
	public int billingCoins;
    public bool mustShowHelp = true;
    /// <summary>
    /// One entry per mission in dispatcher order: 0 for Opened, 1 for Completed.
    /// </summary>
    public List<int> missionsData;
    public List<int> consumableItemsCount;
    public List<bool> equipmentItemsBought;
    /// <summary>
    /// Index into the equipment list of the equipped item, or -1 for none.
    /// </summary>
    public int currentEquippedItem;
    public string mOwnID;
    /// <summary>
    /// XmlSerializer needs this public parameterless constructor.
    /// </summary>
    public ProfileData()
        : base()
    {
    }
}
