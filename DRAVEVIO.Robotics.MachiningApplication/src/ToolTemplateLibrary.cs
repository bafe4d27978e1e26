/*
 * Keeps a collection of tool templates and loads and saves it from two XML files: a system file
 * under the application directory and a user file under the RobotStudio home folder. Load appends
 * the user file's templates after the system file's templates. Save writes only to the user file,
 * and it leaves out any template whose name already appears in the system file.
 */
using System.IO;
using DRAVEVIO.Robotics.Process.App;
namespace DRAVEVIO.Robotics.MachiningApplication
{
	public class ToolTemplateLibrary
	{
		private ToolTemplateCollection _collection=new ToolTemplateCollection();
		public ToolTemplateLibrary()
		{
		}
		public ToolTemplateCollection ToolTemplateCol
		{
			get
			{
				return _collection;
			}
			set
			{
				_collection=value;
			}
		}

		/// <summary>
		/// Tries baseName+separator+step, then adds step each round until no template has that
		/// name. For example, 'Tool', '_', 1 with Tool_1 taken returns Tool_2. The bare baseName is
		/// never returned.
		/// </summary>
		public string GetValidName(string baseName,string separator,int step)
		{
			string name=baseName;
			int num=step;
			while(true)
			{
				name=baseName+separator+num;
				if (FindTemplate(name)==null)
					break;

				num+=step;
			}
			return name;
		}

		public ToolTemplate FindTemplate(string name)
		{
			return ToolTemplateCol.FindTemplate(name);
		}

		public void Append(ToolTemplateLibrary lib)
		{
			if(lib==null)
				return;
			// Adds the other library's template objects themselves, not copies of them.
			ToolTemplateCol.AddRange(lib.ToolTemplateCol);
		}
		public ToolTemplateLibrary Copy()
		{
			ToolTemplateLibrary lib=new ToolTemplateLibrary();
			foreach(ToolTemplate tempTemplate in _collection)
			{
				lib.ToolTemplateCol.Add(tempTemplate.Copy());
			}
			return lib;
		}

		public void Clear()
		{
			ToolTemplateCol.Clear();
		}

		/// <summary>
		/// Creates either library folder if it is missing. If only the system file exists, its
		/// library is returned as loaded. If the user file exists, its templates are appended after
		/// the system ones, so system A,B plus user C gives A,B,C. With neither file present, the
		/// result is null.
		/// </summary>
		public static ToolTemplateLibrary Load()
		{
			ToolTemplateLibrary userLib=null;
			ToolTemplateLibrary sysLib=null;
			if(Directory.Exists(UserDatabaseDir))
			{
				if (File.Exists(UserDatabaseFile))
					userLib=DRAVEVIO.Robotics.Process.App.XMLSerializer<ToolTemplateLibrary>.Load(UserDatabaseFile);
			}
			else
			{
				Directory.CreateDirectory(UserDatabaseDir);
			}
			if(Directory.Exists(ToolTemplateLibrary.SysDatabaseDir))
			{
				if (File.Exists(SysDatabaseFile))
					sysLib=DRAVEVIO.Robotics.Process.App.XMLSerializer<ToolTemplateLibrary>.Load(SysDatabaseFile);
			}
			else
			{
				Directory.CreateDirectory(SysDatabaseDir);
			}
			if (userLib!=null)
			{
				if (sysLib==null)
					sysLib=new ToolTemplateLibrary();
				sysLib.Append(userLib);
			}
			return sysLib;
		}

		public void Save()
		{
			ToolTemplateLibrary sysLib=File.Exists(SysDatabaseFile)?XMLSerializer<ToolTemplateLibrary>.Load(SysDatabaseFile):null;
			ToolTemplateLibrary userlib= Copy();
			// Walks the copy backward so that removing an item does not shift the items still to
			// be checked. Working on a copy leaves this library unchanged.
			for(int i=userlib.ToolTemplateCol.Count-1;i>=0;i--)
			{
				ToolTemplate tempTemplate=userlib.ToolTemplateCol[i];
				if (sysLib!=null && sysLib.FindTemplate(tempTemplate.Name)!=null)
					userlib.ToolTemplateCol.Remove(tempTemplate);
			}
			DRAVEVIO.Robotics.Process.App.XMLSerializer<ToolTemplateLibrary>.Save(userlib,UserDatabaseFile);
		}
		public static string UserDatabaseDir
		{
			get
			{
				return Path.Combine(RSHelper.GetRSHomeFolder(),"User Library");
			}
		}
		public static string UserDatabaseFile
		{
			get
			{
				return Path.Combine(UserDatabaseDir,"user_tool_library.xml");
			}
		}
		public static string SysDatabaseDir
		{
			get
			{
				return Path.Combine(CAMSetup.AppDir,"System Library");
			}
		}
		public static string SysDatabaseFile
		{
			get
			{
				return Path.Combine(SysDatabaseDir,"system_tool_library.xml");
			}
		}
	}
}
