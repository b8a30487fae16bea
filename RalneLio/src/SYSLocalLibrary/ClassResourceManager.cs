using System.Globalization;
using System.Reflection;
using System.Resources;

namespace SYSLocalLibrary
{
    /// <summary>
    /// Class name : ClassResourceManager.
    /// purpose : the texts of an assembly's resource file, in the program's language.
    /// </summary>
    public class ClassResourceManager
    {
        private ResourceManager m_objResourceManager;

        public ClassResourceManager(string p_strBaseName, Assembly p_objAssembly)
        {
            m_objResourceManager = new ResourceManager(p_strBaseName, p_objAssembly);
        }

        public string GetString(string p_strKey, CultureInfo p_objLanguage)
        {
            return m_objResourceManager.GetString(p_strKey, p_objLanguage);
        }
    }
}
