using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Модель статистики по исполнителю
    /// </summary>
    [DataContract]
    public sealed class ExecutiveStatisticsModel
    {
        /// <summary>
        /// Исполнитель
        /// </summary>
        [DataMember(Name = "executive")]
        public ExecutiveModel Executive { get; set; }

        /// <summary>
        /// Тип этапа рабочего процесса
        /// </summary>
        [DataMember(Name = "stageType")]
        public string StageType { get; set; }

        /// <summary>
        /// Номер этапа рабочего процесса
        /// </summary>
        [DataMember(Name = "stageNumber")]
        public int StageNumber { get; set; }

        /// <summary>
        /// Целевой язык
        /// </summary>
        [DataMember(Name = "targetLanguage")]
        public string TargetLanguage { get; set; }

        /// <summary>
        /// Общая статистика по документам
        /// </summary>
        [DataMember(Name = "total")]
        public ICollection<StatisticsRowModel> Total { get; set; }

        /// <summary>
        /// Статистика по выполненным работам
        /// </summary>
        [DataMember(Name = "documents")]
        public IReadOnlyCollection<CompletedWorkStatisticsModel> Documents { get; set; }
    }
}
