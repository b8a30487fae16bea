/*
 * Declares shared data types: a struct holding four strings for deserialisation paths and type,
 * plus enums for export kind, scan type and mode.
 */
using System;

namespace TORTEZA.MailExaminerCommon
{
	/// <summary>
	/// A default instance leaves all four strings null.
	/// </summary>
	public struct DeSerialiseParams
	{
		public string m_strDeserialiseFilePath;

		public string m_strSourcePath;

		public string m_strDestinationPath;

		public string m_strType;
	}

	public enum exportType
	{
		Mail,
		Contact,
		Calender,
		Task,
		StikyNote,
		Journal
	}

	public enum ScanType
	{
		QuickScan,
		AdvanceScan
	}

	public enum Mode
	{
		Object,
		ObjectAndEmlFile,
		NO_ACCEPT,
		IdMode,
		FolderMode
	}
}
