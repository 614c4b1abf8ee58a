/*
 * Holds process-wide user settings: configuration, speech and recognition switches, current
 * physician key, user name, proxy list and speech user and context. Current creates an empty
 * instance on first read, and its setter replaces the instance. ImpaxClientMessageInspector
 * binary-serializes Current into a request header, and ImpaxAuthorizationPolicy sets Current to
 * the deserialized copy. Every instance field therefore has to stay serializable.
 */
using System.Collections.Generic;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.Services.Shared.Context
{
    [System.Serializable]
    public class ApplicationContext
    {
        /// <summary>
        /// Static, so BinaryFormatter does not include it when an instance is serialized.
        /// </summary>
        protected static ApplicationContext _current;

        public static ApplicationContext Current
        {
            get
            {
                // The getter never returns null: after Current is set to null, the next read
                // creates a fresh empty context.
                if (_current == null)
                    _current = new ApplicationContext();

                return _current;
            }

            set { _current = value; }
        }
  
        /// <summary>
        /// Not filled in automatically; the client inspector copies
        /// ApplicationConfiguration.Current here before serializing the context.
        /// </summary>
        private ApplicationConfiguration _applicationConfiguration;
        public ApplicationConfiguration ApplicationConfiguration 
        { 
            get
            {
                return _applicationConfiguration;
            }
            set
            {
                _applicationConfiguration = value;
            }
        }

        private bool _useSpeechMagic;  
        public bool UseSpeechMagic
        {
            get
            {
                return _useSpeechMagic;
            }
            set
            {
                _useSpeechMagic = value; 
            }
        }

        private bool _useRecognition;
        public bool UseRecognition      
        {
            get 
            {
                return _useRecognition;
            }
            set
            {
                _useRecognition = value; 
            }
        }

        private bool _useInteractive;
        public bool UseInteractive      
        {
            get
            {
                return _useInteractive;
            }
            set
            {
                _useInteractive = value; 
            }
        }
        private int _currentPhysicianKey;
        public int CurrentPhysicianKey
        {
            get { return _currentPhysicianKey; }
            set { _currentPhysicianKey = value; }
        }

        private string _userName;
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        /// <summary>
        /// Null until something assigns a list.
        /// </summary>
        public List<int> ProxyFromList { get; set; }

        public string SpeechUser { get; set; }
        public string SpeechContext { get; set; }
    }
}
