/*
 * Wraps Unity IAP for a list of consumable products. Init builds the store configuration, and
 * Purchase can only go through after the store's OnInitialized callback. ProcessPurchase then
 * either reports the purchase at once or passes it to the IPurchaseValidator and finishes it in
 * the validator's callback. Failures reach listeners through PurchaseFailed.
 */
using System;
using System.Collections.Generic;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Lanretor.Monetization
{
	public enum ValidationResult
	{
		Success,
		InvalidReceipt,
		ReceiptAlreadyUsed,
		ReceiptDoesNotContainInAppItems,
		ReceiptContainsMultipleInAppItems,
		InvalidBundleID,
		InvalidCurrencyCode,
		ReceiptCancelled,
		InvalidOrMissingKey,
		Unknown
	}

	/// <summary>
	/// Checks a purchase's receipt with a server before the purchase is granted.
	/// </summary>
	public interface IPurchaseValidator
	{
		void ValidatePurchase(Product purchasedProduct, Action<Product, ValidationResult> result);
	}

	/// <summary>
	/// Sells the store products whose ids are listed in productIds. A completed purchase is handed to
	/// the Validator, when one is set, and reported through PurchaseCompleted with its result.
	/// </summary>
	[AddComponentMenu("Lanretor/Managers/Purchase Manager")]
	public class PurchaseManager : SingletonBehaviour<PurchaseManager>, IStoreListener
	{
		public List<string> productIds = new List<string>();

		private IStoreController _controller;
		private Action<PurchaseManager> _initializedCallback;

		public IPurchaseValidator Validator { get; set; }
		public string AmazonUserId { get; set; }
		/// <summary>
		/// Returns an empty array, not null, before the store has initialized.
		/// </summary>
		public Product[] Products { get { return _controller == null ? new Product[0] : _controller.products.all; } }

		public event Action<PurchaseManager, Product, ValidationResult> PurchaseCompleted;
		public event Action<PurchaseManager, Product, PurchaseFailureReason> PurchaseFailed;

		/// <summary>
		/// A call after initialization runs the callback at once. A second call while
		/// initialization is still running replaces the stored callback, and a failed
		/// initialization never calls it.
		/// </summary>
		public void Init(Action<PurchaseManager> callback = null)
		{
			if (_controller != null)
			{
				if (callback != null) callback(this);
				return;
			}
			_initializedCallback = callback;
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (string id in productIds)
			{
				builder.AddProduct(id, ProductType.Consumable);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		public void Purchase(string productId)
		{
			if (_controller == null)
			{
				Print("Purchasing is not initialized");
				// Listeners get a null product here, since no store exists to look the id up in.
				if (PurchaseFailed != null) PurchaseFailed(this, null, PurchaseFailureReason.PurchasingUnavailable);
				return;
			}
			_controller.InitiatePurchase(productId);
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_controller = controller;
			if (_initializedCallback != null) _initializedCallback(this);
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Print("Failed to initialize purchasing: " + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			Product product = e.purchasedProduct;
			// Without a validator the purchase is reported as Success and finished at once by
			// returning Complete.
			if (Validator == null)
			{
				if (PurchaseCompleted != null) PurchaseCompleted(this, product, ValidationResult.Success);
				return PurchaseProcessingResult.Complete;
			}
			// Returning Pending makes the store hold the purchase until ConfirmPendingPurchase.
			// The purchase is confirmed for every result, so listeners must check the result
			// before granting anything.
			Validator.ValidatePurchase(product, (Product validated, ValidationResult result) => {
				_controller.ConfirmPendingPurchase(validated);
				if (PurchaseCompleted != null) PurchaseCompleted(this, validated, result);
			});
			return PurchaseProcessingResult.Pending;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			Print("Purchase failed: " + reason);
			if (PurchaseFailed != null) PurchaseFailed(this, product, reason);
		}
	}
}
