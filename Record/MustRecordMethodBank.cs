/*
 * Lists the method names whose calls are recorded, with a display label for each. The two arrays
 * are parallel, so _comment[i] labels _methods[i]. Lookups scan linearly with case-sensitive
 * string equality.
 */
namespace BeldeMex.Record
{
    public static class MustRecordMethodBank
    {
        public static bool ifInRecordBank(string name)
        {
            for (int i = 0; i < _methods.Length; i++)
            {
                if (_methods[i] == name)
                    return true;
            }
            return false;
        }

        public static string GetComment(string name)
        {
            for (int i = 0; i < _methods.Length; i++)
            {
                if (_methods[i] == name)
                    return _comment[i];
            }
            // Names not in the list get an empty label.
            return "";
        }

        /// <summary>
        /// Adding a method here needs its label at the same index in _comment.
        /// </summary>
        private static string[] _methods = new string[] { 
            "DrawSavePoint","RegionSavePoint","TextSavePoint"
        };
        private static string[] _comment = new string[] { 
            "路径","填充","文字"
        };
    }
}
