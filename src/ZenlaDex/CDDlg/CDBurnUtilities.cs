/*
 * Holds the shared settings for a CD export: a temporary folder, the MDB file name, two lists of
 * column names, sticky dialog preferences, and one Jet OLE DB connection to the MDB inside that
 * folder. GetInstance creates one shared instance on first use, and tempDir is static, so every
 * instance sees the same folder. TempDir must be set before DBConnection is read, because the
 * connection path is built from it. All preference reads and writes use one fixed UserPreferences
 * section.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System.Xml;

namespace ZenlaDex.CDDlg
{
    public class CDBurnUtilities
    {
        /// <summary>
        /// Created on the first GetInstance call and returned on every later call.
        /// </summary>
        private static CDBurnUtilities me;
        /// <summary>
        /// GetDBConnection joins this directly to mdbFileName with no separator, so "C:\Temp\"
        /// gives "C:\Temp\MVF.MDB" but "C:\Temp" gives "C:\TempMVF.MDB".
        /// </summary>
        private static string tempDir = "";
        private static string mdbFileName = "MVF.MDB";
        private static string mvfPassword = "<MVF_DB_PASSWORD>";
        private OleDbConnection dbConnection;

        /// <summary>
        /// Handed out unchanged through DBCols; nothing in this class reads the names.
        /// </summary>
        private string[] dbCols = new String[] {
                 "language_of_choice",
                 "lic_file_path",
                 "monitor_type",
                 "font_name",
                 "cjk_representation",
                 "mouse_cursor_size",
                 "disable_dome_optimizations",
                 "broker_host",
                 "broker_http_report_mask",
                 "help_path",
                 "broker_db_name",
                 "broker_user_name",
                 "broker_password",
                 "jpeg_path",
                 "display_log_file",
                 "cd_drive_letter",
                 "start_context_server",
                 "sr_server_ip_addr",
                 "avi_path",
                 "icon_size",
                 "pixel_size_x",
                 "pixel_size_y",
                 "jl_cooper_jog" };

        private string[] numCols = new String[] {
                 "font_size",
                "num_x_monitors",
                 "num_y_monitors",
                 "display_starting_monitor_x",
                 "display_starting_monitor_y",
                 "display_extended_monitor",
                 "display_log_level",
                 "directx_acceleration",
                 "display_memory_limit_megs",
                 "sr_web_server_port",
                 "sr_report_broker_port" };



        // Singleton
        public CDBurnUtilities()
        {
        }

        public static CDBurnUtilities GetInstance()
        {
            if (me == null)
            {
                me = new CDBurnUtilities();
            }
            return me;
        }

        public OleDbConnection DBConnection
        {
            get
            {
                return GetDBConnection();
            }
        }

        public string TempDir
        {
            get
            {
                return tempDir;
            }
            set
            {
                tempDir = value;
            }
        }

        public String ViewerDir
        {
            get
            {
                // Path.Combine adds the separator only when tempDir lacks one, so "C:\Temp" and
                // "C:\Temp\" both give "C:\Temp\ViewerDir\". An empty tempDir gives the relative
                // "ViewerDir\".
                return Path.Combine(tempDir, "ViewerDir\\");
            }
        }

        public string MvfMdbFileName
        {
            get
            {
                return mdbFileName;
            }
        }

        public string[] DBCols
        {
            get
            {
                return dbCols;
            }
        }

        public string[] NumCols
        {
            get
            {
                return numCols;
            }
        }

        public bool GetBoolPreferenceValue(string key, bool defaultValue)
        {
            XmlElement ele = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", key, true);
            if (ele != null)
            {
                // XmlConvert.ToBoolean accepts only "true", "false", "1" or "0", with surrounding
                // whitespace allowed. Any other stored text throws FormatException rather than
                // returning defaultValue.
                return XmlConvert.ToBoolean(ele.InnerText);
            }
            return defaultValue;

        }

        public string GetStringPreferenceValue(string key, string defaultValue)
        {
            XmlElement ele = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", key, false);
            if (ele != null)
            {
                return ele.InnerText;
            }

            return defaultValue;
        }

        public int GetIntPreferenceValue(string key, int defaultValue)
        {
            XmlElement ele = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", key, false);
            if (ele != null)
            {
                // Non-numeric text throws FormatException and out-of-range text throws
                // OverflowException, so defaultValue is used only when the element is absent.
                return XmlConvert.ToInt32(ele.InnerText);
            }
            return defaultValue;
        }

        public void SetBoolPreferenceValue(string key, bool prefValue)
        {
            // XmlConvert.ToString writes "true" or "false", which GetBoolPreferenceValue reads
            // back.
            UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", key, XmlConvert.ToString(prefValue), true);
        }

        public void CloseDBConnection()
        {
            if (dbConnection != null)
            {
                // The object is kept rather than disposed, so the next GetDBConnection can reuse
                // it if the path has not changed.
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Any existing connection is closed first, so the returned connection is always closed and
        /// the caller must open it. It is reused only when its DataSource matches the current path.
        /// For example, changing tempDir from "A\" to "B\" makes "A\MVF.MDB" differ from
        /// "B\MVF.MDB", so the old connection is disposed and a new one is built.
        /// </summary>
        private OleDbConnection GetDBConnection()
        {
            if (dbConnection != null)
            {
                dbConnection.Close();
                if (dbConnection.DataSource == tempDir + mdbFileName)
                {
                    return dbConnection;
                }
                else
                {
                    dbConnection.Dispose();
                }
            }
            string connectionString = @"Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + tempDir + mdbFileName + ";";
            connectionString += @"jet OLEDB:Database PASSWORD=" + mvfPassword;
            dbConnection = new OleDbConnection(connectionString);
            return dbConnection;
        }
    }
}
