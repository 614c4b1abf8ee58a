/*
 * Builds the Text Area defaults once, in the constructor. It reads the form-viewer control
 * definitions as raw text from an embedded resource. It parses the form definitions from one of
 * two embedded XML resources, chosen by a RIS query. It fills a layout set for the layout style
 * stored in user preferences, with one layout description for each of four use contexts: planned,
 * performed, preliminary reported and reported studies. The three results are exposed through
 * read/write properties, and LoadDefaultLayoutDescrs is public, so the set can be refilled for
 * another style.
 */
using System;
using System.IO;
using System.Reflection;
using Crownwood.Magic.Controls;
using log4net;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.Ris.Framework;


namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Contains settings, all strings, that are default for use with
    /// the Text Area module, layout descriptors, and form definitions
    /// </summary>
    public class TextAreaDefaultSettings
    {
        
        #region defs
        /// <summary>
        /// Logger named by a fixed string; it only writes the debug line that names which layout
        /// style was built.
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger("ZenlaDex.TextArea.TextAreaDefaultSettings");

        /// <summary>
        /// Resource names are this namespace, a dot, then the file name; for example, the control
        /// definitions are looked up as "ZenlaDex.TextArea.FormViewerControlDefinitions.xml".
        /// Changing either part changes the name looked up, which must match the embedded resource
        /// exactly.
        /// </summary>
        private const string RESOURCE_NAMESPACE = "ZenlaDex.TextArea";
        /// <summary>
        /// This file is read when the RIS query returns false, and the RIS file on the next line
        /// when it returns true.
        /// </summary>
        private const string DEFAULT_FORM_DEFS_FILENAME = "DefaultFormDefinitions.xml";
        private const string DEFAULT_FORM_DEFS_RIS_FILENAME = "DefaultFormDefinitionsRIS.xml";
        private const string FORMVWR_CONTROL_DEFS_FILENAME = "FormViewerControlDefinitions.xml";

        /// <summary>
        /// Filled by the constructor and replaceable through DefaultFormDefinitions.
        /// </summary>
        private TaFormDefinitions _defaultformDefinitions;
        /// <summary>
        /// Created empty in the constructor and then filled by LoadDefaultLayoutDescrs, which
        /// writes into whichever set this field holds at the time of the call.
        /// </summary>
        private TaLayoutDescrSet _defaultLayouts;
        /// <summary>
        /// Starts as an empty string; the constructor replaces it with the unparsed text of the
        /// embedded control-definitions file.
        /// </summary>
        private string _formViewerControlDefs = "";
        #endregion

        /// <summary>
        ///  Constructor
        /// </summary>
        public TextAreaDefaultSettings()
        {
            // The steps run in order, and the layout set must exist before LoadDefaultLayoutDescrs
            // writes into it. Any exception from a load step reaches the caller through the
            // rethrow below, so no partly built instance is returned.
            try
            {
                _formViewerControlDefs = LoadFormViewerControlDefinitions();
                _defaultformDefinitions = LoadDefaultFormDefinitions();

                // Reads the stored layout style name, defaulting to the name of
                // TextAreaLayouts.Six when none is stored. A stored value that matches none of the
                // styles One to Five also ends up with the style Six layouts.
                string cannedLayout = UserPreferences.GetString("zenlaDex-PreferencesImpaxTextAreaSticky"
                    , "TextAreaCannedLayout"
                    , false
                    , TextAreaLayout.TextAreaLayouts.Six.ToString());

                // create an empty layout set, layouts will be saved for each layout style, and each context
                _defaultLayouts = new TaLayoutDescrSet();
                LoadDefaultLayoutDescrs(cannedLayout);
                

            }
            catch (Exception)
            {
                // A bare throw keeps the original exception and its stack trace; nothing is logged
                // or cleaned up here.
                throw;
            }
        }


        /// <summary>
        /// get/set Default Form defs 
        /// </summary>
        public TaFormDefinitions DefaultFormDefinitions
        {
            // The setter replaces the whole definitions object without reloading anything.
            get { return _defaultformDefinitions; }
            set { _defaultformDefinitions = value; }
        }

        /// <summary>
        /// get/set Default Layout sets
        /// </summary>
        public TaLayoutDescrSet DefaultLayouts
        {
            // Swapping the set here redirects later LoadDefaultLayoutDescrs calls to the new set,
            // because that method writes through the field.
            get { return _defaultLayouts; }
            set { _defaultLayouts = value;}
        }

        /// <summary>
        /// get/set Form Viewer control definitions 
        /// </summary>
        public string FormViewerControlDefinitions
        {
            // Raw text of the embedded .xml file; this class does not parse it.
            get { return _formViewerControlDefs; }
            set { _formViewerControlDefs = value;}
        }


        /// <summary>
        /// Reads the whole resource as one string using StreamReader's default encoding handling,
        /// which is UTF-8 unless a byte order mark says otherwise. A missing resource yields a null
        /// stream, and the StreamReader constructor then throws ArgumentNullException, which the
        /// constructor rethrows.
        /// </summary>
        private string LoadFormViewerControlDefinitions()
        {
            // read from the embedded file
            const string resName = RESOURCE_NAMESPACE + "." + FORMVWR_CONTROL_DEFS_FILENAME;
            // Looks in the assembly of the runtime type, which for a subclass in another assembly
            // would be that assembly; LoadDefaultFormDefinitions uses
            // Assembly.GetExecutingAssembly instead.
            Stream s = GetType().Assembly.GetManifestResourceStream(resName);
            StreamReader sr = new StreamReader(s);
            string data = sr.ReadToEnd();
            // Closing the reader also closes the stream beneath it, so the following s.Close() has
            // no further effect.
            sr.Close();
            s.Close();
            
            return data;
        }


        /// <summary>
        /// Picks the RIS form definitions when the Dalmetro RIS query returns true, and the standard
        /// definitions otherwise.
        /// </summary>
        private TaFormDefinitions LoadDefaultFormDefinitions()
        {
            // The RIS query runs on every construction. Its result only picks which embedded file
            // is read, and both files go through the same reading and parsing steps.
            Boolean rtnVal = RisUtilities.Instance.QueryForDalmetroRis();
            
            // Resources are looked up in the assembly containing this code, whatever the runtime
            // type is.
            Assembly asmb = Assembly.GetExecutingAssembly();
            const string resNameRI = RESOURCE_NAMESPACE + "." + DEFAULT_FORM_DEFS_FILENAME;
            const string resNameDalmetro = RESOURCE_NAMESPACE + "." + DEFAULT_FORM_DEFS_RIS_FILENAME;
            Stream s;

            // rtnVal.Equals(false) is true exactly when the query returned false, so false selects
            // DefaultFormDefinitions.xml and true selects DefaultFormDefinitionsRIS.xml.
            if (rtnVal.Equals(false))
            {
                s = asmb.GetManifestResourceStream(resNameRI);
            }
            else
            {
                s = asmb.GetManifestResourceStream(resNameDalmetro);
            }

            // read from the embedded file
            StreamReader sr = new StreamReader(s);
            // Same reading pattern as LoadFormViewerControlDefinitions, so a missing resource
            // makes StreamReader throw before anything is parsed.
            string data = sr.ReadToEnd();
            sr.Close();
            s.Close();
            
            // get an empty set of definitions and load defaults
            TaFormDefinitions defaultFormDefs = new TaFormDefinitions();
            // Whatever LoadFromXmlString throws passes up to the constructor's rethrow.
            defaultFormDefs.LoadFromXmlString(data);
            return defaultFormDefs;
        }



        /// <summary>
        /// Fills the default layout set with the built-in layouts of the given layout style, for each context.
        /// </summary>
        public void LoadDefaultLayoutDescrs(string whichLayout)
        {
            // Styles are matched by exact, case-sensitive comparison with the enum member names,
            // testing One to Five in turn, and each matching branch sets all four contexts and
            // returns. Any string matching none of them, including "Six", null or a misspelt name,
            // falls through to the style Six block at the end.
            if (whichLayout == TextAreaLayout.TextAreaLayouts.One.ToString())
            {
                log.Debug("LoadDefaultLayoutDescrs(): creating default layout for layout style One");
                
                // default PLANNED layout
                TaLayoutDescr layout1Descr = new TaLayoutDescr();
                // Every style uses SplitterLeft 400 in all contexts. Styles One to Three use
                // SplitterTop 200, and styles Four to Six use SplitterTop 0.
                layout1Descr.SplitterLeft = 400;
                layout1Descr.SplitterTop = 200;
                layout1Descr.HeightStudyHighLights = 400;
                layout1Descr.HeightStudyList = 200;
                layout1Descr.HeightPreStudy = 300;
                // In every style the planned-studies layout has HeightStudy 0.
                layout1Descr.HeightStudy = 0;
                layout1Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PlannedStudies, layout1Descr);
                
                // default PERFORMED layout
                TaLayoutDescr layout2Descr = new TaLayoutDescr();
                layout2Descr.SplitterLeft = 400;
                layout2Descr.SplitterTop = 200;
                layout2Descr.HeightStudyHighLights = 200;
                layout2Descr.HeightStudyList = 200;
                layout2Descr.HeightPreStudy = 200;
                layout2Descr.HeightStudy = 300;
                layout2Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PerformedStudies, layout2Descr);
                
                // default PRE-FINAL layout
                TaLayoutDescr layout3Descr = new TaLayoutDescr();
                layout3Descr.SplitterLeft = 400;
                layout3Descr.SplitterTop = 200;
                layout3Descr.HeightStudyHighLights = 300;
                layout3Descr.HeightStudyList = 200;
                // In every style the preliminary reported and reported layouts have identical
                // values, and both set HeightPreStudy 0.
                layout3Descr.HeightPreStudy = 0;
                layout3Descr.HeightStudy = 400;
                layout3Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PreliminaryReportedStudies, layout3Descr);

                // default FINAL layout
                TaLayoutDescr layout4Descr = new TaLayoutDescr();
                layout4Descr.SplitterLeft = 400;
                layout4Descr.SplitterTop = 200;
                layout4Descr.HeightStudyHighLights = 300;
                layout4Descr.HeightStudyList = 200;
                layout4Descr.HeightPreStudy = 0;
                layout4Descr.HeightStudy = 400;
                layout4Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.ReportedStudies, layout4Descr);
				// Returning here keeps the style Six block at the end from overwriting these four
				// entries.
				return;
            }


            // Style Two differs from style One only in its planned and performed layouts; its two
            // reported layouts repeat style One's values.
            if (whichLayout == TextAreaLayout.TextAreaLayouts.Two.ToString())
            {
                log.Debug("LoadDefaultLayoutDescrs(): creating default layout for layout style Two");
                // default PLANNED layout
                TaLayoutDescr layout1Descr = new TaLayoutDescr();
                layout1Descr.SplitterLeft = 400;
                layout1Descr.SplitterTop = 200;
                layout1Descr.HeightStudyHighLights = 700;
                layout1Descr.HeightStudyList = 200;
                layout1Descr.HeightPreStudy = 700;
                layout1Descr.HeightStudy = 0;
                // Planned and performed layouts in this style set HeightPostStudy 0, while the
                // reported ones set 700.
                layout1Descr.HeightPostStudy = 0;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PlannedStudies, layout1Descr);

                // default PERFORMED layout
                TaLayoutDescr layout2Descr = new TaLayoutDescr();
                layout2Descr.SplitterLeft = 400;
                layout2Descr.SplitterTop = 200;
                layout2Descr.HeightStudyHighLights = 200;
                layout2Descr.HeightStudyList = 200;
                layout2Descr.HeightPreStudy = 700;
                layout2Descr.HeightStudy = 500;
                layout2Descr.HeightPostStudy = 0;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PerformedStudies, layout2Descr);

                // default PRE-FINAL layout
                TaLayoutDescr layout3Descr = new TaLayoutDescr();
                layout3Descr.SplitterLeft = 400;
                layout3Descr.SplitterTop = 200;
                layout3Descr.HeightStudyHighLights = 300;
                layout3Descr.HeightStudyList = 200;
                layout3Descr.HeightPreStudy = 0;
                layout3Descr.HeightStudy = 400;
                layout3Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PreliminaryReportedStudies, layout3Descr);

                // default FINAL layout
                TaLayoutDescr layout4Descr = new TaLayoutDescr();
                layout4Descr.SplitterLeft = 400;
                layout4Descr.SplitterTop = 200;
                layout4Descr.HeightStudyHighLights = 300;
                layout4Descr.HeightStudyList = 200;
                layout4Descr.HeightPreStudy = 0;
                layout4Descr.HeightStudy = 400;
                layout4Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.ReportedStudies, layout4Descr);
                return;
            }

            // Style Three sets exactly the same values as style One in all four contexts; only the
            // debug message differs.
            if (whichLayout == TextAreaLayout.TextAreaLayouts.Three.ToString())
            {
                log.Debug("LoadDefaultLayoutDescrs(): creating default layout for layout style Three");
                // default PLANNED layout
                TaLayoutDescr layout1Descr = new TaLayoutDescr();
                layout1Descr.SplitterLeft = 400;
                layout1Descr.SplitterTop = 200;
                layout1Descr.HeightStudyHighLights = 400;
                layout1Descr.HeightStudyList = 200;
                layout1Descr.HeightPreStudy = 300;
                layout1Descr.HeightStudy = 0;
                layout1Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PlannedStudies, layout1Descr);

                // default PERFORMED layout
                TaLayoutDescr layout2Descr = new TaLayoutDescr();
                layout2Descr.SplitterLeft = 400;
                layout2Descr.SplitterTop = 200;
                layout2Descr.HeightStudyHighLights = 200;
                layout2Descr.HeightStudyList = 200;
                layout2Descr.HeightPreStudy = 200;
                layout2Descr.HeightStudy = 300;
                layout2Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PerformedStudies, layout2Descr);

                // default PRE-FINAL layout
                TaLayoutDescr layout3Descr = new TaLayoutDescr();
                layout3Descr.SplitterLeft = 400;
                layout3Descr.SplitterTop = 200;
                layout3Descr.HeightStudyHighLights = 300;
                layout3Descr.HeightStudyList = 200;
                layout3Descr.HeightPreStudy = 0;
                layout3Descr.HeightStudy = 400;
                layout3Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PreliminaryReportedStudies, layout3Descr);

                // default FINAL layout
                TaLayoutDescr layout4Descr = new TaLayoutDescr();
                layout4Descr.SplitterLeft = 400;
                layout4Descr.SplitterTop = 200;
                layout4Descr.HeightStudyHighLights = 300;
                layout4Descr.HeightStudyList = 200;
                layout4Descr.HeightPreStudy = 0;
                layout4Descr.HeightStudy = 400;
                layout4Descr.HeightPostStudy = 700;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.ReportedStudies, layout4Descr);
                return;
            }

            // Style Four uses SplitterTop 0, with a study-list height of 900 for planned and
            // performed studies and 300 for the reported contexts.
            if (whichLayout == TextAreaLayout.TextAreaLayouts.Four.ToString())
            {
                log.Debug("LoadDefaultLayoutDescrs(): creating default layout for layout style Four");
                // default PLANNED layout
                TaLayoutDescr layout1Descr = new TaLayoutDescr();
                layout1Descr.SplitterLeft = 400;
                layout1Descr.SplitterTop = 0;
                layout1Descr.HeightStudyHighLights = 400;
                layout1Descr.HeightStudyList = 900;
                layout1Descr.HeightPreStudy = 500;
                layout1Descr.HeightStudy = 0;
                layout1Descr.HeightPostStudy = 0;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PlannedStudies, layout1Descr);

                // default PERFORMED layout
                TaLayoutDescr layout2Descr = new TaLayoutDescr();
                layout2Descr.SplitterLeft = 400;
                layout2Descr.SplitterTop = 0;
                layout2Descr.HeightStudyHighLights = 300;
                layout2Descr.HeightStudyList = 900;
                layout2Descr.HeightPreStudy = 300;
                layout2Descr.HeightStudy = 300;
                layout2Descr.HeightPostStudy = 0;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PerformedStudies, layout2Descr);

                // default PRE-FINAL layout
                TaLayoutDescr layout3Descr = new TaLayoutDescr();
                layout3Descr.SplitterLeft = 400;
                layout3Descr.SplitterTop = 0;
                layout3Descr.HeightStudyHighLights = 400;
                layout3Descr.HeightStudyList = 300;
                layout3Descr.HeightPreStudy = 0;
                layout3Descr.HeightStudy = 500;
                // The reported contexts here use HeightStudy 500 and HeightPostStudy 600, unlike
                // the 400 and 700 of styles One to Three.
                layout3Descr.HeightPostStudy = 600;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PreliminaryReportedStudies, layout3Descr);

                // default FINAL layout
                TaLayoutDescr layout4Descr = new TaLayoutDescr();
                layout4Descr.SplitterLeft = 400;
                layout4Descr.SplitterTop = 0;
                layout4Descr.HeightStudyHighLights = 400;
                layout4Descr.HeightStudyList = 300;
                layout4Descr.HeightPreStudy = 0;
                layout4Descr.HeightStudy = 500;
                layout4Descr.HeightPostStudy = 600;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.ReportedStudies, layout4Descr);
                return;
            }

            // Style Five sets the same values as style Four in every context.
            if (whichLayout == TextAreaLayout.TextAreaLayouts.Five.ToString())
            {
                log.Debug("LoadDefaultLayoutDescrs(): creating default layout for layout style Five");
                // default PLANNED layout
                TaLayoutDescr layout1Descr = new TaLayoutDescr();
                layout1Descr.SplitterLeft = 400;
                layout1Descr.SplitterTop = 0;
                layout1Descr.HeightStudyHighLights = 400;
                layout1Descr.HeightStudyList = 900;
                layout1Descr.HeightPreStudy = 500;
                layout1Descr.HeightStudy = 0;
                layout1Descr.HeightPostStudy = 0;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PlannedStudies, layout1Descr);

                // default PERFORMED layout
                TaLayoutDescr layout2Descr = new TaLayoutDescr();
                layout2Descr.SplitterLeft = 400;
                layout2Descr.SplitterTop = 0;
                layout2Descr.HeightStudyHighLights = 300;
                layout2Descr.HeightStudyList = 900;
                layout2Descr.HeightPreStudy = 300;
                layout2Descr.HeightStudy = 300;
                layout2Descr.HeightPostStudy = 0;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PerformedStudies, layout2Descr);

                // default PRE-FINAL layout
                TaLayoutDescr layout3Descr = new TaLayoutDescr();
                layout3Descr.SplitterLeft = 400;
                layout3Descr.SplitterTop = 0;
                layout3Descr.HeightStudyHighLights = 400;
                layout3Descr.HeightStudyList = 300;
                layout3Descr.HeightPreStudy = 0;
                layout3Descr.HeightStudy = 500;
                layout3Descr.HeightPostStudy = 600;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.PreliminaryReportedStudies, layout3Descr);

                // default FINAL layout
                TaLayoutDescr layout4Descr = new TaLayoutDescr();
                layout4Descr.SplitterLeft = 400;
                layout4Descr.SplitterTop = 0;
                layout4Descr.HeightStudyHighLights = 400;
                layout4Descr.HeightStudyList = 300;
                layout4Descr.HeightPreStudy = 0;
                layout4Descr.HeightStudy = 500;
                layout4Descr.HeightPostStudy = 600;
                _defaultLayouts.SetLayoutDescr(TaUseContexts.ReportedStudies, layout4Descr);
                return;
            }


            // Being last, this block needs no return. Its debug message names style Six even when
            // whichLayout held some other unmatched value.
            log.Debug("LoadDefaultLayoutDescrs(): creating default layout for layout style Six");
            // default PLANNED layout
            TaLayoutDescr layout1DescrSix = new TaLayoutDescr();
            layout1DescrSix.SplitterLeft = 400;
            layout1DescrSix.SplitterTop = 0;
            layout1DescrSix.HeightStudyHighLights = 300;
            // Style Six keeps HeightStudyHighLights 300 and HeightStudyList 600 in every context
            // and varies only the other three heights per context.
            layout1DescrSix.HeightStudyList = 600;
            // Planned studies give all 900 to the pre-study pane, with HeightStudy and
            // HeightPostStudy 0.
            layout1DescrSix.HeightPreStudy = 900;
            layout1DescrSix.HeightStudy = 0;
            layout1DescrSix.HeightPostStudy = 0;
            _defaultLayouts.SetLayoutDescr(TaUseContexts.PlannedStudies, layout1DescrSix);

            // default PERFORMED layout
            TaLayoutDescr layout2DescrSix = new TaLayoutDescr();
            layout2DescrSix.SplitterLeft = 400;
            layout2DescrSix.SplitterTop = 0;
            layout2DescrSix.HeightStudyHighLights = 300;
            layout2DescrSix.HeightStudyList = 600;
            layout2DescrSix.HeightPreStudy = 300;
            // Performed studies split the height between pre-study at 300 and study at 600.
            layout2DescrSix.HeightStudy = 600;
            layout2DescrSix.HeightPostStudy = 0;
            _defaultLayouts.SetLayoutDescr(TaUseContexts.PerformedStudies, layout2DescrSix);

            // default PRE-FINAL layout
            TaLayoutDescr layout3DescrSix = new TaLayoutDescr();
            layout3DescrSix.SplitterLeft = 400;
            layout3DescrSix.SplitterTop = 0;
            layout3DescrSix.HeightStudyHighLights = 300;
            layout3DescrSix.HeightStudyList = 600;
            layout3DescrSix.HeightPreStudy = 0;
            // Both reported contexts set HeightStudy 0 as well as HeightPreStudy 0, leaving
            // post-study at 900. Style Six is the only style whose reported layouts have a zero
            // study height.
            layout3DescrSix.HeightStudy = 0;
            layout3DescrSix.HeightPostStudy = 900;
            _defaultLayouts.SetLayoutDescr(TaUseContexts.PreliminaryReportedStudies, layout3DescrSix);

            // default FINAL layout
            TaLayoutDescr layout4DescrSix = new TaLayoutDescr();
            layout4DescrSix.SplitterLeft = 400;
            layout4DescrSix.SplitterTop = 0;
            layout4DescrSix.HeightStudyHighLights = 300;
            layout4DescrSix.HeightStudyList = 600;
            layout4DescrSix.HeightPreStudy = 0;
            layout4DescrSix.HeightStudy = 0;
            layout4DescrSix.HeightPostStudy = 900;
            // Whatever the style, a call makes exactly four SetLayoutDescr calls: one each for
            // PlannedStudies, PerformedStudies, PreliminaryReportedStudies and ReportedStudies.
            _defaultLayouts.SetLayoutDescr(TaUseContexts.ReportedStudies, layout4DescrSix);
        }
    }
}
