/*
 * Data contract for an account as exchanged over the web API. Each property is serialized under
 * the lower-camel name given in its DataMember attribute. It can be created empty and filled
 * through setters, or filled in one step by the four-argument constructor.
 */
using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class AccountModel
    {
        /// <summary>
        /// Parameterless constructor lets callers create an empty instance and set properties
        /// afterwards.
        /// </summary>
        public AccountModel()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="id">Id аккаунта</param>
        /// <param name="isPersonal">Признак персонального аккаунта</param>
        /// <param name="name">Название аккаунта</param>
        /// <param name="accountType">Тип аккаунта</param>
        public AccountModel(Guid id, bool isPersonal, string name, string accountType)
        {
            Id = id;
            IsPersonal = isPersonal;
            Name = name;
            // The accountType argument is stored in Type, which is serialized as "type".
            Type = accountType;
        }

        [DataMember(Name = "id")] 
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "isPersonal")]
        public bool IsPersonal { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }
    }
}
