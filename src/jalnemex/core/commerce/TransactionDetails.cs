namespace jalnemex.core.commerce
{
    [System.Serializable]
    public class TransactionDetails : ITransactionDetails
    {
        /// <summary>
        /// The store's purchase state: 0 paid, anything else (or none given) not paid.
        /// </summary>
        public int purchaseState = -1;

        public bool IsTrasactionValid
        {
            get
            {
                return purchaseState == 0;
            }
        }
    }
}
