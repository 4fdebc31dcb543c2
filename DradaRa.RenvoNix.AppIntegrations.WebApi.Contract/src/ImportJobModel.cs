/*
 * A job to import for a freelancer: service type, description, units type, units amount, price per
 * unit and a currency. The cost is derived locally and is not sent.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class ImportJobModel
    {
        [DataMember(Name = "freelancerId")]
        public Guid FreelancerId { get; set; }

        [DataMember(Name = "serviceType")]
        public string ServiceType { get; set; }

        [DataMember(Name = "jobDescription")]
        public string JobDescription { get; set; }

        [DataMember(Name = "unitsType")]
        public string UnitsType { get; set; }
        
        [DataMember(Name = "unitsAmount")]
        public decimal UnitsAmount { get; set; }

        [DataMember(Name = "pricePerUnit")]
        public decimal PricePerUnit { get; set; }

        /// <summary>
        /// CostAmount is computed and not serialized. For example, 12.5 units at 0.08 per unit give
        /// 1.000.
        /// </summary>
        [IgnoreDataMember]
        public decimal CostAmount => UnitsAmount * PricePerUnit;

        /// <summary>
        /// StringEnumConverter makes Json.NET write Currency by its member name rather than its
        /// number.
        /// </summary>
        [DataMember(Name = "currency")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Currency Currency { get; set; }
    }
}
