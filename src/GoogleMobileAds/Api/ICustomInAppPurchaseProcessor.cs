namespace GoogleMobileAds.Api {

  /// <summary>
  /// Custom in-app purchase processor.
  /// </summary>
  public interface ICustomInAppPurchaseProcessor {

    /// <summary>
    /// Processes the custom in-app purchase result.
    /// </summary>
    /// <param name="purchase">The result of a custom in-app purchase.</param>
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);

  }

}
