/*
 * Gives derived classes XML persistence through XmlSerializer: an instance writes itself to a file
 * or string using its runtime type, and the static loaders rebuild a T from a file or string.
 * LoadFromFile reads the whole file as text and passes it to FromXml, so both share its error
 * handling.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Torritix.AMTPlugin.Utils.XML
{
    public abstract class XmlSerialized
    {
        public void SaveToFile(string path)
        {
            var serializer = new XmlSerializer(this.GetType());
            // File.Create overwrites any existing file at path.
            using (FileStream fs = File.Create(path))
            {
                serializer.Serialize(fs, this);
                fs.Flush();
                fs.Close();
            }
        }

        public string ToXml()
        {
            string data = string.Empty;
            var serializer = new XmlSerializer(this.GetType());
            using (MemoryStream ms = new MemoryStream())
            using (StreamReader sr = new StreamReader(ms))
            {
                serializer.Serialize(ms, this);
                ms.Flush();
                // Rewinds so the reader starts at the first serialized byte instead of the end.
                ms.Position = 0;
                data = sr.ReadToEnd();
                sr.Close();
                ms.Close();
            }
            return data;
        }

        public static T LoadFromFile<T>(string path) where T : XmlSerialized
        {
            var data = File.ReadAllText(path);
            return FromXml<T>(data);
        }

        public static T FromXml<T>(string data) where T : XmlSerialized
        {
            var serializer = new XmlSerializer(typeof(T));
            using (StreamWriter sw = new StreamWriter(new MemoryStream()))
            {
                sw.Write(data);
                sw.Flush();
                sw.BaseStream.Position = 0;
                try
                {
                    return serializer.Deserialize(sw.BaseStream) as T;
                }
                catch (Exception e)
                {
                    // XmlSerializer wraps parse failures in an InvalidOperationException; callers
                    // get the inner XmlException directly, and other failures are rethrown
                    // unchanged.
                    if (e.InnerException is XmlException)
                        throw e.InnerException;

                    throw;
                }
            }
        }
    }
}
