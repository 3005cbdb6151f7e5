/*
 * Runs a client-server sync test from a grid of buttons, plus a round trip through a small binary
 * save file. Guards enforce the order of the steps. QueryAccountID stores the account id, then
 * AppInstallationFirstSync resets local state and requests a sync. After that the buy, delete,
 * subtract-coin and plain sync buttons change local lists or currency and sync again. Before each
 * request the matching handlers are attached to the client's events; the id and sync handlers
 * detach themselves when they run and replace the fields with the server's data.
 */
using System.IO;
using UnityEngine;

public class TestCases : MonoBehaviour
{
    /// <summary>
    /// Start dereferences ClientComponent.Client without a null check, so this field has to be set
    /// before Start runs; OnGUI instead skips the label text when it is null.
    /// </summary>
    public IlsClientComponent ClientComponent;

    public TestCaseButtonLayout mTestCaseButtonLayout;	
    /// <summary>
    /// Stays 0 until getId stores the server's id. AppInstallationFirstSync and JustSync refuse to
    /// run while it is 0, so an id of 0 from the server would also count as missing.
    /// </summary>
    private int mOwnID = 0;
    private string mGameName = "SkylandRunner";

    //local data - unsynced game
    private CynoRex.Data.IlsCurrency mUserCurrencyLocal = new CynoRex.Data.IlsCurrency();
    /// <summary>
    /// The server total is replaced wholesale by each currency reply. mUserCurrencyLocal.total,
    /// declared above, holds the pending local change and is zeroed when a reply arrives.
    /// </summary>
    private CynoRex.Data.IlsCurrency mUserCurrencyTotalServer = new CynoRex.Data.IlsCurrency();
    private IlsItemsList mUserItems = new IlsItemsList();
    /// <summary>
    /// Version 0 means no store list has been received yet; BuyItemsAndSync and DeleteItemsAndSync
    /// refuse to run until storeItemsChange replaces this list.
    /// </summary>
    private IlsItemsList mStoreItems = new IlsItemsList();

    private IlsItemsList mUserItemsRelative = new IlsItemsList();

    /// <summary>
    /// Written and read field by field, the integer first and then the string, so binDataSave and
    /// binDataLoad must keep the same order.
    /// </summary>
    [System.Serializable]
    private class DataToSave
    {
        public int integer;
        public string str;        
    }

    private void WriteFile()
    {
        Debug.Log("Writing file: " + getFilename());
        DataToSave d = new DataToSave();
        // Fixed values, so a ReadFile after a successful WriteFile logs 5 and the same text.
        d.integer = 5;
        d.str = "Alou";
        binDataSave(d);
    }


    private void ReadFile()
    {
        Debug.Log("Reading file: " + getFilename());
        DataToSave d = binDataLoad();
        // Null covers every failure: a missing file, a locked file or a short read all end in the
        // empty catch of binDataLoad.
        if (d == null)
        {
            Debug.Log("Error to open file");
            return;
        }
        Debug.Log("Content Loaded: " + d.integer + " " + d.str);
    }

    static string getFilename()
    {
        return Application.persistentDataPath + "/save.bin";
    }

    static DataToSave binDataLoad()
    {
        Stream stream = null;
        try
        {
            // FileMode.Open throws when the file does not exist, which lands in the catch and
            // makes the method return null.
            stream = new FileStream(getFilename(), FileMode.Open, FileAccess.Read, FileShare.None);
            BinaryReader reader = new BinaryReader(stream);
            DataToSave retrievedData = new DataToSave();
            // ReadString expects the length-prefixed form that BinaryWriter.Write(string) produces
            // in binDataSave.
            retrievedData.integer = reader.ReadInt32();
            retrievedData.str = reader.ReadString();
            return retrievedData;
        }
        catch
        {
        }
        finally
        {
            // The finally block closes the stream on both paths, including after the return in the
            // try block.
            if (stream!= null) stream.Close();
        }
        return null;
    }
    static void binDataSave(DataToSave d)
    {
        Stream stream = null;
        try
        {
            // FileMode.Create truncates an existing file, so each save replaces the previous one.
            stream = new FileStream(getFilename(), FileMode.Create, FileAccess.Write, FileShare.None);
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(d.integer);
            // BinaryWriter.Write(string) throws on null, so a null string is saved as empty and
            // reads back as empty.
            writer.Write(d.str ?? string.Empty);
            // Pushes the writer's output into the stream before the finally block closes the
            // stream directly.
            writer.Flush();
        }
        catch
        {
        }
        finally
        {
            if (stream!= null) stream.Close();
        }
    }


    // Use this for initialization
    void Start () 
    {
        mTestCaseButtonLayout = new TestCaseButtonLayout();
        mTestCaseButtonLayout.addButton("WriteFile"                 , WriteFile);
        mTestCaseButtonLayout.addButton("ReadFile"                 , ReadFile);
        mTestCaseButtonLayout.addButton("QueryAccountID"            , QueryAccountID);	
        mTestCaseButtonLayout.addButton("AppInstallationFirstSync"  , AppInstallationFirstSync);
        mTestCaseButtonLayout.addButton("BuyItemsAndSync"           , BuyItemsAndSync);

        mTestCaseButtonLayout.addButton("DeleteItemsAndSync"        , DeleteItemsAndSync);

        mTestCaseButtonLayout.addButton("JustSync"                  , JustSync);
        mTestCaseButtonLayout.addButton("SubtractCoinSync"          , SubtractCoinSync);
        mTestCaseButtonLayout.addButton("CommitBuy"                 , CommitBuy);
        // Attached once here for the component's lifetime, unlike the one-shot handlers of the
        // sync steps.
        ClientComponent.Client.OnConnectionError += errorMessage;               
    }
	
    // Update is called once per frame
    void Update () 
    {
	
    }

    void OnGUI()
    {
        mTestCaseButtonLayout.drawOnGui();

        string labelText = string.Empty;
        if (ClientComponent != null) 
        {	
            labelText = ClientComponent.Client.labelText;
        }

        GUI.Label(new Rect(15,15 ,200, 20), labelText);
    }

    private void OnDrawGizmos()
    {
        if (mTestCaseButtonLayout != null)
            mTestCaseButtonLayout.checkParametersRange();
    }


    private void errorMessage(string message) 
    { 
        Debug.LogError(" errorMessage -- " + message);     
    }     


    private void CheckInternetConnection()
    {
        Debug.Log (" -- CheckInternetConnection -- ");
        Debug.Log ("Not implemented -- see http://forum.unity3d.com/threads/68938-How-can-you-tell-if-there-exists-a-network-connection-of-any-kind for reference");
    }

    private void QueryAccountID()
    {
        Debug.Log (" -- QueryAccountID -- ");
        string platform = string.Empty;
        // Android maps to a and every other platform, the editor included, maps to i.
        switch(Application.platform)
        {
        case RuntimePlatform.Android:
            platform = "a";
            break;
        case RuntimePlatform.IPhonePlayer:
            platform = "i";
            break;
        default:
            platform = "i";
            break;
        }

        string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        string accountUniqueIdentifier = "GameCenterAcc_test";
        string accountAlias = "GameCenterAlias_test";
        
        Debug.Log (" game:SkylandRunner platform:" + platform + " accUID: " + accountUniqueIdentifier + " devUID:" + deviceUniqueIdentifier + " accAlias:" + accountAlias);

        // Attached before the request so the reply cannot be missed; getId detaches itself on its
        // first call.
        ClientComponent.Client.OnGetID += getId;        
        ClientComponent.Client.getId("SkylandRunner", platform, accountUniqueIdentifier, deviceUniqueIdentifier, accountAlias);
    }


    private void getId(int id) 
    { 
        Debug.Log(" show ID response -- " + id);            
        ClientComponent.Client.OnGetID -= getId;
        
        mUserCurrencyLocal.version = 0;
        mUserCurrencyLocal.total = 0;

        mUserCurrencyTotalServer.version = 0;
        mUserCurrencyTotalServer.total = 0;	

        mUserItems.version = 0;
        mUserItems.items.Clear();
        
        mStoreItems.version = 0;
        mStoreItems.items.Clear();

        // The id is stored only after the local state has been reset, so the guards open on a
        // state with zero versions and empty lists.
        mOwnID = id;
    }
    
    
    private void AppInstallationFirstSync()
    {
        Debug.Log (" -- AppInstallationFirstSync -- ");

        if (mOwnID == 0) 
        {
            Debug.Log (" -- Must Call QueryAccountID before using this -- ");
            return;
        }

        mUserCurrencyLocal.version = 0;
        mUserCurrencyLocal.total = 0;
        
        mUserCurrencyTotalServer.version = 0;
        mUserCurrencyTotalServer.total = 0;
        
        mUserItems.version = 0;
        mUserItems.items.Clear();

        mStoreItems.version = 0;
        mStoreItems.items.Clear();
        
        // Four handlers are attached right before sync so no reply is missed, and each detaches
        // itself on its first call. Pressing again before the replies arrive attaches a second
        // copy of each one.
        ClientComponent.Client.OnStoreItemsChange   += storeItemsChange;
        ClientComponent.Client.OnUserCurrencyChange += userCurrencyChange;
        ClientComponent.Client.OnUserItemsChange    += userItemsChange;
        ClientComponent.Client.OnCanFreeUserLocalCache  += clearInfoUserCacheToSever;
        ClientComponent.Client.sync(mGameName, mStoreItems); 

    }

    private void clearInfoUserCacheToSever() 
    { 
        Debug.Log(" clearInfoUserCacheToSever response -- ");
        mUserItemsRelative.items.Clear();
        ClientComponent.Client.OnCanFreeUserLocalCache -= clearInfoUserCacheToSever;
    }


    private void storeItemsChange(IlsItemsList obj) 
    { 
        Debug.Log(" storeItemsChange response -- ");            
        foreach (var i in obj.items)                               
        {
            Debug.Log("     item -- " + i.name);              
        }
        // The server's list replaces the local one, and its version is what later unlocks
        // BuyItemsAndSync and DeleteItemsAndSync.
        mStoreItems = obj;
        ClientComponent.Client.OnStoreItemsChange -= storeItemsChange;
        
    }
    
    private void userCurrencyChange(CynoRex.Data.IlsCurrency obj) 
    { 
        Debug.Log(" userCurrencyChange response -- ");            
        
        // Stores the server's currency object and zeroes the local pending change, so a later
        // SubtractCoinSync starts from 0.
        mUserCurrencyTotalServer   = obj;
        mUserCurrencyLocal.total   = 0;

        Debug.Log("     CurrencyAmount -- " + mUserCurrencyTotalServer.total);
        
        ClientComponent.Client.OnUserCurrencyChange -= userCurrencyChange;        
    }


    private void userItemsChange(IlsItemsList obj) 
    { 
        Debug.Log(" userItemsChange response -- ");            
        foreach (var i in obj.items)                               
        {
            Debug.Log("     item -- " + i.name);              
        }
        // The server's list replaces the local one, dropping any local additions the reply does
        // not contain.
        mUserItems = obj;
        ClientComponent.Client.OnUserItemsChange -= userItemsChange;
        
    }


    private void BuyItemsAndSync()
    {
        if (mStoreItems.version == 0)
        {
            Debug.Log (" -- Must Call AppInstallationFirstSync before using this -- ");
            return;
        }

        Debug.Log (" -- BuyItemsAndSync -- ");
        
        foreach (var i in mStoreItems.items)                               
        {
            IlsItem item = new IlsItem(i);
            item.amount = 1;
            // Each store item is added with amount 1, and the version rises once per press: with 3
            // store items and version 2, the list gains 3 entries and the version becomes 3.
            mUserItems.items.Add(item);
        }
        mUserItems.version++;
        
        ClientComponent.Client.OnStoreItemsChange   += storeItemsChange;
        ClientComponent.Client.OnUserCurrencyChange += userCurrencyChange;
        ClientComponent.Client.OnUserItemsChange    += userItemsChange;
        ClientComponent.Client.OnCanFreeUserLocalCache  += clearInfoUserCacheToSever;
        ClientComponent.Client.sync(mGameName, mStoreItems); 
        
    }
    
    private void DeleteItemsAndSync()
    {
        if (mStoreItems.version == 0)
        {
            Debug.Log (" -- Must Call AppInstallationFirstSync before using this -- ");
            return;
        }

        Debug.Log (" -- DeleteItemsAndSync -- ");
        
        foreach (var i in mUserItems.items)                               
        {
            // Amounts are negated in place, so an item at 1 becomes -1 and a second press turns it
            // back to 1; the entries stay in the list.
            i.amount = -i.amount;
        }

        mUserItems.version++;

        ClientComponent.Client.OnStoreItemsChange   += storeItemsChange;
        ClientComponent.Client.OnUserCurrencyChange += userCurrencyChange;
        ClientComponent.Client.OnUserItemsChange    += userItemsChange;
        ClientComponent.Client.OnCanFreeUserLocalCache  += clearInfoUserCacheToSever;
        ClientComponent.Client.sync(mGameName, mStoreItems); 

    }
    

    private void JustSync()
    {

        // Needs only the id, and attaches only the store and cache handlers, so currency and
        // user-item replies are not stored by this step.
        if (mOwnID == 0)
        {
            Debug.Log (" -- Must Call QueryAccountID before using this -- ");
            return;
        }

        Debug.Log (" -- JustSync -- ");
        ClientComponent.Client.OnStoreItemsChange   += storeItemsChange;
        ClientComponent.Client.OnCanFreeUserLocalCache  += clearInfoUserCacheToSever;
        ClientComponent.Client.sync(mGameName, mStoreItems); 
    }

    
    private void SubtractCoinSync()
    {
        Debug.Log (" -- SubtractCoinSync -- ");

        // The total is set, not added to: two presses leave it at -1000 while the version rises by
        // 2. No id check runs here, unlike JustSync and AppInstallationFirstSync.
        mUserCurrencyLocal.total    = -1000;
        mUserCurrencyLocal.version++;

        ClientComponent.Client.OnStoreItemsChange   += storeItemsChange;
        ClientComponent.Client.OnUserCurrencyChange += userCurrencyChange;
        ClientComponent.Client.OnUserItemsChange    += userItemsChange;
        ClientComponent.Client.OnCanFreeUserLocalCache  += clearInfoUserCacheToSever;
        ClientComponent.Client.sync(mGameName, mStoreItems); 
    }
    
    public void CommitBuy() 
    {
        ClientComponent.Client.OnUserCurrencyChange += userCurrencyChange;        
        ClientComponent.Client.OnCommitBuy          += BuyOK;
        // Uses mOwnID as it stands, which is 0 if QueryAccountID has not completed. Success
        // reaches BuyOK through OnCommitBuy and only logs, while a currency reply goes to
        // userCurrencyChange.
        ClientComponent.Client.commitBuy(mOwnID, "com.draladex.skylandrunner.coin_500");

    }
    
    public void BuyOK() 
    { 
        Debug.Log("BUYYYYYYYY OK!!!");            

    }

    private void BuyByRealMoney()
    {
        Debug.Log (" -- BuyRealMoney -- ");
    }
    
    
    private void BuyGameItemsAndSyncFromCache()
    {			
        Debug.Log (" -- BuyGameItemsAndSyncFromCache -- ");
    }
    
    
    private void CheckSyncWithNewShoppingItems()
    {
        Debug.Log (" -- CheckSyncWithNewShoppingItems -- ");
    }


    private void CheckTapjoyCoinsFromSync()
    {
        Debug.Log (" -- CheckTapjoyCoinsFromSync -- ");
    }

    
    private void CheckResetCacheAndSync()
    {
        Debug.Log (" -- CheckResetCacheAndSync -- ");

    }


    private void CheckBuyRealMoneyError()
    {
        Debug.Log (" -- CheckBuyRealMoneyError -- ");
    }


    private void CheckOfflineBuy()
    {
        Debug.Log (" -- CheckOfflineBuy -- ");
    }
    
    
    private void NonAccountSetCheck()
    {
        Debug.Log (" -- NonAccountSetCheck -- ");
    }

}
