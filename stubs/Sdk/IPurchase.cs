// Stand-in for the billing SDK (not rebuilt here): the listener PurchaseManager answers.
public interface IPurchase
{
    void onPurchaseSuccessed(int type);
    void onPurchaseFailed();
}
