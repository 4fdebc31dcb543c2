/*
 * Holds the API address, the login, the password and an optional timeout, mapped as a data
 * contract. The member names set the lowercase keys uri, login, password and timeout.
 */
namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    using System.Runtime.Serialization;

    [DataContract(Name = "RenvoNixApiConfig")]
    public sealed class RenvoNixApiConfig
    {
        /// <summary>
        /// IsRequired makes deserialization fail when uri, login or password is absent.
        /// </summary>
        [DataMember(Name = "uri", IsRequired = true)]
        public string Uri { get; set; }

        [DataMember(Name = "login", IsRequired = true)]
        public string Login { get; set; }

        [DataMember(Name = "password", IsRequired = true)]
        public string Password { get; set; }

        /// <summary>
        /// Optional, so a missing key leaves Timeout null.
        /// </summary>
        [DataMember(Name = "timeout")]
        public uint? Timeout { get; set; }

        /// <summary>
        /// Lets a serializer or caller create the object and then set the properties.
        /// </summary>
        public RenvoNixApiConfig()
        {
        }

        public RenvoNixApiConfig(string uri, string login, string password, uint? timeout = null)
        {
            this.Uri = uri;
            this.Login = login;
            this.Password = password;
            this.Timeout = timeout;
        }
    }
}
