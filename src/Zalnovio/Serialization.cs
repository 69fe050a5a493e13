using System.IO;
using System.Xml.Serialization;

namespace Zalnovio
{
    /// <summary>
    /// Reads and writes settings and logs as XML files.
    /// </summary>
    public static class Serialization
    {
        public static T DeSerializeXmlFromFile<T>(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static void SerializeToXmlFile<T>(string fileName, T value)
        {
            // The folder is made first, so a log path such as the default Logs folder need not exist.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName.Replace('\\', Path.DirectorySeparatorChar))));
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }
        }
    }
}
