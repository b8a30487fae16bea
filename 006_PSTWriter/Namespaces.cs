// Named in the usings of the first commit's files; they hold nothing those files use.
namespace TORTEZA.SysWriterCommon { }
namespace TORTEZA.PSTWriter { }
namespace TORTEZA.SysValueAddedClasses { }
namespace Backup.SysCommandExec { }
