/*
 * Holds one file as a name, a content stream and a MIME type string.
 */
namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    using System.IO;

    public class FileModel
    {
        public string Name { get; set; }

        public Stream Content { get; set; }

        public string MimeType { get; set; }
    }
}
