namespace TormeTixServer
{
    using System.Runtime.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoginResult", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer")]
    public enum LoginResult {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        LoginSuccess = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidPassword = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordExpired = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SystemError = 3,
    }
}
