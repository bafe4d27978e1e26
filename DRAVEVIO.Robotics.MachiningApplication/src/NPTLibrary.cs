/*
 * Holds two lists of non-process move templates, one for approach moves and one for depart moves,
 * and can copy, merge, empty and export them as XML. Copy fills a new library with the result of
 * each template's own Copy(). Append instead adds the other library's template objects themselves,
 * so both libraries then hold the same instances. The two static helpers build file paths from a
 * user folder under the RobotStudio home folder and a system folder under the application
 * directory.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.IO;
namespace DRAVEVIO.Robotics.MachiningApplication
{
	public class NPTLibrary
	{
		private NonProcessCollection _approachCol=new NonProcessCollection();
		private NonProcessCollection _departCol=new NonProcessCollection();
		public NPTLibrary()
		{
			
		}
		public NonProcessCollection ApproachCol
		{
			get
			{
				return _approachCol;
			}
			set
			{
				_approachCol=value;
			}
		}
		public NonProcessCollection DepartCol
		{
			get
			{
				return _departCol;
			}
			set
			{
				_departCol=value;
			}
		}

		public void Initialize()
		{
		}
		/// <summary>
		/// Each item is cast to NonProcessTemplate, so any other object stored in either list
		/// throws InvalidCastException here.
		/// </summary>
		public NPTLibrary Copy()
		{
			NPTLibrary lib=new NPTLibrary();
			foreach(object obj in ApproachCol)
			{
				NonProcessTemplate temp=(NonProcessTemplate)obj;
				lib.ApproachCol.Add(temp.Copy());
			}
			foreach(object obj in DepartCol)
			{
				NonProcessTemplate temp=(NonProcessTemplate)obj;
				lib.DepartCol.Add(temp.Copy());
			}
			return lib;
		}
		public void Clear()
		{
			_approachCol.Clear();
			DepartCol.Clear();
		}
		public void Append(NPTLibrary lib)
		{
			if(lib==null)
				return;
			foreach(object obj in lib.ApproachCol)
			{
				NonProcessTemplate temp=(NonProcessTemplate)obj;
				ApproachCol.Add(temp);
			}
			foreach(object obj in lib.DepartCol)
			{
				NonProcessTemplate temp=(NonProcessTemplate)obj;
				DepartCol.Add(temp);
			}
		}
		/// <summary>
		/// Writes the whole library, with both lists, to filePath through the shared generic XML
		/// serializer.
		/// </summary>
		public void ExportLibrary(string filePath)
		{
			XMLSerializer<NPTLibrary>.Save(this,filePath);
		}


		public static string GetUserDatabasePath()
		{
			string dir = Path.Combine(RSHelper.GetRSHomeFolder(),"User Library");
			string file =Path.Combine(dir,"user_non_process_move_library.xml");
			return file;
		}
		public static string GetSysDatabasePath()
		{
			string dir=Path.Combine(CAMSetup.AppDir,"System Library");
			string file=Path.Combine(dir,"system_non_process_move_library.xml");
			return file;
		}


	}
}
