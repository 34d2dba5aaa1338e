namespace AssetInspector.Server.smsServiceModule {
    using System.Runtime.Serialization;

    /// <summary>
    /// Object of this class containes the sms result
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SMSStatus", Namespace="http://schemas.datacontract.org/2004/07/AssetInspector.SMS")]
    public enum SMSStatus : int {
        
        /// <summary>
        /// Mean all goes well and the sms was sent successfuly
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Sent = 0,
        
        /// <summary>
        /// Mean the operation was exucted correctly but the sms was not sent because of an erro in the serverice side
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Faild = 1,
        
        /// <summary>
        /// Mobile number was in wrong format
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WrongMobileNumber = 2,
        
        /// <summary>
        /// The account have no enough balance
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoBalance = 3,
        
        /// <summary>
        /// Not sent and we dunno why!
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnKnown = 4,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="smsServiceModule.ISMSService")]
    public interface ISMSService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISMSService/SendSMS", ReplyAction="http://tempuri.org/ISMSService/SendSMSResponse")]
        AssetInspector.Server.smsServiceModule.SMSStatus SendSMS(string DestNumber, string Message);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISMSService/SendSMS", ReplyAction="http://tempuri.org/ISMSService/SendSMSResponse")]
        System.Threading.Tasks.Task<AssetInspector.Server.smsServiceModule.SMSStatus> SendSMSAsync(string DestNumber, string Message);
    }
}
