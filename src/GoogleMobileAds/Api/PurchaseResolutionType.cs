namespace GoogleMobileAds.Api {

  /// <summary>
  /// In-app purchase resolution type.
  /// </summary>
  public enum PurchaseResolutionType {

    /// <summary>
    /// Purchase has failed with an error.
    /// </summary>
    Failure = 0,

    /// <summary>
    /// Purchase has succeeded.
    /// </summary>
    Success,

    /// <summary>
    /// Purchase has been cancelled.
    /// </summary>
    Cancelled,

    /// <summary>
    /// Purchase is only completed for valid product IDs. This should be treated
    /// as a failure.
    /// </summary>
    InvalidProduct,

  }

}
