namespace ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder {
    /// <summary>
    /// Holds the states of the object.  Intent is that only the controller
    /// is allowed to update this.  The model is provided to other entities
    /// as a ReadOnly reference.
    /// </summary>
    public class DigitalOrOfflineRecorderModel {

        /// <summary>
        /// Resets only length, position and file name; mode flags, read-only, undo and erase-to-end
        /// keep their values.
        /// </summary>
        public void ClearModel() {
            WaveLength = 0;
            WavePostion = 0;
            WaveFileName = null;
        }

        public string WaveFileName { get; set; }

        public string TempDirectory { get; set; }

        public int WaveLength { get; set; }

        public int WavePostion { get; set; }

        public bool InsertMode { get; set; }

        public System.DateTime LastForwardPress { get; set; }

        public System.DateTime LastRewindPress { get; set; }

        public bool ReadOnly { get; set; }

        public bool UndoDeletePossible { get; set; }

        public bool EraseToEnd { get; set; }
    }
}
