// Stand-in for Unity IAP: no store is reached, and every purchase ends in onPurchaseFailed. Only a
// test's own call may make it pay.
using System;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public readonly string id;

        public Product(string id)
        {
            this.id = id;
        }
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    // Buys its product when the button on its object is clicked.
    public class IAPButton : MonoBehaviour
    {
        internal static bool paying;
        public string productId;
        public readonly Listeners<Action<Product>> onPurchaseComplete = new Listeners<Action<Product>>();
        public readonly Listeners<Action<Product, PurchaseFailureReason>> onPurchaseFailed = new Listeners<Action<Product, PurchaseFailureReason>>();

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(Purchase);
        }

        private void Purchase()
        {
            Product product = new Product(productId);
            if (paying)
            {
                onPurchaseComplete.Invoke(product);
            }
            else
            {
                onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
