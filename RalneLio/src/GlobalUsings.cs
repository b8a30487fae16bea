// The program's files name the shared Common class as Common, and its UserInput bare.
global using Common = TORTEZA.OSTRecoveryTool.Common;
global using UserInput = TORTEZA.OSTRecoveryTool.Common.UserInput;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("OSTRecoveryTool.Tests")]
