using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Person or group that can be given work, as listed to the caller.
    /// </summary>
    [DataContract]
    public sealed class AssignableExecutiveModel
    {    
        /// <summary>
        /// Together with Type, identifies the assignee.
        /// </summary>
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Фамилия
        /// </summary>
        [DataMember(Name = "surname")]
        public string Surname { get; set; }

        /// <summary>
        /// Почтовый ящик
        /// </summary>
        [DataMember(Name = "email")]
        public string EMail { get; set; }

        /// <summary>
        /// MD5-хеш от адреса электронной почты, для получения аватарки
        /// </summary>
        [DataMember(Name = "md5HashOfEMail")]
        public string Md5HashOfEMail { get; set; }
        /// <summary>
        /// Тип аккаунта
        /// </summary>
        [DataMember(Name = "type")]
        public UserType Type { get; set; }
    }
}
