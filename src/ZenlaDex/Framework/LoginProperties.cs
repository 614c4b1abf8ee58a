using System;

namespace ZenlaDex.Framework
{
    // This data structure contains the properties that are passed between Login 
    // module and central impax.exe.
    public class LoginProperties
    {
        public string Url { get; set; }
        public ZenlaDex.User.Security.Data.LoginResult LoginResult { get; set; }
        public string Domain { get; set; }
        public string UserName { get; set; }

        public LoginProperties()
        {
        }

        /// <summary>
        /// To serialize the object (Login properties) into a XML format.
        /// </summary>
        public String ToXml()
        {
            // Serializes through the shared helper, so every public read/write property including
            // LoginResult must be serializable.
            return ZenlaDex.Xml.Serialization.SerializationHelper.ToXml(this);
        }
    }
}
