namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Where an item is placed among its siblings; NotDefined is zero, so it is the default.
    /// </summary>
    public enum ItemPosition
    {
        /// <summary>
        /// Element position is not defined.
        /// </summary>
        NotDefined,
        /// <summary>
        /// At the beggining.
        /// </summary>
        First,
        /// <summary>
        /// At the end.
        /// </summary>
        Last
    }
}
