/*
 * Delegate signatures for callbacks that take one int, bool, string, currency object or item list,
 * or nothing.
 */
namespace CynoRex.Delegate
{
    public delegate void DelegateSingleInt(int b);
    public delegate void DelegateSingleBoolean(bool b);
    public delegate void DelegateSingleString(string m);
    public delegate void DelegateCurrencyObj(CynoRex.Data.IlsCurrency obj);
    public delegate void DelegateItemList(IlsItemsList obj);
    public delegate void DelegateVoid();
    
}
