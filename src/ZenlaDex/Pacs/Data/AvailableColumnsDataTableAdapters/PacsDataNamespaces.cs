// Sub-namespaces of ZenlaDex.Pacs.Data that other parts name in using directives
// (041, 043, 048, 049, 051, 056, 066, 068, 072, 073) but whose types no code of the client
// uses; declared here so those using directives resolve. ZenlaDex.Pacs.Data.StudyInfo is left
// out on purpose: as a namespace it would hide the StudyInfo class from code in this namespace.
namespace ZenlaDex.Pacs.Data.AvailableColumnsDataTableAdapters { }
namespace ZenlaDex.Pacs.Data.DataContracts { }
namespace ZenlaDex.Pacs.Data.DataMapping { }
namespace ZenlaDex.Pacs.Data.Database { }
namespace ZenlaDex.Pacs.Data.FilterParameters { }
namespace ZenlaDex.Pacs.Data.Gateway { }
namespace ZenlaDex.Pacs.Data.Http.DicomServices { }
namespace ZenlaDex.Pacs.Data.ImportExportCommon { }
namespace ZenlaDex.Pacs.Data.Model { }
namespace ZenlaDex.Pacs.Data.NonDatabase { }
namespace ZenlaDex.Pacs.Data.ObjectBroker { }
namespace ZenlaDex.Pacs.Data.PacsDataSetTableAdapters { }
namespace ZenlaDex.Pacs.Data.PriorsReferences { }
namespace ZenlaDex.Pacs.Data.RIS { }
namespace ZenlaDex.Pacs.Data.RequestResultClasses { }
namespace ZenlaDex.Pacs.Data.Ris { }
namespace ZenlaDex.Pacs.Data.Search { }
namespace ZenlaDex.Pacs.Data.Task { }
namespace ZenlaDex.Pacs.Data.User { }
namespace ZenlaDex.Pacs.Data.UserData { }
namespace ZenlaDex.Pacs.Data.Utility { }
namespace ZenlaDex.Pacs.Data.Web.GridInfoData { }
