-- The export database MVF.MDB of a downloaded volume: the tables and columns the CD/DVD export dialog reads and
-- writes (NodeUtil.LoadRoot, CDDlgController.CreateStudyInfoAndReport and FixAccessDb). The server writes a volume's
-- database from this schema; the client opens it through the OleDb stand-in (an SQLite file under the Jet name).
create table dosr_study (
  study_ref integer primary key, study_uid text, global_patient_id text, patient_id text, patient_name text,
  patient_sex text, patient_age text, patient_birth_date text, accession_number text, study_date integer,
  study_time text, modality text, status text, study_description text, reason_for_study text, study_comments text,
  study_comments_utf8 text, referring_physician text, performing_physician text, institution_name text,
  institutional_department_name text);
create table dosr_study_location (study_ref integer);
create table dosr_series (series_ref integer primary key, study_ref integer, series_uid text, series_number text);
create table dosr_object (object_ref integer primary key, series_ref integer, sop_instance_uid text, image_number integer);
create table dosr_object_detail (object_ref integer);
create table dosr_object_document (object_ref integer);
-- ordinal names the object's file under DICOM: 8 hex digits.
create table osr_location (object_ref integer, ordinal integer);
-- The viewer's settings row that FixAccessDb writes on the disc's copy.
create table mitra_ae_config (
  ae_ref integer, language_of_choice text, lic_file_path text, monitor_type text, font_name text,
  cjk_representation text, mouse_cursor_size text, disable_dome_optimizations text, broker_host text,
  broker_http_report_mask text, help_path text, broker_db_name text, broker_user_name text, broker_password text,
  jpeg_path text, display_log_file text, cd_drive_letter text, start_context_server text, sr_server_ip_addr text,
  avi_path text, icon_size text, pixel_size_x text, pixel_size_y text, jl_cooper_jog text, font_size integer,
  num_x_monitors integer, num_y_monitors integer, display_starting_monitor_x integer, display_starting_monitor_y integer,
  display_extended_monitor integer, display_log_level integer, directx_acceleration integer,
  display_memory_limit_megs integer, sr_web_server_port integer, sr_report_broker_port integer);
