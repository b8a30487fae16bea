using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
namespace TORTEZA.MemoryMappedFiles
{
    /// <summary>
    /// These are kernel32 file and mapping declarations, plus wrappers that split 64-bit sizes and
    /// offsets into the high and low 32-bit halves the native calls take.
    /// </summary>
    public sealed class Win32API{
		[Flags()]
		public enum EFileAccess : uint
		{
			AccessSystemSecurity = 0x1000000,
			MaximumAllowed = 0x2000000,
			Delete = 0x10000,
			ReadControl = 0x20000,
			WriteDAC = 0x40000,
			WriteOwner = 0x80000,
			Synchronize = 0x100000,
			/// <summary>
			/// Several members share a value, for example FILE_READ_DATA and FILE_LIST_DIRECTORY
			/// are both 0x0001. ToString on such a value shows only one of the names.
			/// </summary>
			StandardRightsRequired = 0xF0000,
			StandardRightsRead = 0x20000,
			StandardRightsWrite = 0x20000,
			StandardRightsExecute = 0x20000,
			StandardRightsAll = 0x1F0000,
			SpecificRightsAll = 0xFFFF,
			FILE_READ_DATA = 0x0001,  // file & pipe
			FILE_LIST_DIRECTORY = 0x0001,  // directory
			FILE_WRITE_DATA = 0x0002,  // file & pipe
			FILE_ADD_FILE = 0x0002,  // directory
			FILE_APPEND_DATA = 0x0004,  // file
			FILE_ADD_SUBDIRECTORY = 0x0004,  // directory
			FILE_CREATE_PIPE_INSTANCE = 0x0004,  // named pipe
			FILE_READ_EA = 0x0008,  // file & directory
			FILE_WRITE_EA = 0x0010,  // file & directory
			FILE_EXECUTE = 0x0020,  // file
			FILE_TRAVERSE = 0x0020,  // directory
			FILE_DELETE_CHILD = 0x0040,  // directory
			FILE_READ_ATTRIBUTES = 0x0080,  // all
			FILE_WRITE_ATTRIBUTES = 0x0100,  // all
			GenericRead = 0x80000000,
			GenericWrite = 0x40000000,
			GenericExecute = 0x20000000,
			GenericAll = 0x10000000,
			SPECIFIC_RIGHTS_ALL = 0x00FFFF,
			/// <summary>
			/// 0xF0000 | 0x100000 | 0x1FF = 0x1F01FF.
			/// </summary>
			FILE_ALL_ACCESS =
			StandardRightsRequired |
			Synchronize |
			0x1FF,
			/// <summary>
			/// 0x20000 | 0x1 | 0x80 | 0x8 | 0x100000 = 0x120089.
			/// </summary>
			FILE_GENERIC_READ =
			StandardRightsRead |
			FILE_READ_DATA |
			FILE_READ_ATTRIBUTES |
			FILE_READ_EA |
			Synchronize,
			/// <summary>
			/// 0x20000 | 0x2 | 0x100 | 0x10 | 0x4 | 0x100000 = 0x120116.
			/// </summary>
			FILE_GENERIC_WRITE =
			StandardRightsWrite |
			FILE_WRITE_DATA |
			FILE_WRITE_ATTRIBUTES |
			FILE_WRITE_EA |
			FILE_APPEND_DATA |
			Synchronize,
			/// <summary>
			/// 0x20000 | 0x80 | 0x20 | 0x100000 = 0x1200A0.
			/// </summary>
			FILE_GENERIC_EXECUTE =
			StandardRightsExecute |
			FILE_READ_ATTRIBUTES |
			FILE_EXECUTE |
			Synchronize
		}

		[Flags()]
		public enum EFileShare : uint
	    {
		    
		    None				        = 0x00000000,  /*!< Prevents other processes from opening a file or device if they request delete, read, or write access.  */
		    /// <summary>enables subsequent open operations on an object to request read access. 
		    /// Otherwise, other processes cannot open the object if they request read access. 
		    /// If this flag is not specified, but the object has been opened for read access, the function fails.</summary>
		    Read				        = 0x00000001,  /*!< Enables subsequent open operations on a file or device to request read access.   Otherwise, other processes cannot open the file or device if they request read access.  If this flag is not specified, but the file or device has been opened for read access, the function fails.  */
		    /// <summary>Enables subsequent open operations on an object to request write access. 
		    /// Otherwise, other processes cannot open the object if they request write access. 
		    /// If this flag is not specified, but the object has been opened for write access or has a file mapping with write access, the function fails.</summary>
		    Write				        = 0x00000002,  /*!< Enables subsequent open operations on a file or device to request write access. Otherwise, other processes cannot open the file or device if they request write access. If this flag is not specified, but the file or device has been opened for write access or has a file mapping with write access, the function fails.  */
		    /// <summary>Enables subsequent open operations on an object to request delete access.  
		    /// Otherwise, other processes cannot open the object if they request delete access.
		    /// If this flag is not specified, but the object has been opened for delete access, the function fails.</summary>
		    /// <remarks>Note  Delete access allows both delete and rename operations.</remarks>
		    Delete				        = 0x00000004,  /*!< Enables subsequent open operations on a file or device to request delete access.  Otherwise, other processes cannot open the file or device if they request delete access.   If this flag is not specified, but the file or device has been opened for delete access, the function fails. Note  Delete access allows both delete and rename operations.  */
	    }

    	
		/// <summary>
		/// Attribute bits and flag bits such as Overlapped or NoBuffering are ORed into the single
		/// uiFlagsAndAttributes argument of CreateFile.
		/// </summary>
		[Flags()]
		public enum EFileAttributes : uint
		{
			Readonly            = 0x00000001,
			Hidden              = 0x00000002,
			System              = 0x00000004,
			Directory           = 0x00000010,
			Archive             = 0x00000020,
			Device              = 0x00000040,
			Normal              = 0x00000080,
			Temporary           = 0x00000100,
			SparseFile          = 0x00000200,
			ReparsePoint        = 0x00000400,
			Compressed          = 0x00000800,
			Offline             = 0x00001000,
			NotContentIndexed   = 0x00002000,
			Encrypted           = 0x00004000,
			Write_Through       = 0x80000000,
			Overlapped          = 0x40000000,
			NoBuffering         = 0x20000000,
			RandomAccess        = 0x10000000,
			SequentialScan      = 0x08000000,
			DeleteOnClose       = 0x04000000,
			BackupSemantics     = 0x02000000,
			PosixSemantics      = 0x01000000,
			OpenReparsePoint    = 0x00200000,
			OpenNoRecall        = 0x00100000,
			FirstPipeInstance   = 0x00080000
		}

		/// <summary>
		/// This is not a flags enum. Exactly one of these values is passed to CreateFile.
		/// </summary>
		public enum ECreationDisposition : uint
		{
			/// <summary> New = 1 .</summary>
			New                  = 1,
			/// <summary> CreateAlways = 2 .</summary>
			CreateAlways         = 2,
			/// <summary> OpenExisting = 3 .</summary>
			OpenExisting         = 3,
			/// <summary> OpenAlways = 4 .</summary>
			OpenAlways           = 4,
			/// <summary> TruncateExisting = 5 .</summary>
			TruncateExisting     = 5
		}

		public enum EMoveMethod : uint
		{
			/// <summary>FILE_BEGIN</summary>
			Begin   = 0,
			/// <summary>FILE_CURRENT</summary>
			Current = 1,
			/// <summary>FILE_END</summary>
			End     = 2
		}
		/// <summary>
		/// Pass one Page value, optionally ORed with Section values.
		/// </summary>
		[Flags()]
		internal enum FileMapProtection : uint
		{
			PageReadonly        = 0x02,
			PageReadWrite       = 0x04,
			PageWriteCopy       = 0x08,
			PageExecuteRead     = 0x20,
			PageExecuteReadWrite = 0x40,
			SectionCommit       = 0x8000000,
			SectionImage        = 0x1000000,
			SectionNoCache      = 0x10000000,
			SectionReserve      = 0x4000000,
		}
		[Flags()]
		internal enum FileMapAccess : uint
		{
			FileMapCopy = 0x0001,
			FileMapWrite = 0x0002,
			FileMapRead = 0x0004,
			FileMapAllAccess = 0x001f,
			fileMapExecute = 0x0020,
		}

		/// <summary>
		/// The field order must match the native SYSTEM_INFO layout. The union takes the first 4
		/// bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SYSTEM_INFO
		{
			internal _PROCESSOR_INFO_UNION uProcessorInfo;
			public UInt32 dwPageSize;
			public IntPtr lpMinimumApplicationAddress;
			public IntPtr lpMaximumApplicationAddress;
			public IntPtr dwActiveProcessorMask;
			public UInt32 dwNumberOfProcessors;
			public UInt32 dwProcessorType;
			public UInt32 dwAllocationGranularity;
			public UInt16 dwProcessorLevel;
			public UInt16 dwProcessorRevision;
		}
		
		/// <summary>
		/// dwOemId overlays wProcessorArchitecture in its low 2 bytes and wReserved in its high 2
		/// bytes.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		internal struct _PROCESSOR_INFO_UNION
		{
			[FieldOffset(0)]
			internal UInt32 dwOemId;
			[FieldOffset(0)]
			internal UInt16 wProcessorArchitecture;
			[FieldOffset(2)]
			internal UInt16 wReserved;
		}
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern IntPtr CreateFile(
			string lpFileName,
			Win32API.EFileAccess uiDesiredAccess,
			Win32API.EFileShare uiShareMode,
			IntPtr lpSecurityAttributes,
			Win32API.ECreationDisposition uiCreationDisposition,
			Win32API.EFileAttributes uiFlagsAndAttributes,
			IntPtr hTemplateFile
			);
		/// <summary>
		/// SetLastError = true lets Marshal.GetLastWin32Error report why a false return happened.
		/// The pointer parameters require an unsafe context.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32", SetLastError=true)]

		// Use this signature if you do not want to have an out parameter 
		// indicating how many bytes were written.
		public static extern unsafe bool WriteFile( 
			IntPtr     hFile,       // handle to file
			void*   pBuffer,     // data buffer
			int     NumberOfBytesToWrite,  // number of bytes to write
			int*    pNumberOfBytesWritten, // number of bytes written
			int   Overlapped     // not using overlapped IO
			);
		#region DLL IMPORTS
	/// <summary>
	/// lpBuffer must hold at least nNumberOfBytesToRead bytes. lpNumberOfBytesRead can come back
	/// smaller at end of file.
	/// </summary>
	[DllImport("kernel32.dll", SetLastError = true)]
	public static extern bool ReadFile(
		IntPtr hFile,
		[Out] byte[] lpBuffer,
		uint nNumberOfBytesToRead,
		out uint lpNumberOfBytesRead,
		IntPtr lpOverlapped);

		/// <summary>
		/// lDistanceToMove carries the low 32 bits. The high part goes through the pointer, and a
		/// null pointer means a 32-bit move.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern unsafe uint SetFilePointer(
			IntPtr hFile,
			uint lDistanceToMove,
			int* lpDistanceToMoveHigh,
			Win32API.EMoveMethod dwMoveMethod
			);


		/// <summary>
		/// This overload is private. Callers use the FileStream wrapper below, which splits the
		/// size. A size of zero in both halves maps the whole current file.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
		static extern IntPtr CreateFileMapping(
			/// <summary> 
			/// Handle to a file to be mapped 
			///</summary>
			IntPtr hFile,
			/// <summary>
			///  Additional Security Attributes (for Chaining Inheritance)
			/// </summary>
			IntPtr lpAttributes,
			/// <summary>
			/// Allow read/write/execute access to data
			/// </summary>
			Win32API.FileMapProtection flProtect,
			int dwMaxSizeHi,   // High qword of size (often zero)
			int dwMaxSizeLow,  // Low qword of size
			string lpName      // Name of the Shared Mem Object
			);
		[DllImport("kernel32.dll", SetLastError = true)]
		internal
		static extern IntPtr OpenFileMapping(Win32API.FileMapAccess DesiredAccess,
					bool bInheritHandle,
					string lpName
					);
		/// <summary>
		/// The file offset must be a multiple of SYSTEM_INFO.dwAllocationGranularity. A byte count
		/// of 0 maps to the end of the mapping.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
		static extern IntPtr MapViewOfFile(
			IntPtr hFileMapping,
			Win32API.FileMapAccess dwDesiredAccess,
			int dwFileOffsetHigh,
			int dwFileOffsetLow,
			int dwNumberOfBytesToMap
			);

	[DllImport("kernel32.dll")]
	internal
	static extern Boolean FlushViewOfFile(
		IntPtr lpBaseAddress, // start address
		Int32 dwNumberOfBytesToFlush // length
		);

	[DllImport("kernel32")]
	internal
	static extern bool UnmapViewOfFile(
		IntPtr lpBaseAddress
		);

	[DllImport("kernel32", SetLastError = true)]
	internal
	static extern bool CloseHandle(
		IntPtr hFile
		);

	[DllImport("kernel32.dll")]
	internal static extern void GetSystemInfo
		([MarshalAs(UnmanagedType.Struct)]
        ref SYSTEM_INFO lpSystemInfo);
	#endregion


        public Win32API()
        {
        }

        /// <summary>
		/// Mapping file
		/// </summary>
		/// <param name="File"></param>
		/// <param name="flProtect"></param>
		/// <param name="ddMaxSize"></param>
		/// <remarks>
		/// Avaliable lpName formats: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/base/creating_named_shared_memory.asp
		/// Local\ - in session namespace (1st session in W2K3)
		/// Global\ - global namespace
		/// nothing - in this session(any)
		/// </remarks>
		internal static IntPtr CreateFileMapping(FileStream File, Win32API.FileMapProtection flProtect, long ddMaxSize, string lpName)
		{
			// For example, 5 GB = 0x1_4000_0000 gives Hi = 1 and Low = 0x40000000. A low half of
			// 0x80000000 or more becomes a negative int with the same bits.
			int ddMaxSizeHi = (int)(ddMaxSize >> 32);   // Calculate the high/low
			int ddMaxSizeLow = (int)(ddMaxSize & 0xFFFFFFFF);  // values for the qwords.

			// DangerousGetHandle takes no reference on the SafeFileHandle, so File must stay open
			// for this call.
			return CreateFileMapping(File.SafeFileHandle.DangerousGetHandle(), IntPtr.Zero, flProtect, ddMaxSizeHi, ddMaxSizeLow, lpName);
		}

		/// <summary>
		/// Maps view of file
		/// </summary>
		/// <param name="hFileMapping"></param>
		/// <param name="dwDesiredAccess"></param>
		/// <param name="ddFileOffset"></param>
		/// <param name="dwNumberOfBytesToMap"></param>
		/// <returns></returns>
		internal static IntPtr MapViewOfFile(IntPtr hFileMapping, Win32API.FileMapAccess dwDesiredAccess, long ddFileOffset, int dwNumberOfBytesToMap)
		{
			// Shifting left and then arithmetically right sign-extends bit 31, which keeps the low
			// half within int range for Convert.ToInt32. For example, 0x1_8000_0000 gives low =
			// -2147483648 (bits 0x80000000) and high = 1.
			long sLFileOffset = (ddFileOffset << 32) >> 32;  // remove leftmost bits overflow.
			int dwFileOffsetLow = Convert.ToInt32(sLFileOffset);

			// A long shifted right 32 bits always fits in an int, so this conversion cannot
			// overflow.
			long sHFileOffset = ddFileOffset >> 32;      // shift right 32 bits to remove the low bits by making room for the high bits.
			int dwFileOffsetHigh = Convert.ToInt32(sHFileOffset);

			return MapViewOfFile(hFileMapping, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap);
		}
    }
	/// <summary>
	/// A read-only FileStream wrapper that reads at absolute offsets. Dispose closes the stream
	/// through CloseFile.
	/// </summary>
	public class CFile : IDisposable {
        private string      m_strTargetPath;
        private string      m_strFileName;
        private FileStream  m_hFileStream;
        private IntPtr      m_hFile;
        private int         m_counter;
        protected log4net.ILog m_objLogFile;
        private long        m_lFileSize;
        public CFile(string p_strFileName)
        {
            this.m_objLogFile = log4net.LogManager.GetLogger("CFile");
            // -1 means the size is unknown. That happens with an empty name, a missing file, or a
            // FileInfo failure, and the two-argument constructor always leaves it at -1.
            this.m_lFileSize = -1;
            this.m_strFileName=p_strFileName;
            if (!String.IsNullOrEmpty(m_strFileName))
            {
                try
                {
                    if (System.IO.File.Exists(p_strFileName))
                    {
                        System.IO.FileInfo l_fileInfo = new System.IO.FileInfo(m_strFileName);
                        m_lFileSize = l_fileInfo.Length;
                    }
                }
                catch( Exception Exc )
                {
                    m_objLogFile.Error("CFile : CFile()-> " + Exc.Message + "\n" + Exc.StackTrace);	
                }
            }
			m_counter=0;
            
        }
        public CFile(string p_strTargetPath, string p_strFileName)
        {
            this.m_objLogFile = log4net.LogManager.GetLogger("CFile");
            this.m_lFileSize = -1;
            this.m_strTargetPath=p_strTargetPath;
            this.m_strFileName=p_strFileName;
			m_counter=0;
            
        }
        //=============================================================================================
        //OpenFile
        //Open the file for read operation
        //=============================================================================================
        public bool OpenFile()
        {
            if( m_strFileName == null )
                return false;
            if( m_strFileName.Equals(String.Empty) )
                return false;
            if(! System.IO.File.Exists(m_strFileName) )
                return false;

			try
			{
                // FileShare.Read lets other readers open the file but blocks writers while this
                // stream is open.
                m_hFileStream = new FileStream(m_strFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				if (m_strFileName==null)
					return false;
			}
			catch(Exception Exc)
			{
                m_objLogFile.Info("CFile : OpenFile() ->");
                m_objLogFile.Error( Exc.Message + "\n" + Exc.StackTrace);					
		        return false;
			}

            return true;
        }
        //=============================================================================================
        //SetFilePointer
        //Set the file pointer to the offset position
        //=============================================================================================
        public void SetFilePointerFromBegin(UInt64 p_uiOffset)
        {
            try
            {
			    // Offsets above long.MaxValue wrap to negative. Setting Position then throws,
			    // which is logged, and the position stays where it was.
			    m_hFileStream.Position=(long)p_uiOffset;
            }
            catch (Exception Exc )
            {
                m_objLogFile.Error("CFile : SetFilePointer() ->" + Exc.Message + "\n" + Exc.StackTrace);					

            }
        }

        //=============================================================================================
        //ReadData
        //Read data from the file per given number of bytes
        //=============================================================================================
        public bool ReadData(out byte[] p_buffer,UInt64 p_offset, UInt32 p_readbytes)
        {
            p_buffer = null;
            try
            {
                // With no open stream this returns true and leaves p_buffer null.
                if( m_hFileStream != null )
                {
                    if( p_buffer == null )
                        p_buffer = new byte[p_readbytes];
                    

                    // Every read seeks to an absolute offset, so it does not depend on earlier
                    // calls.
                    m_hFileStream.Position=(Int64)p_offset;

                    // Near end of file Read can fill fewer bytes than requested. The unfilled tail
                    // keeps its zero value.
                    m_hFileStream.Read(p_buffer,0,(int)p_readbytes);
                }

            }
            catch (Exception Exc )
            {
                m_objLogFile.Error("CFile : ReadData() ->" + Exc.Message + "\n" + Exc.StackTrace);					
                return false;

            }
            return true;
        }

        //=============================================================================================
        //WriteData
        //Write the given bytes to the file
        //=============================================================================================
        public bool WriteData(ref byte[] p_bytData)
        {
            try
            {
                // Null data or no open stream does nothing and still returns true.
                if (m_hFileStream != null && p_bytData !=null)
                    m_hFileStream.Write(p_bytData, 0, p_bytData.Length);
            }
            catch (Exception Exc)
            {
                m_objLogFile.Error("CFile : ReadData() ->" + Exc.Message + "\n" + Exc.StackTrace);
                return false;

            }
            return true;
        }

        // Close the file
        public bool CloseFile()
        {
            // False means no stream was open. Calling this again, or Dispose after it, is
            // harmless.
            if (m_hFileStream == null)
                return false;

            m_hFileStream.Dispose();
            // Clearing the field keeps a later CloseFile or Dispose from touching the disposed
            // stream.
            m_hFileStream = null;
            return true;
        }
        
        public void Dispose()
        {
            this.CloseFile();
        }
	}
}
