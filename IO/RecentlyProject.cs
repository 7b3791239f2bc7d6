/*
 * Keeps a list of up to five recently opened projects, as name and path pairs, in two keys of one
 * INI section. Initialize must be called first: it loads the stored lists, drops entries whose
 * file no longer exists and writes the result back. AddProject moves a project to the front and
 * rewrites the keys through SaveRecently, while the Recently dictionary exposes the current pairs
 * keyed by name.
 */
using System.Collections.Generic;

namespace BeldeMex.IO
{
    public static class RecentlyProject
    {
        #region 私有字段
        /// <summary>
        /// Names and paths are joined with this character, so neither may contain it, or the lists
        /// would split wrongly on the next read.
        /// </summary>
        private const char SPLIT_CHAR = '@';
        /// <summary>
        /// 记录最近文件数量
        /// </summary>
        private const int RECENTLY_CAPACITY = 5;
        /// <summary>
        /// _projectName and _projectPath are parallel lists, newest first: index i of one belongs
        /// with index i of the other, and _recentlyFile is rebuilt from them.
        /// </summary>
        private static List<string> _projectName;
        private static List<string> _projectPath;
        private static Dictionary<string, string> _recentlyFile;
        private static RecentlyItemInfo _info;
        private static IniFile _reader;
        #endregion
        /// <summary>
        /// 初始化文档并刷新文档
        /// </summary>
        /// <param name="iniPath">文件路径</param>
        /// <param name="info">文档信息</param>
        public static void Initialize(string iniPath, RecentlyItemInfo info)
        {
            _projectName = new List<string>(RECENTLY_CAPACITY);
            _projectPath = new List<string>(RECENTLY_CAPACITY);
            _recentlyFile = new Dictionary<string, string>();
            _info = info;
            _reader = new IniFile();
            _reader.FilePath = iniPath;
            string projects = _reader.ReadString(info.ItemName, info.SubitemKey, "");
            string projectsPath = _reader.ReadString(info.ItemName, info.SubitemValue, "");
            string[] names = projects.Split(SPLIT_CHAR);
            string[] paths = projectsPath.Split(SPLIT_CHAR);
            // Lists of different lengths cannot be paired, so both keys are cleared and the
            // in-memory lists stay empty.
            if (names.Length != paths.Length)
            {
                _reader.WriteString(info.ItemName, info.SubitemKey, "");
                _reader.WriteString(info.ItemName, info.SubitemValue, "");
                return;
            }
            int length = paths.Length;
            // Only the first five stored entries are considered, even when some of them are
            // dropped below for missing files.
            if (names.Length > RECENTLY_CAPACITY)
            {
                length = RECENTLY_CAPACITY;
            }
            // Two empty strings split into one empty entry each, and this test keeps that entry
            // from being read as a project.
            if (projects != "" && projectsPath != "")
            {
                for (int i = 0; i < length; i++)
                {
                    if (System.IO.File.Exists(paths[i]))
                    {
                        _projectName.Add(names[i]);
                        _projectPath.Add(paths[i]);
                        // A name stored twice makes Dictionary.Add throw ArgumentException.
                        _recentlyFile.Add(names[i], paths[i]);
                    }
                }
            }
            // Writing back removes the entries skipped above from the INI file.
            SaveRecently();
        }
        /// <summary>
        /// 获取当前项目信息
        /// </summary>
        public static Dictionary<string, string> Recently
        {
            get { return _recentlyFile; }
        }

        /// <summary>
        /// 保存文档
        /// </summary>
        public static void SaveRecently()
        {
            string projectNames = "";
            string projectPaths = "";
            foreach (string key in _recentlyFile.Keys)
            {
                // Example: pairs (A, p1) and (B, p2) give "A@B" and "p1@p2" once the trailing '@'
                // is cut.
                projectNames += key + SPLIT_CHAR;
                projectPaths += _recentlyFile[key] + SPLIT_CHAR;
            }
            if (projectNames != "")
            {
                projectNames = projectNames.Substring(0, projectNames.Length - 1);
            }
            if (projectPaths != "")
            {
                projectPaths = projectPaths.Substring(0, projectPaths.Length - 1);
            }
            _reader.WriteString(_info.ItemName, _info.SubitemKey, projectNames);
            _reader.WriteString(_info.ItemName, _info.SubitemValue, projectPaths);
        }
        /// <summary>
        /// 增加文档
        /// </summary>
        /// <param name="key">文档名称</param>
        /// <param name="value">文档路径</param>
        public static void AddProject(string key, string value)
        {
            // Null or empty names or paths are ignored without changing the lists.
            if (key == null || key == "" || value == null || value == "")
            {
                return;
            }
            if (!_projectName.Contains(key))
            {
                //没有添加
                if (_projectPath.Count < RECENTLY_CAPACITY)
                {
                    _projectName.Insert(0, key);
                    _projectPath.Insert(0, value);
                }
                else
                {
                    // At capacity the oldest entry, at the end, is dropped, e.g. A,B,C,D,E plus F
                    // gives F,A,B,C,D.
                    _projectName.RemoveAt(_projectName.Count - 1);
                    _projectPath.RemoveAt(_projectPath.Count - 1);
                    _projectName.Insert(0, key);
                    _projectPath.Insert(0, value);
                }
            }
            else
            {
                //已经添加在其它位置
                int index = _projectName.IndexOf(key);
                // A known name moves to the front and takes the new path, so the same name never
                // appears twice.
                _projectName.Remove(key);
                _projectPath.RemoveAt(index);
                _projectName.Insert(0, key);
                _projectPath.Insert(0, value);
            }
            // The dictionary is rebuilt in list order and then stored.
            _recentlyFile.Clear();
            for (int i = 0; i < _projectName.Count; i++)
            {
                _recentlyFile.Add(_projectName[i], _projectPath[i]);
            }
            SaveRecently();
        }
    }
}
