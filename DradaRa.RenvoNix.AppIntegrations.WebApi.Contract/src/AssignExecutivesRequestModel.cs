/*
 * Request body for assigning executives. It holds a list of Executive entries, each with an id, a
 * UserType and an optional word count. It also holds an optional minimum word count per executive
 * and an AssignmentMode.
 */
using System;
using System.Runtime.Serialization;
using DradaRa.RenvoNix.AppIntegrations.Contract;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class AssignExecutivesRequestModel
    {
        /// <summary>
        /// Nested entry of the request. WordsCount is nullable, so it can be left out of the JSON
        /// and then arrives as null.
        /// </summary>
        [DataContract]
        public class Executive
        {
            [DataMember(Name = "id")]
            public Guid Id { get; set; }

            /// <summary>
            /// UserType comes from the Contract namespace imported above.
            /// </summary>
            [DataMember(Name = "type")]
            public UserType Type { get; set; }

            [DataMember(Name = "wordsCount")]
            public int? WordsCount { get; set; }
        }

        /// <summary>
        /// Кого назначать
        /// </summary>
        [DataMember(Name = "executives")]
        public Executive[] Executives { get; set; }

        /// <summary>
        /// Минимум слов на исполнителя
        /// </summary>
        [DataMember(Name = "minWordsCountForExecutive")]
        public int? MinWordsCountForExecutive { get; set; }

        /// <summary>
        /// Тип назначения: пополнить или заменить
        /// </summary>
        [DataMember(Name = "assignmentMode")]
        public AssignmentMode AssignmentMode { get; set; }

    }
}
