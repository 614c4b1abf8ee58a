/*
 * Declares a handler signature taking a sender and an automatic-send flag.
 */
namespace ZenlaDex.MessengerUI
{
#region ShowContactListHandler

public delegate void ShowContactListHandler(object sender, bool autoSendShare);
#endregion
}
