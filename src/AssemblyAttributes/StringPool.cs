using System.Configuration;

namespace AssemblyAttributes
{
    /// <summary>
    /// The program's strings by id: the appSettings entry whose key is the id, else the id's digits.
    /// </summary>
    public static class StringPool
    {
        public static string GetPooledString(int id)
        {
            string key = id.ToString();
            return ConfigurationManager.AppSettings[key] ?? key;
        }
    }
}
