// Stand-in for the game-server client (IlsClientComponent and its client, IlsItemsList, IlsItem,
// CynoRex.Data.IlsCurrency) with an in-memory server behind it, seeded with a small catalogue.
// Every call is answered at once through the client's events.
using System.Collections.Generic;
using CynoRex.Delegate;
using UnityEngine;

namespace CynoRex.Data
{
    public class IlsCurrency
    {
        public int version;
        public int total;
    }
}

public class IlsItem
{
    public string name;
    public int amount;
    public IlsItem() { }
    public IlsItem(string name, int amount) { this.name = name; this.amount = amount; }
    public IlsItem(IlsItem other) { name = other.name; amount = other.amount; }
}

public class IlsItemsList
{
    public int version;
    public List<IlsItem> items = new List<IlsItem>();
}

public class IlsClientComponent : MonoBehaviour
{
    readonly IlsClient client = new IlsClient(IlsServer.Instance);
    public IlsClient Client { get { return client; } }
}

public class IlsClient
{
    readonly IlsServer server;
    int accountId;

    public event DelegateSingleString OnConnectionError;
    public event DelegateSingleInt OnGetID;
    public event DelegateItemList OnStoreItemsChange;
    public event DelegateCurrencyObj OnUserCurrencyChange;
    public event DelegateItemList OnUserItemsChange;
    public event DelegateVoid OnCanFreeUserLocalCache;
    public event DelegateVoid OnCommitBuy;

    /// <summary>What the server answered last.</summary>
    public string labelText = string.Empty;

    public IlsClient(IlsServer server) { this.server = server; }

    public void getId(string game, string platform, string accountUniqueIdentifier, string deviceUniqueIdentifier, string accountAlias)
    {
        accountId = server.AccountId(game, platform, accountUniqueIdentifier, deviceUniqueIdentifier);
        labelText = "getId: " + accountId;
        if (OnGetID != null) OnGetID(accountId);
    }

    public void sync(string game, IlsItemsList storeItems)
    {
        if (accountId == 0) { Fail("sync: no account id"); return; }
        IlsServer.Account account = server.Find(accountId);
        labelText = "sync: " + server.Store.items.Count + " store items, " + account.currency.total + " coins, " + account.items.items.Count + " user items";
        if (OnStoreItemsChange != null) OnStoreItemsChange(server.CopyOf(server.Store));
        if (OnUserCurrencyChange != null) OnUserCurrencyChange(new CynoRex.Data.IlsCurrency { version = account.currency.version, total = account.currency.total });
        if (OnUserItemsChange != null) OnUserItemsChange(server.CopyOf(account.items));
        if (OnCanFreeUserLocalCache != null) OnCanFreeUserLocalCache();
    }

    public void commitBuy(int ownId, string productId)
    {
        IlsServer.Account account = server.Find(ownId);
        int coins;
        if (account == null || !server.CoinPacks.TryGetValue(productId, out coins)) { Fail("commitBuy refused: " + productId); return; }
        account.currency.total += coins;
        account.currency.version++;
        labelText = "commitBuy: +" + coins + " coins, total " + account.currency.total;
        if (OnCommitBuy != null) OnCommitBuy();
        if (OnUserCurrencyChange != null) OnUserCurrencyChange(new CynoRex.Data.IlsCurrency { version = account.currency.version, total = account.currency.total });
    }

    void Fail(string message)
    {
        labelText = message;
        if (OnConnectionError != null) OnConnectionError(message);
    }
}

/// <summary>The in-memory game server: accounts by device and account, a store catalogue and coin packs.</summary>
public class IlsServer
{
    public static readonly IlsServer Instance = new IlsServer();

    public class Account
    {
        public CynoRex.Data.IlsCurrency currency = new CynoRex.Data.IlsCurrency { version = 1 };
        public IlsItemsList items = new IlsItemsList { version = 1 };
    }

    readonly Dictionary<string, int> ids = new Dictionary<string, int>();
    readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
    public readonly IlsItemsList Store = new IlsItemsList { version = 1 };
    public readonly Dictionary<string, int> CoinPacks = new Dictionary<string, int> { { "com.draladex.skylandrunner.coin_500", 500 } };

    IlsServer()
    {
        Store.items.Add(new IlsItem("Extra Life", 1));
        Store.items.Add(new IlsItem("Starting Boost", 1));
        Store.items.Add(new IlsItem("Fairy", 1));
    }

    /// <summary>Stable: the same device and account always get the same id.</summary>
    public int AccountId(string game, string platform, string account, string device)
    {
        string key = game + "|" + platform + "|" + account + "|" + device;
        int id;
        if (!ids.TryGetValue(key, out id))
        {
            uint hash = 2166136261;
            foreach (char c in key) hash = (hash ^ c) * 16777619;
            id = (int)(hash % 1000000) + 1;
            ids[key] = id;
            accounts[id] = new Account();
        }
        return id;
    }

    public Account Find(int id) { Account a; return accounts.TryGetValue(id, out a) ? a : null; }

    public IlsItemsList CopyOf(IlsItemsList list)
    {
        IlsItemsList copy = new IlsItemsList { version = list.version };
        foreach (IlsItem item in list.items) copy.items.Add(new IlsItem(item));
        return copy;
    }
}
