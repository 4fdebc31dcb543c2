/*
 * Per-stage state of a document: decimal progress, counts of translated and unassigned words, a
 * WorkflowStageStatus, and the executives assigned to the stage.
 */
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class DocumentWorkflowStageModel
    {
        /// <summary>
        /// Прогресс
        /// </summary>
        [DataMember(Name = "progress")]
        public decimal Progress { get; set; }

        /// <summary>
        /// Количество переведённых слов
        /// </summary>
        [DataMember(Name = "wordsTranslated")]
        public int WordsTranslated { get; set; }

        /// <summary>
        /// Количество неназначенных слов
        /// </summary>
        [DataMember(Name = "unassignedWordsCount")]
        public int UnassignedWordsCount { get; set; }

        /// <summary>
        /// Статус этапа
        /// </summary>
        [DataMember(Name = "status")]
        public WorkflowStageStatus Status { get; set; }

        /// <summary>
        /// Each entry is an AssignedExecutiveModel. Besides the id and type, it carries its own
        /// assigned word count and progress.
        /// </summary>
        [DataMember(Name = "executives")]
        public AssignedExecutiveModel[] Executives { get; set; }
    }
}
