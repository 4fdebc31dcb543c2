namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// What an export request gives for each document.
    /// </summary>
    public enum ExportDocumentRequestType
    {
        /// <summary>
        /// The source file as uploaded.
        /// </summary>
        SourceFile,

        /// <summary>
        /// The translated file.
        /// </summary>
        Target
    }
}
