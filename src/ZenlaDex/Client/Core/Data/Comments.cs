using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Client.Core.Data
{
   /// <summary>
   /// Class that defines the Comments object
   /// </summary>
   public class Comments : System.Collections.Generic.List< Comment >
   {
   }
}
