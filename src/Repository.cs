/*
 * Holds a typed array of items loaded from a text asset found either under Resources/Files or in
 * an asset bundle, read as XML, JSON, plain lines, a counted binary layout or a subclass's custom
 * format. LoadItemsFromFile picks the reader by SerializationType and replaces _items with its
 * result; GetItems, GetItem and ToString then read that array. Saving writes XML under
 * Assets/Resources/Files by default, or defers to SaveCustom. Subclasses reach the array directly
 * through _items.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Text.Json;
using System.Reflection;

using Beebyte.Obfuscator;

[Skip]
public class Repository<T> {

    protected T[] _items;

    public Repository() {}

    public Repository(T[] items) {
        _items = items;
    }

    /// <summary>
    /// Loads the Resource at filename and deserializes the objects contained in it into type T
    /// </summary>
    /// <param name="filename">Path relative to Assets folder where file resides</param>
    private T[] LoadXML(string filename, RepositoryTypes.FileType fileType, string assetBundleName = "xmlFiles") {
        TextAsset xmlFile = null;

        switch (fileType) {
            case RepositoryTypes.FileType.Text:
                // Resources.Load paths are relative to a Resources folder and omit the extension,
                // so "Rewards" loads Resources/Files/Rewards.xml, the file SaveXML writes for that
                // name.
                filename = string.Format("Files/{0}", filename);
                xmlFile = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
                break;
            case RepositoryTypes.FileType.Bundle:
                xmlFile = AssetBundleManager.GetAssetFromBundle(assetBundleName, filename) as TextAsset;
                break;
        }

        if (xmlFile == null)
        {
            Debug.LogError("unable to load XML from " + filename);
        }
        // The XML root must be the array form XmlSerializer produces for T[], the same shape
        // SaveXML writes.
        XmlSerializer serializer = new XmlSerializer(typeof(T[]));
        StringReader reader = new StringReader(xmlFile.ToString());
        XmlTextReader xmlReader = new XmlTextReader(reader);
        // With no resolver, external DTDs and entities referenced by the file are not fetched.
        xmlReader.XmlResolver = null;
        T[] items = serializer.Deserialize(xmlReader) as T[];
        xmlReader.Close();
        return items;
    }

    private TextAsset LoadAsset(string filename, RepositoryTypes.FileType fileType, string assetBundleName) {
        // Shared by the text, JSON and binary readers; the Resources branch applies the same
        // Files/ prefix as LoadXML.
        if (fileType == RepositoryTypes.FileType.Bundle) {
            return AssetBundleManager.GetAssetFromBundle(assetBundleName, filename) as TextAsset;
        }
        return Resources.Load(string.Format("Files/{0}", filename), typeof(TextAsset)) as TextAsset;
    }

    /// <summary>
    /// One string per line (Repository&lt;string&gt;)
    /// </summary>
    private T[] LoadText(string filename, RepositoryTypes.FileType fileType, string assetBundleName = "xmlFiles") {
        // Splitting on both CR and LF with empty entries removed handles either line ending and
        // drops blank lines, e.g. "a\r\n\r\nb" gives [a, b]. The double cast only succeeds when T
        // is string.
        return (T[])(object)LoadAsset(filename, fileType, assetBundleName).ToString().Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// A JSON array of T, public fields included
    /// </summary>
    private T[] LoadJson(string filename, RepositoryTypes.FileType fileType, string assetBundleName = "xmlFiles") {
        // System.Text.Json skips fields by default, so IncludeFields is what lets the public
        // fields of T be filled.
        return JsonSerializer.Deserialize<T[]>(LoadAsset(filename, fileType, assetBundleName).ToString(), new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// As BinaryWriter writes them: an Int32 count, then per item the string (Repository&lt;string&gt;) or the
    /// public fields in declaration order (string, bool, int; an enum as Int32)
    /// </summary>
    private T[] LoadBinary(string filename, RepositoryTypes.FileType fileType, string assetBundleName = "xmlFiles") {
        BinaryReader reader = new BinaryReader(new MemoryStream(LoadAsset(filename, fileType, assetBundleName).bytes));
        // The leading Int32 sizes the array; a file whose count is 2 yields exactly two items,
        // read in order.
        T[] items = new T[reader.ReadInt32()];
        for (int i = 0; i < items.Length; i++) {
            // T needs a public parameterless constructor unless it is string; for string the field
            // loop finds no public instance fields, so only the one string is read.
            object item = typeof(T) == typeof(string) ? reader.ReadString() : System.Activator.CreateInstance(typeof(T));
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                // Each field consumes exactly its own bytes: a length-prefixed string, a one-byte
                // bool or a four-byte Int32 for every other type, so the file must follow the
                // field order or every later value shifts.
                field.SetValue(item, field.FieldType == typeof(string) ? reader.ReadString() : field.FieldType == typeof(bool) ? (object)reader.ReadBoolean() : reader.ReadInt32());
            }
            // item is held as object so that, for a struct T, SetValue changes the boxed copy that
            // is then unboxed here.
            items[i] = (T)item;
        }
        return items;
    }

    /// <summary>
    /// Saves the current item list in the repository as an XML to filename
    /// </summary>
    /// <param name="filename">Path relative to Assets folder where file will be saved</param>
    private void SaveXML(string filename, T[] items, string path = "Assets/Resources/Files/") {
        // E.g. filename "Rewards" with the default path becomes
        // Assets/Resources/Files/Rewards.xml; the extension is always appended.
        filename = string.Format("{0}{1}{2}", path, filename, ".xml");
        
        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
        xmlWriterSettings.Indent = true;
        xmlWriterSettings.NewLineOnAttributes = false;
        
        // Encoding without BOM
        xmlWriterSettings.Encoding = new UTF8Encoding(false);
        
        XmlWriter writer = XmlWriter.Create(filename, xmlWriterSettings);

        XmlSerializer serializer = new XmlSerializer(typeof(T[]));
        serializer.Serialize(writer, items);

        writer.Close();
    }

    /// <summary>
    /// Returns null here, so a subclass must override it before Custom loading yields any items.
    /// </summary>
    protected virtual T[] LoadCustom(string filename, RepositoryTypes.FileType fileType, string assetBundleName = "") {
        return null;
    }

    protected virtual void SaveCustom(string filename, T[] _items, string path = "Assets/Resources/Files/") {

    }

    /// <summary>
    /// Leaves the bundle name to each reader's default; a SerializationType with no case leaves
    /// _items as it was.
    /// </summary>
    public virtual void LoadItemsFromFile(string filename, RepositoryTypes.FileType fileType, RepositoryTypes.SerializationType serializationType = RepositoryTypes.SerializationType.XML) {
        switch (serializationType) {
            case RepositoryTypes.SerializationType.XML:
                _items = LoadXML(filename, fileType);
                break;
            case RepositoryTypes.SerializationType.Custom:
                _items = LoadCustom(filename, fileType);
                break;
            case RepositoryTypes.SerializationType.Text:
                _items = LoadText(filename, fileType);
                break;
            case RepositoryTypes.SerializationType.Json:
                _items = LoadJson(filename, fileType);
                break;
            case RepositoryTypes.SerializationType.Binary:
                _items = LoadBinary(filename, fileType);
                break;
        }
    }

    /// <summary>
    /// Same dispatch, but passes assetBundleName on to every reader.
    /// </summary>
    public virtual void LoadItemsFromFile(string filename, RepositoryTypes.FileType fileType, RepositoryTypes.SerializationType serializationType, string assetBundleName) {
        switch (serializationType) {
            case RepositoryTypes.SerializationType.XML:
                _items = LoadXML(filename, fileType, assetBundleName);
                break;
            case RepositoryTypes.SerializationType.Custom:
                _items = LoadCustom(filename, fileType, assetBundleName);
                break;
            case RepositoryTypes.SerializationType.Text:
                _items = LoadText(filename, fileType, assetBundleName);
                break;
            case RepositoryTypes.SerializationType.Json:
                _items = LoadJson(filename, fileType, assetBundleName);
                break;
            case RepositoryTypes.SerializationType.Binary:
                _items = LoadBinary(filename, fileType, assetBundleName);
                break;
        }
    }

    /// <summary>
    /// Only XML and Custom can be written; any other SerializationType writes nothing.
    /// </summary>
    public void SaveItemsToFile(string filename, RepositoryTypes.SerializationType serializationType) {
        switch (serializationType) {
            case RepositoryTypes.SerializationType.XML:
                SaveXML(filename, this._items);
                break;
            case RepositoryTypes.SerializationType.Custom:
                SaveCustom(filename, this._items);
                break;
        }
    }

    public void SaveItemsToFile(T[] itemArray, string filename, RepositoryTypes.SerializationType serializationType) {
        switch (serializationType) {
            case RepositoryTypes.SerializationType.XML:
                SaveXML(filename, itemArray);
                break;
            case RepositoryTypes.SerializationType.Custom:
                SaveCustom(filename, itemArray);
                break;
        }
    }
    /// <summary>
    /// filePath replaces the default directory and must end with a separator, since SaveXML joins
    /// it to filename without one.
    /// </summary>
    public void SaveItemsToFile(T[] itemArray, string filename, string filePath, RepositoryTypes.SerializationType serializationType) {
        switch (serializationType) {
            case RepositoryTypes.SerializationType.XML:
                SaveXML(filename, itemArray, filePath);
                break;
            case RepositoryTypes.SerializationType.Custom:
                SaveCustom(filename, itemArray, filePath);
                break;
        }
    }

    public T[] GetItems() {
        return _items;
    }

    /// <summary>
    /// Throws IndexOutOfRangeException for an index outside 0 to length minus one.
    /// </summary>
    public T GetItem(int index) {
        return _items[index];
    }
	
	public override string ToString()
	{
		StringBuilder ret = new StringBuilder();
		// One line per item, using each item's own ToString.
		for (int i = 0; i < this._items.Length; i++)
		{
			ret.AppendLine(_items[i].ToString());
		}
		return ret.ToString();
	}
    
}
