// Stand-in for Unity IAP's product types: Product, ProductDefinition, ProductMetadata, PurchaseFailureReason.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }
        internal ProductDefinition(string a_id) { id = a_id; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; }
        internal ProductMetadata(string a_title) { localizedTitle = a_title; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        /// <summary>A product known by its id only; its title is the id.</summary>
        internal Product(string a_id)
        {
            definition = new ProductDefinition(a_id);
            metadata = new ProductMetadata(a_id);
        }
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }
}
