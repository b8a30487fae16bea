// The program's files name the shared Common class as Common, and its UserInput bare.
global using Common = TORTEZA.OSTRecoveryTool.Common;
global using UserInput = TORTEZA.OSTRecoveryTool.Common.UserInput;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("OSTRecoveryTool.Tests")]

// Named in the usings of the first commit's files; they hold nothing those files use.
namespace GalneVan.Tools.OutlookComponent.OutlookStyleUI { }
namespace GalneVan.Tools.Exceptions { }
namespace GalneVan.Tools.UserAccess { }
namespace TORTEZA.PreviewControls.SysMessagingPreviewList { }
namespace TORTEZA.SysWriterCommon { }
namespace TORTEZA.Repository.SysMessagingItems { }
namespace TORTEZA.SYSLocalLib { }
namespace TORTEZA.Writer.Plugin { }
namespace TORTEZA.Common { }
namespace TORTEZA.Interfaces { }
namespace TORTEZA.Logger { }
