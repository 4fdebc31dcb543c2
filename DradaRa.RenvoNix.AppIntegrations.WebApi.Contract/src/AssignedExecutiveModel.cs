/*
 * Adds two values to ExecutiveModel's id and type: the number of words assigned to that executive
 * and a decimal progress value. DocumentWorkflowStageModel lists these per stage.
 */
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class AssignedExecutiveModel : ExecutiveModel
    {
        /// <summary>
        /// Количество назначенных слов
        /// </summary>
        [DataMember(Name = "assignedWordsCount")]
        public int AssignedWordsCount { get; set; }
        /// <summary>
        /// Прогресс
        /// </summary>
        [DataMember(Name = "progress")]
        public decimal Progress { get; set; }
    }
}
