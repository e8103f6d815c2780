using System;

[Serializable]
public class PurchasedBundleItem {
    public BundleItem bundleItem;
    public DateTime purchaseDate;
}

[Serializable]
public class BundleItem {
    public string setId;
    public string itemId;
    public DateTime dateShown;
}
