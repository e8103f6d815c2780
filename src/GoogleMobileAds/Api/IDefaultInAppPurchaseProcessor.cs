namespace GoogleMobileAds.Api {

  /// <summary>
  /// Default in-app purchase processor.
  /// </summary>
  public interface IDefaultInAppPurchaseProcessor {

    /// <summary>
    /// Gets the Android Base64 encoded public key.
    /// </summary>
    string AndroidPublicKey { get; }

    /// <summary>
    /// Processes the completed default in-app purchase result.
    /// </summary>
    /// <param name="result">The result of a completed default in-app purchase.</param>
    void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

    /// <summary>
    /// Verifies the signature of the receipt to determine if a purchase is valid.
    /// </summary>
    /// <returns><c>true</c>, if valid purchase was written, <c>false</c> otherwise.</returns>
    /// <param name="sku">The Android SKU of the item purchased.</param>
    bool IsValidPurchase(string sku);

  }

}
