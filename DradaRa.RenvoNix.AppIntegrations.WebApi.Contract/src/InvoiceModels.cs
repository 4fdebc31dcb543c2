/*
 * Invoice requests keyed by a user id. Cancelling names one invoice id; creating lists the job ids
 * to include.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class CancelInvoiceModel
    {
        [DataMember(Name = "userId")]
        public Guid UserId { get; set; }

        [DataMember(Name = "invoiceId")]
        public string InvoiceId { get; set; }
    }

    [DataContract]
    public sealed class CreateInvoiceModel
    {
        [DataMember(Name = "userId")]
        public Guid UserId { get; set; }

        /// <summary>
        /// JobIds is a read-only collection of string ids and stays null when "jobIds" is absent
        /// from the JSON.
        /// </summary>
        [DataMember(Name = "jobIds")]
        public IReadOnlyCollection<string> JobIds { get; set; }
    }
}
