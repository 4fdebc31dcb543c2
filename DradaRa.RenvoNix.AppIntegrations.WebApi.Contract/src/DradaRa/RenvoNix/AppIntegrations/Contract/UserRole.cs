namespace DradaRa.RenvoNix.AppIntegrations.Contract
{
    /// <summary>
    /// Rights group of a user.
    /// </summary>
    public enum UserRole
    {
        /// <summary>
        /// An ordinary user.
        /// </summary>
        User,

        /// <summary>
        /// A user who manages projects.
        /// </summary>
        Manager,

        /// <summary>
        /// A user who administers the account.
        /// </summary>
        Administrator
    }
}
