/*
 * Turns control-device button events from the speech microphone into ControlAction events, using a
 * table read from SpeechMike.config.xml. The constructor loads that table into eventDictionary
 * and, when UseSpeechMagic is on, registers the object as an observer of FacadeInteractive. The
 * facade then calls UpdateObserverAudioControlDevice, which looks up the current State plus the
 * event name, falls back to a DEFAULT entry, and raises ControlEvent with the parsed action.
 * Loading failures are not thrown, so callers must check InitialiseSuccessFul.
 */
using System;

using System.Collections.Specialized;
using System.Xml;
using System.IO;

using System.Windows.Forms; 

using Interactive;
using log4net;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
    public class SpeechMike : ISpeechMike, ISpeechControl, IAudioObserver, IObserver, IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SpeechMike));

        /// <summary>
        /// Maps "&lt;state&gt;.&lt;event name&gt;" to an action name; StringDictionary matches keys
        /// without regard to case.
        /// </summary>
        private StringDictionary eventDictionary;
        private bool initSuccess = false;
        
        /// <summary>
        /// Starts at ControlState's zero value; callers set State so that lookups follow the
        /// current state.
        /// </summary>
        private ControlState myState = 0;
        public ControlState State
        {
          get { return myState; }
          set { myState = value; }
        }

        private ControlEventHandler bk;
        public event ControlEventHandler ControlEvent
        {
            add
            {
                bk += value;
            }
            remove
            {
                bk -= value;
            }
        }

        private void dispatchControlEvent(ControlAction action)
        {
            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // leave a null delegate.
            ControlEventHandler handler = bk;
            if(handler != null)
            {
                if (log.IsInfoEnabled)
                {
                    log.Info ("dispatchControlEvent - " + action.ToString ());
                }
                 handler(this, new ControlEventArgs(action));
            }
        }

        /// <summary>
        /// Like the activation calls below, this does nothing unless UseSpeechMagic is set.
        /// </summary>
        public void setLedState(ControlState state, RecordMode recordMode)
        {
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
            {
                FacadeInteractive.Instance().SetLedState(state, recordMode);
            }
        }

        public SpeechMike()
        {
            if (log.IsInfoEnabled)
            {
                log.Info ("Constructing SpeechMike" );
            }
            
            // The path is relative, so the working directory is tried first and then the
            // executable's folder.
            // Set before the load; validationCallBack and a failed load clear it.
            initSuccess = true;
            initSpeechMikeConfig("SpeechMike.config.xml");
  
            if (log.IsInfoEnabled)
            {
                log.Info ("SpeechMike Constructed");
            }
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
            {
                FacadeInteractive.Instance().RegisterObserver(this);
            }
        }

        private void initSpeechMikeConfig(string xml)
        {
            if (log.IsInfoEnabled)
            {
                log.Info ("Initialize SpeechMike Configuration XML: " + xml);
            }
            try
            {
                // Created before the file is opened, so after a failed load lookups find nothing
                // and no action is raised.
                eventDictionary = new System.Collections.Specialized.StringDictionary();
                XmlTextReader srcReader = null;
                
                if(File.Exists(xml))
                {
                    srcReader = new XmlTextReader(xml); 
                }
                else 
                {
                    srcReader = new XmlTextReader((Path.GetDirectoryName(Application.ExecutablePath)) + "\\" + xml); 
                }
                // External resources referenced by the file, such as a DTD, are not fetched.
                srcReader.XmlResolver = null;
                
                XmlReaderSettings settings = new XmlReaderSettings();
                // Disposing the outer reader also closes srcReader and its file.
                settings.CloseInput = true;
                // Validation errors reported here clear initSuccess without stopping the load.
                settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(validationCallBack);
  
                XmlDocument doc = new System.Xml.XmlDocument();
                using (XmlReader reader = XmlReader.Create(srcReader, settings))
                {
                    doc.Load(reader);
                }

                // Each <event> element supplies a name, and each child of its first child supplies
                // state and action; for example name "Btn" with state "DEFAULT" and action
                // "Ignore" gives key "DEFAULT.Btn" mapped to "Ignore".
                XmlNodeList controlDeviceNodeList = doc.GetElementsByTagName("event");

                for (int i = 0; i < controlDeviceNodeList.Count; ++i)
                {
                    XmlNodeList eventList = controlDeviceNodeList[i].FirstChild.ChildNodes;
                    for (int eventCounter = 0; eventCounter < eventList.Count; ++eventCounter)
                    {
                        // A duplicate key or a missing attribute throws into the catch below,
                        // which leaves the entries added so far and sets initSuccess to false.
                        eventDictionary.Add(string.Format("{0}.{1}",
                            eventList[eventCounter].Attributes["state"].Value,
                                controlDeviceNodeList[i].Attributes["name"].Value),
                                    eventList[eventCounter].Attributes["action"].Value);
                    }
                }

                if (log.IsInfoEnabled)
                {
                    log.Info ("Initialise SpeechMike Configuration XML success");
                }
            }
            catch (Exception exc)
            {
                if (log.IsInfoEnabled)
                {
                    log.Info ("Initialise SpeechMike Configuration XML failure");
                    log.Info (exc.Message);
                }
                log.Error ("Initialise SpeechMike Configuration XML failure: " + exc.Message);
                // The constructor still completes; only InitialiseSuccessFul shows the failure.
                initSuccess = false;
            }
        }

        private void validationCallBack(System.Object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            if (log.IsInfoEnabled)
            {
                log.Info ("SpeechMike.config.xml - Validation error: " + args.Message);
            }
            initSuccess = false;
        }
        #region ISpeechMike members
        public void ActivateControlDevice()
        {
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
            {
                FacadeInteractive.Instance().ActivateControlDevice();
            }
        }

        public void DeActivateControlDevice()
        {
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
            {
                FacadeInteractive.Instance().DeactivateControlDevice();
            }
        }


        public bool InitialiseSuccessFul
        {
            get { return initSuccess;}
        }
        #endregion
        #region Audio Observer member's
        public void UpdateObserverAudioControlDevice(string controlDeviceEvent)
        {
            if (log.IsInfoEnabled)
            {
                log.Info ("ControlDeviceEvent - state: " + myState.ToString() + " - event: " + controlDeviceEvent);
            }
            try
            {
                // Uses the enum member's name, so it must match the state text written in the
                // config file.
                string key = myState.ToString() + "." + controlDeviceEvent;
                string eventAction;

                if (eventDictionary.ContainsKey(key))
                {
                    eventAction = eventDictionary[key];
                }
                else
                {
                   // Lets one config entry cover an event in every state that has no entry of its
                   // own.
                   key = "DEFAULT." + controlDeviceEvent;
                   if (eventDictionary.ContainsKey(key))
                   {
                       eventAction = eventDictionary[key];
                   }
                   else
                   {
                       eventAction = "";
                   }
                }

                // An empty result and "Ignore" both mean no event is raised.
                if ((eventAction != "") && (eventAction != "Ignore"))
                {
                    if (log.IsInfoEnabled)
                    {
                        log.Info("ControlDeviceEvent - Action found - " + eventAction);
                    }
                    // Parsing ignores case; an action text that names no ControlAction member
                    // throws and ends up in the catch.
                    dispatchControlEvent((ControlAction)Enum.Parse(typeof(ControlAction), eventAction, true));
                }
                else
                {
                    if (log.IsInfoEnabled)
                    {
                            log.Info("ControlDeviceEvent - No action found" + Environment.NewLine);
                    }
                }

            }
            catch (Exception exc)
            {
                // Exceptions from parsing and from ControlEvent subscribers are swallowed here and
                // only logged when Info is enabled.
                if (log.IsInfoEnabled)
                {
                    log.Info("ControlDeviceEvent - failure");
                    log.Info(exc.Message);
                }
            }
        }

        /// <summary>
        /// The object ignores these facade notifications; only control-device events are acted on.
        /// </summary>
        public void UpdateObserverBadQuality()
        {
        }
        public void UpdateObserverAudioWizardFailed()
        {
        }
        public void UpdateObserverAudioWizardResults(int silenceDetectionLevel)
        {
        }

        public void UpdateObserverStandardText(int semanticValue)
        {

        }
        public void UpdateObserverError()
        {

        }
        public void UpdateObserverStateChanged(string newState)
        {

        }
        public void UpdateObserverCustomCommand(int ID)
        {
        }
        public void UpdateObserverRecognitionModeChanged()
        {
        }
        public void UpdateObserverNavigationCommand(int ID)
        {
        }
        #endregion

        #region Disposable Implementation
        public void Dispose()
        {
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
            {
                // Checked first so that Instance() is called only when a facade already exists.
                if (FacadeInteractive.IsInstanceNull == false)
                {
                    FacadeInteractive.Instance().UnregisterObserver(this);
                }
            }
            GC.SuppressFinalize(this);
            GC.Collect();
        }


        #endregion


    }
}
