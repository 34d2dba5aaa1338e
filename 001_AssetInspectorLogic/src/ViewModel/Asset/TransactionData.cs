/*
 * Holds one transaction's display values: KeyTagID and KeyTransactionDate are the stored inputs,
 * and TagID and TransactionDate are read-only views recomputed from them on every read.
 */
using System;

namespace AssetInspector.Logic.ViewModel.Asset
{
    public class TransactionData
    {
        #region Encoded_Properties
        public string TagID
        {
            get
            {
                return Common.Helper.FormatTag4D(KeyTagID, 2);
            }
        }
        public string AssetPhoto { get; set; }
        public string GuardiansName { get; set; }
        public string LocationName { get; set; }
        public string ClassName { get; set; }
        public DateTime KeyTransactionDate { get; set; }

        public string TransactionDate
        {
            get
            {
                // Uses the current thread culture's short date pattern, so the same date prints
                // differently under different cultures.
                return KeyTransactionDate.ToShortDateString();
            }
        }
        #endregion


        #region Real_Properties
        public string KeyTagID { get; set; }
        #endregion

    }
}
