/*
 * Empty type with no data; the type alone is the whole event.
 */
namespace ZenlaDex.WorkList
{
   public class DisableAutoCycleEvent
   {
   }
}
