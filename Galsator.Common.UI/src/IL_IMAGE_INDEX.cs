namespace Galsator.Utility
{
    /// <summary>
    /// Positions of the images in the document list's small image list.
    /// </summary>
    public enum IL_IMAGE_INDEX
    {
        ARROW_UP,
        ARROW_DOWN,
        EMPTY_SMALL
    }
}
