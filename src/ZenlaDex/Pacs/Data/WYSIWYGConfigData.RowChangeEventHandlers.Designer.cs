namespace ZenlaDex.Pacs.Data {
    public partial class WYSIWYGConfigData : global::System.Data.DataSet {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TemplatePrintersRowChangeEvent : global::System.EventArgs {
            
            private WYSIWYGConfigData.TemplatePrintersRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatePrintersRowChangeEvent(WYSIWYGConfigData.TemplatePrintersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WYSIWYGConfigData.TemplatePrintersRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DOSR_STUDYRowChangeEvent : global::System.EventArgs {
            
            private WYSIWYGConfigData.DOSR_STUDYRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_STUDYRowChangeEvent(WYSIWYGConfigData.DOSR_STUDYRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WYSIWYGConfigData.DOSR_STUDYRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        public delegate void DOSR_STUDYRowChangeEventHandler(object sender, DOSR_STUDYRowChangeEvent e);

        public delegate void FilmSizesRowChangeEventHandler(object sender, FilmSizesRowChangeEvent e);

        public delegate void OrientationRowChangeEventHandler(object sender, OrientationRowChangeEvent e);

        public delegate void TemplateMatrixRowChangeEventHandler(object sender, TemplateMatrixRowChangeEvent e);

        public delegate void TemplatePrintersRowChangeEventHandler(object sender, TemplatePrintersRowChangeEvent e);

        public delegate void TemplatesRowChangeEventHandler(object sender, TemplatesRowChangeEvent e);

        public delegate void TextAreaAttribuesRowChangeEventHandler(object sender, TextAreaAttribuesRowChangeEvent e);
    }
}
