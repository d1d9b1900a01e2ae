/// <summary>
/// Body of the receipt check that IAPManager posts: the store receipt, its signature and the
/// billing response code.
/// </summary>
public class PurchaseRequestObject<T1, T2, T3>
{
    public T1 receipt;
    public T2 signature;
    public T3 responseCode;

    public PurchaseRequestObject(T1 receipt, T2 signature, T3 responseCode)
    {
        this.receipt = receipt;
        this.signature = signature;
        this.responseCode = responseCode;
    }
}
