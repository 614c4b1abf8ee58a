/*
 * Callback signature taking only the sender object and returning nothing.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public delegate void BringToTopMostDelegate(object sender);
}
