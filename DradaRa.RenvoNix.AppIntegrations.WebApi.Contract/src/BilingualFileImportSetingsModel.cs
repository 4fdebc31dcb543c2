using System.Runtime.Serialization;


namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Настройки импорта билингвального файла
    /// </summary>
    [DataContract]
    public sealed class BilingualFileImportSetingsModel
    {
        /// <summary>
        /// тип подстановки переводов в загружаемый файл
        /// </summary>
        [DataMember(Name = "targetSubstitutionMode")]
        public TargetSubstitutionMode TargetSubstitutionMode { get; set; }

        /// <summary>
        /// тип "замочки" переводов
        /// </summary>
        [DataMember(Name = "lockMode")]
        public LockMode LockMode { get; set; }

        /// <summary>
        /// тип замены статусов сегментов
        /// </summary>
        [DataMember(Name = "confirmMode")]
        public ConfirmMode ConfirmMode { get; set; }
    }
}
