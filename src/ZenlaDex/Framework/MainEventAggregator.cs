/*
 * Holds one process-wide IEventAggregator, created once in the static constructor and returned by
 * Instance.
 */
namespace ZenlaDex.Framework
{
   public static class MainEventAggregator
    {
      private static readonly IEventAggregator instance;


      static MainEventAggregator()
      {
         instance = new EventAggregator();
      }

      public static IEventAggregator Instance
      {
         get { return instance; }
      }
    }
}
