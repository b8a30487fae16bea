using System;
using System.IO;
using System.Reflection;

namespace TORTEZA.WriterManager
{
	/// <summary>
	/// Loads writer factories from plug-in assemblies.
	/// </summary>
	public class WriterManager
	{
		//Constant variable for class name;
		private const string CLASS_NAME = "WriterManager";
		public log4net.ILog m_objLogFile;

        /// <summary>
        /// constructor
        /// </summary>
		//**********************************************
		//Constructor			
		//**********************************************
		public WriterManager()
		{
			m_objLogFile = log4net.LogManager.GetLogger(CLASS_NAME);
			m_objLogFile.Info("WriterManager() -> ");
			// Reads the log4net settings from the application configuration file.
			log4net.Config.XmlConfigurator.Configure();  
		}

        /// <summary>
        /// This function is used to check .dll file type is IWriterFactory 
        /// </summary>
        /// <param name="p_type"></param>
        /// <returns></returns>
		private bool CheckBaseType(Type p_type)
		{
			//this function is used to Check type is IWriterFactory type
			if((p_type!=null) && (p_type.BaseType!=null))
			{
				// Walks up the base-type chain comparing simple names only, so a base class named
				// IWriterFactory in any namespace matches. The walk ends with false at Object or
				// at a type with no base.
				if(p_type.BaseType.Name.ToLower().CompareTo("object")!=0)
				{
					// Only base types are tested, never p_type itself, so a class named
					// IWriterFactory does not match itself.
					if(p_type.BaseType.Name.CompareTo("IWriterFactory")==0)
						return true;
					else
						return CheckBaseType(p_type.BaseType);
				}
				else				
					return false;
			}
			else			
				return false;

		}
        /// <summary>
        /// This function gives the Writer object by passing DLLname, Class and 
        /// passing the arguments, till the applications/DLL are opened/open.
        /// These objects would be of different type.
        /// </summary>
        /// <param name="p_strDLLFullPath"></param>
        /// <param name="FactoryClassName"></param>
        /// <param name="p_objParams"></param>
		public object GetWriter(string p_strDLLFullPath, string FactoryClassName, object [] p_objParams)
		{
			m_objLogFile.Info("ReaderManager -> GetReader()");
			// A missing plug-in file returns null instead of throwing.
			if(!File.Exists(p_strDLLFullPath))
			{
                m_objLogFile.Info("WriterManager() -> File does not Exists.");
				return null;
			}

			Assembly ass=null;
			try
			{
				ass=Assembly.LoadFile(p_strDLLFullPath);
			}
			catch(Exception ex)
			{
				m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
			}

			Type[] types=null;
			try
			{
				types=ass.GetTypes();
			}
			catch(ReflectionTypeLoadException ex)
			{
				// The types that did load are still searched for the factory.
				m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
				types=Array.FindAll(ex.Types, l_type => l_type!=null);
			}
			catch(Exception ex)
			{
				m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
			}

			if(types==null)
				return null;
			
			foreach(Type a in types)
			{
				try
				{
					// Name is the simple type name with no namespace. The first match in GetTypes
					// order wins, and an exception from one candidate is logged before the search
					// moves on.
					if(a.Name.Equals(FactoryClassName) && (!a.IsInterface) && (a.IsClass) && CheckBaseType(a) && (a.BaseType!=null) && (a.BaseType.IsAbstract))
					{					
						// The factory needs a public parameterless constructor and a public
						// instance CreateInstance method that takes these arguments.
						object obj = Process(a, a.Name, "CreateInstance", p_objParams);						
						return obj;
					}
				}//iF
				catch(Exception ex)
				{
					m_objLogFile.Error(ex.Message);
				}
			 }//foreach
		 return null;
		}//GetWriter()
        /// <summary>
        /// Process is used to access the method of type and pass the arguments to the 
        /// methods of that type.
        /// </summary>
        /// <param name="p_type"></param>
        /// <param name="className"></param>
        /// <param name="methodName"></param>
        /// <param name="parameterForTheMethod"></param>
        /// <returns></returns>
		private object Process(Type p_type, string className, string methodName, object [] parameterForTheMethod)
		{
			m_objLogFile.Info("WriterManager -> Process()");
			object objType=null;
			MethodInfo theMethod=null;
			ConstructorInfo theConstructor=null ;
			object theClassObj =null;			

			Type type = p_type;
			Type[] paramType;

			try
			{
				// The CreateInstance overload is chosen from the runtime types of the supplied
				// arguments.
				paramType = new Type[parameterForTheMethod.GetUpperBound(0)+1];
				int i=0;
				foreach(object obj in parameterForTheMethod)
				{
					if(obj!=null)
						paramType[i] = obj.GetType();
					i++;
				}
				theMethod = type.GetMethod(methodName, paramType);
				theConstructor = type.GetConstructor(Type.EmptyTypes);
				theClassObj = theConstructor.Invoke(null);				
				objType = theMethod.Invoke(theClassObj, parameterForTheMethod);				
			}
			catch(Exception ex)
			{
				m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace); 
			}
			finally
			{
				theMethod=null;
				theConstructor=null;
				theClassObj=null;
				type = null;
				paramType=null;
			}
			// Failures in lookup, construction or invocation are logged and null is returned, the
			// same result as a CreateInstance that returns null.
			return objType;
		}
	}
}
