using TORTEZA.Writer.SysWriterCommon;

namespace PSTWriter
{
    /// <summary>
    /// Class name : RedemptionWriterFactory.
    /// purpose : the plug-in's entry: WriterManager finds it by the name in the writer list and
    /// asks it for the PST writer.
    /// </summary>
    public class RedemptionWriterFactory : IWriterFactory
    {
        public override object CreateInstance(CreateWriterParams p_objParams)
        {
            return new RedemptionWriter(p_objParams.objMode, p_objParams.p_strPath, p_objParams.SizeLimit);
        }
    }
}
