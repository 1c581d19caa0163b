using System;

namespace Common {
	public class myConstants {
		public static string companyName		= "Brimerel";
		public static string applicationName	= "LabWriter";

		/// <summary>
		/// Static fields initialize in text order, so companyName and applicationName must stay
		/// above the paths built from them.
		/// </summary>
		public static string folderDataRoot		= Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) 
			+ "\\" + 
			companyName 
			+ "\\" + 
			applicationName 
			+ "\\";

		public static string folderCache		= folderDataRoot
			+ "Cache\\"; 

		public static string folderConfig		= folderDataRoot
			+ "Config\\"; 

		public static string folderLanguage		= folderDataRoot
			+ "Language\\"; 

		public static string folderQueues		= folderDataRoot
			+ "Queues\\"; 


		public static string ProgramFolder {
			get {
				// The x86 variable is set only on 64-bit Windows; otherwise the Program Files
				// folder is used.
				string val = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
				if (string.IsNullOrEmpty(val))
					val = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				return val;
			}
		}

		/// <summary>
		/// ProgramFolder is read once during static initialization and not again. The program
		/// folders use the system's separator: images are opened by the native GDI+ too, which
		/// does not map Windows separators under Mono.
		/// </summary>
		public static string folderProgramRoot	= ProgramFolder
			+ System.IO.Path.DirectorySeparatorChar +
			companyName
			+ System.IO.Path.DirectorySeparatorChar +
			applicationName
			+ System.IO.Path.DirectorySeparatorChar;

		public static string folderImages		= folderProgramRoot
			+ "Images" + System.IO.Path.DirectorySeparatorChar;

		public static string folderArchiveObjects = folderImages
			+ "archiveobjects" + System.IO.Path.DirectorySeparatorChar;
	}
}
