/*
 * Saves objects to files or strings as XML or BinaryFormatter output and reads them back, for
 * callers that want a success flag or null rather than exceptions. The two file methods share one
 * flag that picks the format, and the four named wrappers at the end only fix that flag. Every
 * core method catches any exception, logs it through the Debugger alias and returns false, an
 * empty string or null. XML is always written indented, in UTF-8 and without the default xsi and
 * xsd namespace declarations.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Debug = UnityUtilities.Debugger;

namespace Assets.Game.Util
{
    public static class SerializerHelper
    {
        public static bool Serialize(object o, string path, bool isBinaryFile)
        {
            bool isSuccess = false;
            try
            {
                // Creates the target folder first, so a save into a folder that does not exist yet
                // succeeds instead of throwing.
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                }

                if (isBinaryFile)
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // FileMode.Create truncates an existing file, so each save replaces the
                    // previous content entirely rather than appending to it.
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                    {
                        formatter.Serialize(fs, o);
                        isSuccess = true;
                    }
                }
                else {                                           
                    // The serializer is built from the runtime type of o, so a derived instance is
                    // written with its own members; a null o throws here, and the method then
                    // returns false.
                    XmlSerializer serializer = new XmlSerializer(o.GetType());
                    using (XmlTextWriter xmlTextWriter = new XmlTextWriter(path, Encoding.UTF8))
                    {
                        xmlTextWriter.Formatting = Formatting.Indented;

                        var xsn = new XmlSerializerNamespaces();
                        // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                        // adding the xsi and xsd declarations to the root element.
                        xsn.Add(string.Empty, string.Empty);

                        serializer.Serialize(xmlTextWriter, o , xsn);
                        isSuccess = true;
                    }
                }
                               

            }
            catch (Exception err)
            {
                Debug.Error("Serialize {0} found error {1}", o, err);
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Produces the same indented UTF-8 XML as the file overload but returns it as text; on any
        /// failure, including a null o, it returns an empty string.
        /// </summary>
        public static string Serialize(object o)
        {
            string ret = string.Empty;
            try
            {
                XmlSerializer serializer = new XmlSerializer(o.GetType());
                using (MemoryStream ms = new MemoryStream())
                {
                    using (XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, Encoding.UTF8))
                    {
                        xmlTextWriter.Formatting = Formatting.Indented;

                        var xsn = new XmlSerializerNamespaces();
                        xsn.Add(string.Empty, string.Empty);

                        serializer.Serialize(xmlTextWriter, o, xsn);
                        // The stream is rewound after writing so that the reader below starts at
                        // the first byte the serializer wrote.
                        ms.Seek(0, SeekOrigin.Begin);

                        using (StreamReader sr = new StreamReader(ms))
                        {
                            ret = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Debug.Error("Serialize {0} found error {1}", o, err);
                ret = string.Empty;
            }
            return ret;
        }

        public static object Deserialize(Type t, string path,bool isBinaryFile)
        {
            object result = null;
            try
            {
                // A missing folder or file is not treated as an error: the method returns null
                // without logging, so the result alone does not tell a missing file from a failed
                // read.
                if (!Directory.Exists(Path.GetDirectoryName(path))||!File.Exists(path)) return result;

                if (!isBinaryFile)
                {
                    XmlSerializer serializer = new XmlSerializer(t);
                    using (XmlTextReader xmlTextReader = new XmlTextReader(path))
                    {
                        // With Prohibit, any DOCTYPE in the file makes the reader throw, which is
                        // caught below and yields null; the null resolver stops the reader from
                        // fetching external resources.
                        xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                        xmlTextReader.XmlResolver = null;
                        result = serializer.Deserialize(xmlTextReader);
                    }
                }
                else
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        // BinaryFormatter rebuilds the object from the type information stored in
                        // the stream, and the caller casts the returned object.
                        result = formatter.Deserialize(fs);
                    }
                }

            }
            catch (Exception err)
            {
                Debug.Error("Deserialize {0} found error {1}", t, err);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Reads XML text such as the string Serialize overload produces by encoding it back to
        /// UTF-8 bytes for XmlSerializer; null, empty or malformed input is logged and yields null.
        /// </summary>
        public static object Deserialize(Type t, String xml)
        {
            object result = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(t);
                using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
                {
                    result = serializer.Deserialize(ms);
                }
            }
            catch (Exception err)
            {
                Debug.Error("Deserialize {0} found error {1}", t, err);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// For serialize Xml Text File
        /// </summary>
        /// <param name="o"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool XmlSerialize(object o, string path)
        {
            return Serialize(o, path, false);
        }

        /// <summary>
        /// For serialize Xml Text File
        /// </summary>
        /// <param name="t"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static object XmlDeserialize(Type t, string path)
        {
            return Deserialize(t, path,false);
        }

        /// <summary>
        /// For serialize Binary File.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool BinarySerialize(object o, string path)
        {
            // Goes through the same folder creation and error handling as the XML save; only the
            // format flag differs.
            return Serialize(o, path, true);
        }

        /// <summary>
        /// For serialize Binary File.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static object BinaryDeserialize(Type t, string path)
        {
            return Deserialize(t, path, true);
        }
     
    }

}
