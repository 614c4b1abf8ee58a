/*
 * Holds, for the whole process, three tables mapping function names to bit positions, one each for
 * user, study and teaching folder functions, loaded from an XML authorization context by
 * SetContext. The IsAuthorized methods turn an encoded capability into a ClientCapability, look
 * the function up in the matching table and read the bit at its position; failures along the way
 * are logged and answered with false. SetContext has to run first: until then the tables are null
 * and checks are denied, and CreateStudyCapability needs the study table to encode a capability
 * from function names.
 */
#region Using

using System;
using System.Collections;
using System.IO;
using System.Xml;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using log4net;

#endregion

namespace ZenlaDex.Security.Client
{
    public sealed class AccessControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AccessControl).FullName);
        /// <summary>
        /// volatile with the lock gives double-checked locking: other threads either see null and
        /// take the lock, or see a fully built instance.
        /// </summary>
        private static volatile AccessControl instance;
        private static object syncRoot = new Object();
        /// <summary>
        /// Each of the three tables maps a function name to its position within its section of the
        /// context, which is the bit index read from a capability.
        /// </summary>
        private Hashtable userFunctionLookup;
        private Hashtable studyFunctionLookup;
        private Hashtable teachingFunctionLookup;


        private AccessControl()
        {
        }

        public static AccessControl Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new AccessControl();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Leaves all three tables null, so until the next SetContext every check returns false.
        /// </summary>
        public void ClearAuthorizationContext()
        {
            if (null != userFunctionLookup)
            {
                userFunctionLookup.Clear();
                userFunctionLookup = null;
            }

            if (null != studyFunctionLookup)
            {
                studyFunctionLookup.Clear();
                studyFunctionLookup = null;
            }

            if (null != teachingFunctionLookup)
            {
                teachingFunctionLookup.Clear();
                teachingFunctionLookup = null;
            }
        }

        /// <summary>
        /// Example: "&lt;userfunctions&gt;&lt;function name="a"/&gt;&lt;function
        /// name="b"/&gt;&lt;/userfunctions&gt;&lt;studyfunctions&gt;&lt;function
        /// name="c"/&gt;&lt;/studyfunctions&gt;" gives user {a: 0, b: 1} and study {c: 0}.
        /// </summary>
        public void SetContext(string authorizationContext)
        {
            ClearAuthorizationContext();
            userFunctionLookup = new Hashtable();
            studyFunctionLookup = new Hashtable();
            teachingFunctionLookup = new Hashtable();

            XmlTextReader reader = null;

            // By default, add functions to the user function lookup
            Hashtable currentFunctionLookup = userFunctionLookup;
            // A null context leaves all three tables empty, so every function is denied.
            if (authorizationContext != null)
            {
                try
                {
                    reader = new XmlTextReader(new StringReader(authorizationContext));
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        // Section tags switch the table that later function entries go to;
                        // functions before any section tag go to the user table.
                        switch (reader.Name)
                        {
                            case "userfunctions":
                                currentFunctionLookup = userFunctionLookup;
                                break;

                            case "studyfunctions":
                                currentFunctionLookup = studyFunctionLookup;
                                break;

                            case "teachingfunctions":
                                currentFunctionLookup = teachingFunctionLookup;
                                break;

                            case "function":
                                {
                                    reader.MoveToAttribute("name");
                                    // The position is the table's count before insertion, giving
                                    // 0, 1, 2 in document order; a repeated name is overwritten
                                    // with the current count, e.g. a, b, a leaves a at 2.
                                    currentFunctionLookup[reader.Value] = currentFunctionLookup.Count;
                                    break;
                                }
                        }
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }

                    // Runs even when parsing throws: the reader is closed and the counts logged,
                    // the exception still reaches the caller, and whatever was read so far stays
                    // in the tables.
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("SetContext(): SetContext: Loaded " + userFunctionLookup.Count +
                                        " user functions and " + studyFunctionLookup.Count
                                        + " study functions and " + teachingFunctionLookup.Count + " teaching functions");
                    }
                }
            }
        }

        /// <summary>
        /// Checks against the user table; an ArgumentNullException while decoding the capability
        /// becomes false, while other exceptions from decoding are not caught here.
        /// </summary>
        public bool IsAuthorized(string function, string encodedCapability)
        {
            ClientCapability capability;
            try
            {
                capability = new ClientCapability(encodedCapability);
                return isAuthorized(function, capability, userFunctionLookup);
            }
            catch (ArgumentNullException ex)
            {
                string errMsg = "IsAuthorized[User]: Null Capability when checking function: " + function;
                if (log.IsDebugEnabled)
                {
                    log.Debug(errMsg, ex);
                }

                return false;
            }
        }

        public bool IsAuthorizedForStudy(string function, GlobalStudyId gsid)
        {
            ClientCapability capability;

            try
            {
                // A null gsid throws NullReferenceException here, caught below as a denial; a
                // FormatException from decoding is denied as well.
                capability = new ClientCapability(gsid.Capability);
                return isAuthorized(function, capability, studyFunctionLookup);
            }
            catch (NullReferenceException nre)
            {
                string errMsg = "IsAuthorizedForStudy: Null global study id when checking function: " + function;
                if (log.IsDebugEnabled)
                {
                    log.Debug(errMsg, nre);
                }

                return false;
            }
            catch (ArgumentNullException ane)
            {
                string errMsg = "IsAuthorizedForStudy: Null Capability when checking function: " + function;
                if (log.IsDebugEnabled)
                {
                    log.Debug(errMsg, ane);
                }

                return false;
            }
            catch (FormatException fe)
            {
                log.Error("IsAuthorized[TeachingFolder]: Invalid capability specified", fe);
                return false;
            }
        }

        /// <summary>
        /// Checks if the specified function is enabled for the given folder
        /// </summary>
        /// <param name="function">name of the function</param>
        /// <param name="globalFolderId">the global folder ID containing the capability of the folder</param>
        /// <returns> true if the function is allowed. false, otherwise </returns>
        public bool IsAuthorizedForTeachingFolder(string function, GlobalFolderId globalFolderId)
        {
            try
            {
                // Same pattern against the teaching table, with null folder ids and decoding
                // failures logged as errors rather than debug messages.
                var capability = new ClientCapability(globalFolderId.Capability);
                return isAuthorized(function, capability, teachingFunctionLookup);
            }
            catch (NullReferenceException nre)
            {
                log.Error("IsAuthorizedForTeachingFolder: Null global folder id when checking function: " + function, nre);
                return false;
            }
            catch (ArgumentNullException ane)
            {
                log.Error("IsAuthorized[TeachingFolder]: Invalid capability specified", ane);
                return false;
            }
            catch (FormatException fe)
            {
                log.Error("IsAuthorized[TeachingFolder]: Invalid capability specified", fe);
                return false;
            }
        }

        private bool isAuthorized(string function, ClientCapability c, Hashtable fnLookup)
        {
            if (c == null)
            {
                string errMsg = "IsAuthorized(): Null capability when checking function: " + function;
                log.Debug(errMsg);
                return false;
            }

            // The catches below turn any failure while reading the table or the capability into a
            // logged denial; an ArgumentOutOfRangeException is logged as an index the context does
            // not match.
            try
            {
                // A name missing from the table, for example one absent from the loaded context,
                // is denied.
                if (!fnLookup.Contains(function))
                {
                    log.Error("IsAuthorized(): " + function + " does not exist in Hashtable");
                    return false;
                }

                int idx = (int)fnLookup[function];
                bool result = c[idx];

                if (!result)
                {
                    // Account for the fact that the client may have been compiled with more functions than were in effect at the time the capability was loaded
                    var functionSetWidth = (fnLookup.Count + 7) / 8 * 8;
                    // Example: with 10 functions in the table the width is (10 + 7) / 8 * 8 = 16,
                    // so for a capability wider than 16 bits whose bit 3 is clear, bit 19 is
                    // checked instead.
                    if (c.Size > functionSetWidth)
                    {
                        idx += functionSetWidth;
                        result = c[idx];
                    }
                }

                // Only denials are logged, at debug level, with the index last read.
                if (log.IsDebugEnabled && !result)
                {
                    log.Debug("IsAuthorized(): Authorizing function: " + function + " at index: " + idx + ", result: " + result);
                }

                return result;
            }
            catch (NullReferenceException nre)
            {
                string errMsg = "IsAuthorized(): error getting authorization: " + nre.Message;
                log.Error(errMsg);
                return false;
            }
            catch (ArgumentNullException ane)
            {
                log.Error("isAuthorized: Invalid capability specified", ane);
                return false;
            }
            catch (ArgumentOutOfRangeException aore)
            {
                log.Error("IsAuthorized(): Unexpected function index - function name: " + function + " from context is probably of date.", aore);
                return false;
            }
            catch (Exception ex)
            {
                log.Error("IsAuthorized(): General security exception - denying access to requested function: " + function + 
                    " given capability: " + c, ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a capability as wide as the study table, sets the bit of each named function
        /// found in it and ignores unknown names; example: with study {c: 0, d: 1}, ["d", "x"] sets
        /// only bit 1. Needs SetContext first, since the table is null before it.
        /// </summary>
        public string CreateStudyCapability(string[] enabledStudyFunctions)
        {
            var cap = new ClientCapability(studyFunctionLookup.Count);

            foreach (string function in enabledStudyFunctions)
            {
                if (studyFunctionLookup.Contains(function))
                {
                    var idx = (int) studyFunctionLookup[function];
                    cap[idx] = true;
                }
            }

            return cap.Encode();
        }
    }
}
