using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SsSettings
{
	/// <summary>
	/// A settings value as the settings classes store it: written as an element holding a Value
	/// element.
	/// </summary>
	public class SsType<T>
	{
		public T	Value;
	}

	public static class XmlSettings
	{
		public static string ReadAllText(string path)
		{
			return File.ReadAllText(path);
		}
		/// <summary>
		/// The child element name of node as a T, or null when node has no such element. Where
		/// itemName is given, T is a list read from that element's children named itemName.
		/// </summary>
		public static dynamic ParseType<T>(XmlNode node, string name, string itemName)
		{
			return parse(node.SelectSingleNode(name), typeof(T), itemName);
		}
		/// <summary>
		/// The child element name of node as an SsType, or null when node has no such element.
		/// </summary>
		public static SsType<T> ParseSsType<T>(XmlNode node, string name, string itemName)
		{
			SsType<T>	result		= null;
			XmlNode		element		= node.SelectSingleNode(name);
			if(element != null)
			{
				result				= new SsType<T>();
				result.Value		= ParseType<T>(element, "Value", itemName);
			}
			return result;
		}
		static object parse(XmlNode element, Type type, string itemName)
		{
			object	result		= null;
			if(element != null)
			{
				if(itemName != null)
				{
					IList	list	= (IList)Activator.CreateInstance(type);
					foreach(XmlNode item in element.SelectNodes(itemName))
					{
						list.Add(parse(item, type.GetGenericArguments()[0], null));
					}
					result			= list;
				}
				else if(type.IsEnum)
				{
					result			= Enum.Parse(type, element.InnerText);
				}
				else
				{
					result			= Convert.ChangeType(element.InnerText, type, CultureInfo.InvariantCulture);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Settings kept as XML in one file: Data is read from the file when the settings are made,
	/// or is new where there is no file yet, and Write stores it in the file.
	/// </summary>
	public class XmlSettings<T> where T : new()
	{
		public T		Data;
		public string	FileName;

		public XmlSettings(string file_name)
		{
			this.FileName		= file_name;
			this.Data			= new T();
			if(File.Exists(file_name))
			{
				XmlSerializer	serializer	= new XmlSerializer(typeof(T));
				this.Data		= (T)serializer.Deserialize(new StringReader(this.ReadText(file_name)));
			}
		}
		public bool Write()
		{
			StringWriter	text		= new StringWriter();
			using(XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
			{
				new XmlSerializer(typeof(T)).Serialize(writer, this.Data);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(this.FileName));
			this.WriteText(this.FileName, text.ToString());
			return true;
		}
		protected virtual string ReadText(string file_name)
		{
			return XmlSettings.ReadAllText(file_name);
		}
		protected virtual void WriteText(string file_name, string text)
		{
			File.WriteAllText(file_name, text);
		}
	}
}
