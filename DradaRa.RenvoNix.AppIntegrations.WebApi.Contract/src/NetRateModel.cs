/*
 * Rate card attached to a client. It holds rates for new words and for repetitions, plus a list of
 * TM match ranges, each with its own rate.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class NetRateModel
    {
        /// <summary>
        /// Each range is bounded by FromQuality and ToQuality, and Value is the rate that applies
        /// to it.
        /// </summary>
        [DataContract]
        public class TMRangeRateModel
        {
            [DataMember(Name = "fromQuality")]
            public int FromQuality { get; set; }

            [DataMember(Name = "toQuality")]
            public int ToQuality { get; set; }

            [DataMember(Name = "value")]
            public decimal Value { get; set; }
        }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }        

        /// <summary>
        /// NewWordsRate and RepetitionsRate are doubles, while range values are decimals.
        /// </summary>
        [DataMember(Name = "newWordsRate")]
        public double NewWordsRate { get; set; }

        [DataMember(Name = "repetitionsRate")]
        public double RepetitionsRate { get; set; }

        [DataMember(Name = "tmMatchRates")]
        public IReadOnlyCollection<TMRangeRateModel> TMMatchRates { get; set; }
    }
}
