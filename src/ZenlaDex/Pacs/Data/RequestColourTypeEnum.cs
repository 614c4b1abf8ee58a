namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// A set of colour types used for indicating if a request is for colour images or black and white images.
    /// </summary>
    public enum RequestColourTypeEnum
    {
        /// <summary>
        /// Colour images are desired.
        /// </summary>
        colour,
        /// <summary>
        /// Grayscale images are desired.
        /// </summary>
        grayscale,
        /// <summary>
        /// Mixed types of images are desired.
        /// </summary>
        mixed,
        /// <summary>
        /// No image type preference given.
        /// </summary>
        empty
    }
}
