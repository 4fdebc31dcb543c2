namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Whether an executive is a user or a group.
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// A single user.
        /// </summary>
        User,

        /// <summary>
        /// A group of users.
        /// </summary>
        Group
    }
}
