using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Phase.NET.Base;

namespace CodeUtils
{
	/// <summary>
	/// Reads and writes objects as XML files with the XmlSerializer
	/// </summary>
	public static class XmlUtils
	{
		/// <summary>
		/// Reads an object of type T from an XML file
		/// </summary>
		/// <param name="_filename">file to read</param>
		/// <param name="_obj">the read object, default(T) if reading failed</param>
		/// <returns>true if the object was read</returns>
		public static bool Deserialize<T>(string _filename, out T _obj)
		{
			// Set first so _obj is default(T) on every failure path.
			_obj = default(T);
			try
			{
				using (XmlReader reader = XmlReader.Create(_filename))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(T));
					_obj = (T)serializer.Deserialize(reader);
				}
			}
			catch (Exception e)
			{
				// Every exception is logged and turned into false; nothing propagates.
				BLLog.Error("XmlUtils.Deserialize: could not read " + _filename + " (" + e.Message + ")");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes an object of type T to an XML file; the file is created anew
		/// </summary>
		/// <param name="_filename">file to write</param>
		/// <param name="_obj">object to write</param>
		/// <returns>true if the object was written</returns>
		public static bool Serialize<T>(string _filename, T _obj)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			try
			{
				// XmlWriter.Create overwrites an existing file. If writing fails, a partial file
				// may remain, but using still closes it.
				using (XmlWriter writer = XmlWriter.Create(_filename, settings))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(T));
					serializer.Serialize(writer, _obj);
				}
			}
			catch (Exception e)
			{
				BLLog.Error("XmlUtils.Serialize: could not write " + _filename + " (" + e.Message + ")");
				return false;
			}
			return true;
		}
	}
}
