namespace ZenlaDex.Pacs.Data
{
    using System.ComponentModel;
    using System.Data;
    using ZenlaDex.Data;

    /// <summary>
    /// This class represents study snapshots entity.
    /// </summary>
    ///
    /// <seealso cref="DataSetEntityBase"/>
    public class StudySnapshotEntity : DataSetEntityBase
    {
        /// <summary>
        /// Container of the components used by this entity.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The study snapshot data set.
        /// </summary>
        public StudySnapshotData studySnapshotData1;

        /// <summary>
        /// This method performs cleanup when the class is being disposed.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose call, because during
            // finalization they may already have been collected.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The base class is always called, with or without disposing, so it can release its
            // own resources.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify the contents
        /// of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            //// Generated code
            this.studySnapshotData1 = new StudySnapshotData();
            ((System.ComponentModel.ISupportInitialize)(this.studySnapshotData1)).BeginInit();
            // 
            // studySnapshotData1
            // 
            this.studySnapshotData1.DataSetName = "StudySnapshotData";
            this.studySnapshotData1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            ((System.ComponentModel.ISupportInitialize)(this.studySnapshotData1)).EndInit();              
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="StudySnapshotEntity"/> class.
        /// </summary>
        public StudySnapshotEntity()
        {
            // The snapshot data set and its schema settings exist only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StudySnapshotEntity"/> class.
        /// </summary>
        /// <param name="container">Container object containing components.</param>
        public StudySnapshotEntity(IContainer container)
        {
            // Joining the container means disposing the container also disposes this entity. A
            // null container throws here, before any data set is created.
            container.Add(this);
            InitializeComponent();
        }
    }
}
