/*
 * Wraps one log4net logger, looked up by name when the object is built. Errors are written as
 * "Class : Function() -> message", and the exception itself is handed to log4net when one is given
 * so its details are logged with the text. Information notes go out as given.
 */
using System;

namespace Logger
{
    /// <summary>
    /// Class name : ExceptionLogger.
    /// purpose : writes the errors and notes of a class through log4net, under the name given
    /// when it is created.
    /// </summary>
    public class ExceptionLogger
    {
        #region Class Variables

        private log4net.ILog m_objLog;

        #endregion

        #region Constructor

        public ExceptionLogger(string p_strLoggerName)
        {
            // log4net returns the same logger for the same name, so instances built with one name
            // share its level and appenders.
            m_objLog = log4net.LogManager.GetLogger(p_strLoggerName);
        }

        #endregion

        #region Behaviors

        public void LogError(string p_strClassName, string p_strFunctionName, Exception p_objException)
        {
            // The exception's Message is read for the text, so a null exception throws
            // NullReferenceException here instead of logging.
            m_objLog.Error(p_strClassName + " : " + p_strFunctionName + "() -> " + p_objException.Message, p_objException);
        }

        public void LogError(string p_strClassName, string p_strFunctionName, string p_strMessage)
        {
            m_objLog.Error(p_strClassName + " : " + p_strFunctionName + "() -> " + p_strMessage);
        }

        public void LogError(string p_strClassName, string p_strFunctionName, string p_strMessage, Exception p_objException)
        {
            m_objLog.Error(p_strClassName + " : " + p_strFunctionName + "() -> " + p_strMessage, p_objException);
        }

        public void LogInformation(string p_strMessage)
        {
            m_objLog.Info(p_strMessage);
        }

        #endregion
    }
}
