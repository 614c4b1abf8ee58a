/*
 * Callback signature that takes only the sender object and returns nothing.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public delegate void BringTopMostDelegate(object sender);
}
