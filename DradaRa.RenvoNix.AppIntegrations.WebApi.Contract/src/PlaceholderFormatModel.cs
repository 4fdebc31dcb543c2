using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Формат плейсхолдера
    /// </summary>
    [DataContract]
    public class PlaceholderFormatModel
    {
        /// <summary>
        /// Регулярное выражение
        /// </summary>
        [DataMember(Name = "regex")]
        public string Regex { get; set; }
    }
}
