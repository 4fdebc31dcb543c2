/*
 * Document as reported by the web API. It carries a string id, a name, source and target languages
 * as strings, a creation date, a status and a disassembling status, a word count and a
 * pretranslation flag. Each document also lists its workflow stages, and each stage in turn lists
 * its assigned executives with their progress.
 */
using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class DocumentModel
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "creationDate")]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Deadline is nullable, as is StatusModificationDate below; either may be null.
        /// </summary>
        [DataMember(Name = "deadline")]
        public DateTime? Deadline { get; set; }

        [DataMember(Name = "sourceLanguage")]
        public string SourceLanguage { get; set; }

        [DataMember(Name = "documentDisassemblingStatus")]
        public DocumentDisassemblingStatus DocumentDisassemblingStatus { get; set; }

        [DataMember(Name = "targetLanguage")]
        public string TargetLanguage { get; set; }

        [DataMember(Name = "status")]
        public DocumentStatus Status { get; set; }

        [DataMember(Name = "wordsCount")]
        public int WordsCount { get; set; }

        [DataMember(Name = "statusModificationDate")]
        public DateTime? StatusModificationDate { get; set; }

        [DataMember(Name = "pretranslateCompleted")]
        public bool PretranslateCompleted { get; set; }

        /// <summary>
        /// One DocumentWorkflowStageModel per stage, each carrying its own progress, word counts
        /// and status.
        /// </summary>
        [DataMember(Name = "workflowStages")]
        public DocumentWorkflowStageModel[] WorkflowStages { get; set; }

        /// <summary>
        /// ExternalId and MetaInfo are plain strings. CreateDocumentPropertyModel has fields with
        /// the same names.
        /// </summary>
        [DataMember(Name = "externalId")]
        public string ExternalId { get; set; }

        [DataMember(Name = "metaInfo")]
        public string MetaInfo { get; set; }

        /// <summary>
        /// Признак поддержки плейсхолдеров для документа
        /// </summary>
        [DataMember(Name = "placeholdersAreEnabled")]
        public bool PlaceholdersAreEnabled { get; set; }
    }
}
