/*
 * Payment method contract with an ID and a key. IsActive has no DataMember tag, so
 * DataContractSerializer leaves it out.
 */
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class PaymentMethodViewModel
    {
        [DataMember]
        public int MethodID { get; set; }
        [DataMember]
        public string MethodKey { get; set; }

        public bool IsActive { get; set; }
    }
}
