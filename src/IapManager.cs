/*
 * Holds the IAP pack assets and finds one by its package.
 */
using System.Collections.Generic;

[System.Serializable]
public class IapManager
{
    public List<IAPdata> LIST_IAP;

    public IAPdata GetIapPack(TheEnumManager.IAP_PACKAGE _pack)
    {
        foreach (IAPdata item in LIST_IAP)
        {
            if (item.eIapPackage == _pack)
                return item;
        }
        return null;
    }
}
