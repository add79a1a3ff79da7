namespace SCCommonData
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 連線狀態
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CONNECTION_STATUS", Namespace="http://schemas.datacontract.org/2004/07/SCCommonData")]
    public enum CONNECTION_STATUS 
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CONNECTION_STATUS_UNKNOWN = -1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CONNECTION_STATUS_DISABLE = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CONNECTION_STATUS_ENABLE = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CONNECTION_STATUS_FAULT =2
    }

    /// <summary>
    /// 輸出狀態代碼
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OUTPUT_STATUS", Namespace="http://schemas.datacontract.org/2004/07/SCCommonData")]
    public enum OUTPUT_STATUS
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OUTPUT_OFF = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OUTPUT_ON = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OUTPUT_UNKNOWN = -1
    }
    /// <summary>
    /// 攝影機狀態
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CAMERA_STATE", Namespace="http://schemas.datacontract.org/2004/07/SCCommonData")]
    public enum CAMERA_STATE
    {
        /// <summary>
        /// 未知或未定義
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unmanaged=-1,    
        /// <summary>
        /// 未連線
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Offline=0,       
        /// <summary>
        /// 連線中
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Connecting=1,     
        /// <summary>
        /// 連線成功
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Online=2,        
        /// <summary>
        /// 連線異常
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LinkLoss=3,       
        /// <summary>
        /// 連線逾時
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ConnectTimeOut=4,   
        /// <summary>
        /// 遭人為惡意損壞
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Tamper=5,           
        /// <summary>
        /// 一般故障錯誤
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Fault=6               
    };
}
