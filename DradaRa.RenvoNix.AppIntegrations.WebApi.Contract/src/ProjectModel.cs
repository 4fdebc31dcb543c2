using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DradaRa.RenvoNix.AppIntegrations.Contract;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Параметры документа во время создания проекта
    /// </summary>
    [DataContract]
    public sealed class CreateDocumentPropertyModel
    {
        /// <summary>
        /// Внешний ID, который будет назначен документу. ID не обязан быть уникальным  
        /// </summary>
        [DataMember(Name = "externalId", IsRequired = false)]
        public string ExternalId { get; set; }

        /// <summary>
        /// Мета-информация документа
        /// </summary>
        [DataMember(Name = "metaInfo", IsRequired = false)]
        public string MetaInfo { get; set; }

        /// <summary>
        /// Алгоритм, который будет применён для разбора документа (составление списка фрагментов и сегментации фрагментов) 
        /// </summary>
        [DataMember(Name = "disassembleAlgorithmName", IsRequired = false)]
        public string DisassembleAlgorithmName { get; set; }

        /// <summary>
        /// The misspelled field name is part of the wire contract.
        /// </summary>
        [DataMember(Name = "bilingualFileImportSetings", IsRequired = false)]
        public BilingualFileImportSetingsModel BilingualFileImportSetings { get; set; }

        /// <summary>
        /// Список целевых языков документа. Если не указывается - документ будет создан во всех целевых языках проекта.
        /// </summary>
        [DataMember(Name = "targetLanguages", IsRequired = false)]
        public IReadOnlyList<string> TargetLanguages { get; set; }

        /// <summary>
        /// Признак поддержки плейсхолдеров для документа
        /// </summary>
        [DataMember(Name = "enablePlaceholders", IsRequired = false)]
        public bool? EnablePlaceholders { get; set; }
    }

    /// <summary>
    /// Body for creating a project. The name, languages and assignToVendor flag must be present.
    /// </summary>
    [DataContract]
    public sealed class CreateProjectModel
    {
        /// <summary>
        /// Название проекта
        /// </summary>
        [DataMember(IsRequired = true, Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Описание проекта
        /// </summary>
        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Дедлайн проекта
        /// </summary>
        [DataMember(Name = "deadline")]
        public DateTime? Deadline { get; set; }

        /// <summary>
        /// Исходный язык
        /// </summary>
        [DataMember(IsRequired = true, Name = "sourceLanguage")]
        public string SourceLanguage { get; set; }

        /// <summary>
        /// Целевые языки
        /// </summary>
        [DataMember(IsRequired = true, Name = "targetLanguages")]
        public IEnumerable<string> TargetLanguages { get; set; }

        /// <summary>
        /// ID темы
        /// </summary>
        [DataMember(Name = "domainId")]
        public int? DomainId { get; set; }

        /// <summary>
        /// ID клиента
        /// </summary>
        [DataMember(Name = "clientId")]
        public Guid? ClientId { get; set; }

        /// <summary>
        /// ID аккаунта поставщика перевода
        /// </summary>
        [DataMember(Name = "vendorAccountId")]
        public Guid? VendorAccountId { get; set; }

        /// <summary>
        /// Признак необходимости автоматического назначения поставщика перевода
        /// </summary>
        /// <remarks>"Верно" игнорирует параметр "Id аккаунта поставщика перевода"</remarks>
        [DataMember(IsRequired = true, Name = "assignToVendor")]
        public bool AssignToVendor { get; set; }

        /// <summary>
        /// Признак необходимости использования машинного перевода
        /// </summary>
        [DataMember(Name = "useMT")]
        public bool UseMT { get; set; }

        /// <summary>
        /// Признак необходимости претранслейта проекта
        /// </summary>
        [DataMember(Name = "pretranslate")]
        public bool Pretranslate { get; set; }

        /// <summary>
        /// Идентификатор используемой памяти переводов
        /// </summary>
        [DataMember(Name = "translationMemoryName")]
        public string TranslationMemoryName { get; set; }

        /// <summary>
        /// Признак необходимости использования памяти переводов
        /// Если это поле равно null то параметры памяти переводов будут установлены в аккаунте проекта. 
        /// Если это поле равно true то память переводов будет использоваться
        /// Если это поле равно false то память переводов будет отключена
        /// </summary>
        [DataMember(Name = "useTranslationMemory")]
        public bool? UseTranslationMemory { get; set; }

        /// <summary>
        /// Признак необходимости автоматического перевода и/или подстановки переводов повторов во всех загруженных документах
        /// </summary>
        [DataMember(Name = "autoPropagateRepetitions")]
        public bool? AutoPropagateRepetitions { get; set; }

        /// <summary>
        /// Алогоритмы, которые будут применятся во всех документов проекта
        /// для разбора документов (составление списка фрагментов и сегментации фрагментов).
        /// Если null - настройки аккаунта на сервере сейчас не используются.
        /// </summary>
        [DataMember(Name = "disassembleAlgorithmNames")]
        [Obsolete("use DisassembleAlgorithmName in DocumentProperties")]
        public IReadOnlyList<string> DisassembleAlgorithmNames { get; set; }

        /// <summary>
        /// Свойства документов. На данный момент требуется для указания метаинформации документов
        /// </summary>
        [DataMember(Name = "documentProperties")]
        public IReadOnlyList<CreateDocumentPropertyModel> DocumentProperties { get; set; }

        /// <summary>
        /// Stages of the project workflow, given as StageType values.
        /// </summary>
        [DataMember(Name = "workflowStages")]
        public IReadOnlyCollection<StageType> WorkflowStages { get; set; }

        /// <summary>
        /// Marks the project as a test project.
        /// </summary>
        [DataMember(Name = "isForTesting")]
        public bool IsForTesting { get; set; }

        /// <summary>
        /// Тэг проекта
        /// </summary>
        [DataMember(Name = "externalTag")]
        public string ExternalTag { get; set; }
    }

    /// <summary>
    /// Project as returned by the API, with its documents.
    /// </summary>
    [DataContract]
    public sealed class ProjectModel
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "deadline")]
        public DateTime? Deadline { get; set; }

        [DataMember(Name = "creationDate")]
        public DateTime CreationDate { get; set; }

        [DataMember(Name = "sourceLanguage")]
        public string SourceLanguage { get; set; }

        [DataMember(Name = "targetLanguages")]
        public string[] TargetLanguages { get; set; }

        /// <summary>
        /// Free-form string, as AccountModel.Type is.
        /// </summary>
        [DataMember(Name = "status")]
        public string Status { get; set; }

        [DataMember(Name = "externalTag")]
        public string ExternalTag { get; set; }

        /// <summary>
        /// One document per file and target language.
        /// </summary>
        [DataMember(Name = "documents")]
        public DocumentModel[] Documents { get; set; }
    }
}
