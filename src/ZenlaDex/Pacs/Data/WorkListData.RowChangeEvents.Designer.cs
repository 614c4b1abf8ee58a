namespace ZenlaDex.Pacs.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class WorkListData : global::System.Data.DataSet {

	    public delegate void PatientRowChangeEventHandler(object sender, PatientRowChangeEvent e);

	    public delegate void ActivityRowChangeEventHandler(object sender, ActivityRowChangeEvent e);

	    public delegate void WorkListRowChangeEventHandler(object sender, WorkListRowChangeEvent e);

	    public delegate void ProcedureListRowChangeEventHandler(object sender, ProcedureListRowChangeEvent e);

	    /// <summary>
	    ///Represents strongly named DataRow class.
	    ///</summary>
	    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
	    public class PatientRow : global::System.Data.DataRow {

		    private PatientDataTable tablePatient;
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    internal PatientRow(global::System.Data.DataRowBuilder rb) : 
				    base(rb) {
			    this.tablePatient = ((PatientDataTable)(this.Table));
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string Id {
			    get {
				    return ((string)(this[this.tablePatient.IdColumn]));
			    }
			    set {
				    this[this.tablePatient.IdColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string ObjectId {
			    get {
				    return ((string)(this[this.tablePatient.ObjectIdColumn]));
			    }
			    set {
				    this[this.tablePatient.ObjectIdColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public short ObjectType {
			    get {
				    return ((short)(this[this.tablePatient.ObjectTypeColumn]));
			    }
			    set {
				    this[this.tablePatient.ObjectTypeColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public int ClusterId {
			    get {
				    return ((int)(this[this.tablePatient.ClusterIdColumn]));
			    }
			    set {
				    this[this.tablePatient.ClusterIdColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string Uid {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.UidColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'Uid\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.UidColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string Name {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.NameColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.NameColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string BirthDate {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.BirthDateColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'BirthDate\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.BirthDateColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string Sex {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.SexColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'Sex\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.SexColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string OtherPatientIds {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.OtherPatientIdsColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'OtherPatientIds\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.OtherPatientIdsColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string GlobalPatientId {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.GlobalPatientIdColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'GlobalPatientId\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.GlobalPatientIdColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string CurrentPatientLocation {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.CurrentPatientLocationColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'CurrentPatientLocation\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.CurrentPatientLocationColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string NameUtf8 {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.NameUtf8Column]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'NameUtf8\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.NameUtf8Column] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string NameUtf8Enc {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.NameUtf8EncColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'NameUtf8Enc\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.NameUtf8EncColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string NameVerified {
			    get {
				    try {
					    return ((string)(this[this.tablePatient.NameVerifiedColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'NameVerified\' in table \'Patient\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tablePatient.NameVerifiedColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public WorkListRow WorkListRowParent {
			    get {
				    return ((WorkListRow)(this.GetParentRow(this.Table.ParentRelations["WorkListPatient"])));
			    }
			    set {
				    this.SetParentRow(value, this.Table.ParentRelations["WorkListPatient"]);
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsUidNull() {
			    return this.IsNull(this.tablePatient.UidColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetUidNull() {
			    this[this.tablePatient.UidColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsNameNull() {
			    return this.IsNull(this.tablePatient.NameColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetNameNull() {
			    this[this.tablePatient.NameColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsBirthDateNull() {
			    return this.IsNull(this.tablePatient.BirthDateColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetBirthDateNull() {
			    this[this.tablePatient.BirthDateColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsSexNull() {
			    return this.IsNull(this.tablePatient.SexColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetSexNull() {
			    this[this.tablePatient.SexColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsOtherPatientIdsNull() {
			    return this.IsNull(this.tablePatient.OtherPatientIdsColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetOtherPatientIdsNull() {
			    this[this.tablePatient.OtherPatientIdsColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsGlobalPatientIdNull() {
			    return this.IsNull(this.tablePatient.GlobalPatientIdColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetGlobalPatientIdNull() {
			    this[this.tablePatient.GlobalPatientIdColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsCurrentPatientLocationNull() {
			    return this.IsNull(this.tablePatient.CurrentPatientLocationColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetCurrentPatientLocationNull() {
			    this[this.tablePatient.CurrentPatientLocationColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsNameUtf8Null() {
			    return this.IsNull(this.tablePatient.NameUtf8Column);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetNameUtf8Null() {
			    this[this.tablePatient.NameUtf8Column] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsNameUtf8EncNull() {
			    return this.IsNull(this.tablePatient.NameUtf8EncColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetNameUtf8EncNull() {
			    this[this.tablePatient.NameUtf8EncColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsNameVerifiedNull() {
			    return this.IsNull(this.tablePatient.NameVerifiedColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetNameVerifiedNull() {
			    this[this.tablePatient.NameVerifiedColumn] = global::System.Convert.DBNull;
		    }
	    }
	    
	    /// <summary>
	    ///Represents strongly named DataRow class.
	    ///</summary>
	    public partial class ActivityRow : global::System.Data.DataRow {

		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public string UserSource {
			    get {
				    try {
					    return ((string)(this[this.tableActivity.UserSourceColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'UserSource\' in table \'Activity\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tableActivity.UserSourceColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public System.DateTime Expiry {
			    get {
				    try {
					    return ((global::System.DateTime)(this[this.tableActivity.ExpiryColumn]));
				    }
				    catch (global::System.InvalidCastException e) {
					    throw new global::System.Data.StrongTypingException("The value for column \'Expiry\' in table \'Activity\' is DBNull.", e);
				    }
			    }
			    set {
				    this[this.tableActivity.ExpiryColumn] = value;
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public WorkListRow WorkListRowParent {
			    get {
				    return ((WorkListRow)(this.GetParentRow(this.Table.ParentRelations["WorkListActivity"])));
			    }
			    set {
				    this.SetParentRow(value, this.Table.ParentRelations["WorkListActivity"]);
			    }
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsUserSourceNull() {
			    return this.IsNull(this.tableActivity.UserSourceColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetUserSourceNull() {
			    this[this.tableActivity.UserSourceColumn] = global::System.Convert.DBNull;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public bool IsExpiryNull() {
			    return this.IsNull(this.tableActivity.ExpiryColumn);
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public void SetExpiryNull() {
			    this[this.tableActivity.ExpiryColumn] = global::System.Convert.DBNull;
		    }
	    }
	    
	    /// <summary>
	    ///Represents strongly named DataRowChangeEvent.
	    ///</summary>
	    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
	    public class PatientRowChangeEvent : global::System.EventArgs {
		    
		    private PatientRow eventRow;
		    
		    private global::System.Data.DataRowAction eventAction;
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public PatientRowChangeEvent(PatientRow row, global::System.Data.DataRowAction action) {
			    this.eventRow = row;
			    this.eventAction = action;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public PatientRow Row {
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
	    
	    /// <summary>
	    ///Represents strongly named DataRowChangeEvent.
	    ///</summary>
	    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
	    public class ActivityRowChangeEvent : global::System.EventArgs {
		    
		    private ActivityRow eventRow;
		    
		    private global::System.Data.DataRowAction eventAction;
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public ActivityRowChangeEvent(ActivityRow row, global::System.Data.DataRowAction action) {
			    this.eventRow = row;
			    this.eventAction = action;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public ActivityRow Row {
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
	    public class WorkListRowChangeEvent : global::System.EventArgs {
		    
		    private WorkListRow eventRow;
		    
		    private global::System.Data.DataRowAction eventAction;
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public WorkListRowChangeEvent(WorkListRow row, global::System.Data.DataRowAction action) {
			    this.eventRow = row;
			    this.eventAction = action;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public WorkListRow Row {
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
	    public class ProcedureListRowChangeEvent : global::System.EventArgs {
		    
		    private ProcedureListRow eventRow;
		    
		    private global::System.Data.DataRowAction eventAction;
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public ProcedureListRowChangeEvent(ProcedureListRow row, global::System.Data.DataRowAction action) {
			    this.eventRow = row;
			    this.eventAction = action;
		    }
		    
		    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		    public ProcedureListRow Row {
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
    }
}
