// Stand-in for the Facebook SDK's FB.Canvas.Pay and its results: no payment service here, every pay fails.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T a_result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IPayResult : IResult
    {
    }

    class PayResult : IPayResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        public static class Canvas
        {
            /// <summary>Answers the callback at once with an error: nobody is logged in to pay.</summary>
            public static void Pay(string a_product, string a_action = "purchaseitem", int a_quantity = 1,
                int? a_quantityMin = null, int? a_quantityMax = null, string a_requestId = null,
                string a_pricepointId = null, string a_testCurrency = null,
                FacebookDelegate<IPayResult> a_callback = null)
            {
                const string error = "Not logged in: no payment service";
                a_callback?.Invoke(new PayResult { Error = error, RawResult = "{\"error\":\"" + error + "\"}" });
            }
        }
    }
}
