namespace GoogleMobileAds.Api {

  /// <summary>
  /// Android custom in-app purchase data.
  /// </summary>
  public interface ICustomInAppPurchase {

    /// <summary>
    /// Gets the product ID of the custom in-app purchase.
    /// </summary>
    string ProductId { get; }

    /// <summary>
    /// Records whether implementation of the custom in-app purchase was
    /// successful.
    /// </summary>
    /// <param name="resolution">Resolution.</param>
    void RecordResolution(PurchaseResolutionType resolution);

  }

}
