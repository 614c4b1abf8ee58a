/*
 * Callback signature that passes a sender and a screen number.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public delegate void ShowStudyList(object sender, int screenNumber);
}
