// Stand-in for the billing SDK (not rebuilt here): every order answers unpaid, calling onPurchaseFailed on the
// registered IPurchase listeners. Only a test may make orders answer paid, by setting TestAnswersPaid (nothing in the
// game or Player sets it).
using System.Collections.Generic;
using UnityEngine;

public class PurchaseManager : SingletonNoMono<PurchaseManager>
{
    public static bool TestAnswersPaid = false;

    private List<IPurchase> mListeners = new List<IPurchase>();

    public void RegisterNotify(IPurchase listener)
    {
        if (!mListeners.Contains(listener))
        {
            mListeners.Add(listener);
        }
    }

    public void UnRegisterNotify(IPurchase listener)
    {
        mListeners.Remove(listener);
    }

    public void OrderItem(int type)
    {
        Debug.Log("Billing stand-in: order " + type + (TestAnswersPaid ? " paid (test)" : " unpaid"));
        foreach (IPurchase listener in mListeners.ToArray())
        {
            if (TestAnswersPaid)
            {
                listener.onPurchaseSuccessed(type);
            }
            else
            {
                listener.onPurchaseFailed();
            }
        }
    }
}
