using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    /// <summary>
    /// One audit row, written by Operation.AddSystemTransaction and AddSystemTransactionInFly.
    /// Forms, assets, tags and attachments point to it through their transaction ids.
    /// </summary>
    public class SystemTransaction
    {
        public int SystemTransactionID { get; set; }
        public string TransactionDescription { get; set; }
        public DateTime TransactionDate { get; set; }
        public int TransactionTypeID { get; set; }
        public int? TransactionByUserID { get; set; }

        [ForeignKey("TransactionByUserID")]
        public virtual UserAccount UserAccount { get; set; }
    }
}
