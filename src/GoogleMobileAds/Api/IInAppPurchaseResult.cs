namespace GoogleMobileAds.Api {

  /// <summary>
  /// Default in-app purchase result.
  /// </summary>
  public interface IInAppPurchaseResult {

    /// <summary>
    /// Gets the product ID of the in-app purchase.
    /// </summary>
    string ProductId { get; }

    /// <summary>
    /// Finishes the purchase.
    /// </summary>
    void FinishPurchase();

  }

}
