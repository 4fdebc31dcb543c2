/*
 * Data contracts for user management: a request to create a user, a request to update a user
 * partially, and the user as returned.
 */
using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.Contract
{
    /// <summary>
    /// Email, first name, last name and rights group are required; ExternalId is optional.
    /// </summary>
    [DataContract]
    public class CreateUserRequest
    {
        [DataMember(Name = "email", IsRequired = true)]
        public string Email { get; set; }
        [DataMember(Name = "firstName", IsRequired = true)]
        public string FirstName { get; set; }
        [DataMember(Name = "lastName", IsRequired = true)]
        public string LastName { get; set; }
        [DataMember(Name = "externalId")]
        public string ExternalId { get; set; }
        [DataMember(Name = "rightsGroup", IsRequired = true)]
        public UserRole RightsGroup { get; set; }
    }

    /// <summary>
    /// Every field is optional. Because RightsGroup is nullable, a missing rightsGroup arrives as
    /// null rather than as the default UserRole value.
    /// </summary>
    [DataContract]
    public class UpdateUserRequest
    {
        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }        
        [DataMember(Name = "rightsGroup")]
        public UserRole? RightsGroup { get; set; }
    }

    /// <summary>
    /// Has a Guid Id that neither request has, plus all fields of CreateUserRequest. Here
    /// RightsGroup is not nullable.
    /// </summary>
    [DataContract]
    public class UserModel
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }
        [DataMember(Name = "externalId")]
        public string ExternalId { get; set; }
        [DataMember(Name = "email")]
        public string Email { get; set; }
        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }
        [DataMember(Name = "rightsGroup")]
        public UserRole RightsGroup { get; set; }
    }
}
