namespace AltaTix.Core.ViewModels.SchoolInfo
{
    /// <summary>
    /// Interface for school info viewmodel item
    /// </summary>
    public interface ISchoolInfoItem
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        int Id { get; }

        /// <summary>
        /// Gets the parent identifier.
        /// </summary>
        /// <value>
        /// The parent identifier.
        /// </value>
        int ParentId { get; }

        /// <summary>
        /// Determines whether this instance can be selected.
        /// </summary>
        /// <returns></returns>
        bool CanBeSelected();
    }
}
