/*
 * Wraps one XmlDocument for a settings-style file whose root element holds named fields, read and
 * written by lower-cased element name. Open loads from a supplied string, else from the file on
 * disk, else from a template. The template must first be built with XmlPresetStart,
 * XmlPresetInsert and XmlPresetEnd, in that order. GetXmlValue picks how to parse a field from the
 * type of its default, SetXmlValue writes into fields that already exist, and Save writes the
 * document back to the file path.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections;
using System.IO;

public class XmlCore
{
    /// <summary>
    /// Path used by Open when no contents string is given, and by Save.
    /// </summary>
    private string fileName = string.Empty;

    /// <summary>
    /// XML text given to the second constructor; when non-empty, Open uses it in preference to the
    /// file.
    /// </summary>
    private string xmlContents = string.Empty;

    /// <summary>
    /// Template built by the XmlPreset methods; Open uses it when there are no contents and no
    /// file.
    /// </summary>
    private string xmlPreset = string.Empty;

    private XmlDocument document = new XmlDocument();

    public XmlCore(string file)
    {
        fileName = file;

        xmlContents = string.Empty;
        xmlPreset = string.Empty;

        // Without a resolver the document does not fetch external DTDs or entities while loading.
        document.XmlResolver = null;
    }

    /// <summary>
    /// Variant whose Open parses the given text instead of reading the file.
    /// </summary>
    public XmlCore(string file, string contents)
    {
        fileName = file;

        xmlContents = contents;
        xmlPreset = string.Empty;

        document.XmlResolver = null;
    }

    public string GetXmlContents()
    {
        if (document != null)
        {
            // ChildNodes[1] is taken as the root element, so the document must start with an XML
            // declaration; with a single top-level node an empty string is returned.
            if (document.ChildNodes != null && document.ChildNodes.Count >= 2)  //0 is xml version
            {
                // Escaped angle brackets are turned back into tags, so '&lt;b&gt;' becomes '<b>'.
                return document.ChildNodes[1].InnerXml.Replace("&lt;/", "</").Replace("&lt;", "<").Replace("&gt;", ">");
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the whole document, declaration included.
    /// </summary>
    public string GetXmlContentsAll()
    {
        if (document != null)
        {
            return document.OuterXml;
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the first element anywhere in the document named fieldName in lower case, parsed to
    /// the type of defaultValue (int, float, string, bool, ArrayList or bool[]). A missing or empty
    /// root, a missing field or a failed parse yields defaultValue. Other types also yield
    /// defaultValue, and a null default throws on GetType.
    /// </summary>
    public object GetXmlValue(string fieldName, object defaultValue)
    {
        XmlNode root = null;
        XmlNode fieldNode = null;

        object newValue = defaultValue;

        root = document.DocumentElement;
        if (root != null)
        {
            if (root.FirstChild != null && root.ChildNodes.Count > 0)
            {
                if (defaultValue.GetType() == typeof(Int32))
                {
                    // The '//' query searches all depths and takes the first match in document
                    // order.
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        try
                        {
                            newValue = Int32.Parse(fieldNode.InnerText.Trim());
                        }
                        catch (Exception)
                        {
                            newValue = defaultValue;
                        }
                    }
                    else
                    {
                        newValue = defaultValue;
                    }
                }
                if (defaultValue.GetType() == typeof(Single))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        try
                        {
                            // Single.Parse uses the current culture, as does the float ToString in
                            // SetXmlValue, so the two agree on the same machine.
                            newValue = Single.Parse(fieldNode.InnerText.Trim());
                        }
                        catch (Exception)
                        {
                            newValue = defaultValue;
                        }
                    }
                    else
                    {
                        newValue = defaultValue;
                    }
                }
                if (defaultValue.GetType() == typeof(String))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        // Strings are returned untrimmed, unlike the parsed types.
                        newValue = fieldNode.InnerText;
                    }
                    else
                    {
                        newValue = defaultValue;
                    }
                }
                if (defaultValue.GetType() == typeof(Boolean))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        try
                        {
                            newValue = Boolean.Parse(fieldNode.InnerText.Trim());
                        }
                        catch (Exception)
                        {
                            newValue = defaultValue;
                        }
                    }
                    else
                    {
                        newValue = defaultValue;
                    }
                }
                if (defaultValue.GetType() == typeof(ArrayList))
                {
                    // Each child element is rebuilt as '<name>inner</name>' text without its
                    // attributes; a missing field returns the default list itself.
                    newValue = new ArrayList();

                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        foreach (XmlNode childNode in fieldNode.ChildNodes)
                        {
                            ((ArrayList)newValue).Add("<" + childNode.Name + ">" + childNode.InnerXml + "</" + childNode.Name + ">");
                        }
                    }
                    else
                    {
                        newValue = defaultValue;
                    }
                }
                if (defaultValue.GetType() == typeof(Boolean[]))
                {
                    // Starts from a copy of the default and parses children by position. For
                    // example, a default of length 3 with only 2 children fills 2 entries;
                    // ChildNodes[2] is then null, and the caught exception keeps the third
                    // default.
                    int upperBound = ((Boolean[])defaultValue).GetUpperBound(0) + 1;
                    newValue = ((Boolean[])defaultValue).Clone();

                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        try
                        {
                            for (int i = 0; i < upperBound; i++)
                            {
                                ((Boolean[])newValue)[i] = Boolean.Parse(fieldNode.ChildNodes[i].InnerText.Trim());
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        newValue = defaultValue;
                    }
                }
            }
            else
            {
                newValue = defaultValue;
            }
        }

        return newValue;
    }

    /// <summary>
    /// Overwrites an existing field, found by lower-cased name, with theValue's text. A missing or
    /// empty root or a missing field leaves the document unchanged, and unsupported types are
    /// ignored. childFieldName names the child elements written for ArrayList and bool[] values.
    /// </summary>
    public void SetXmlValue(string fieldName, object theValue, string childFieldName)
    {
        XmlNode root = document.DocumentElement;
        if (root != null)
        {
            if (root.FirstChild != null && root.ChildNodes.Count > 0)
            {
                XmlNode fieldNode = null;

                if (theValue.GetType() == typeof(Int32))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        fieldNode.InnerText = ((Int32)theValue).ToString();
                    }
                }
                if (theValue.GetType() == typeof(Single))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        fieldNode.InnerText = ((Single)theValue).ToString();
                    }
                }
                if (theValue.GetType() == typeof(String))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        fieldNode.InnerText = (String)theValue;
                    }
                }
                if (theValue.GetType() == typeof(Boolean))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        fieldNode.InnerText = ((Boolean)theValue).ToString();
                    }
                }
                if (theValue.GetType() == typeof(ArrayList))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        string newFieldValue = string.Empty;
                        if (((ArrayList)theValue).Count != 0)
                        {
                            newFieldValue += "\r\n";
                        }
                        foreach (string item in (ArrayList)theValue)
                        {
                            // Items are inserted as raw XML, so each must be well-formed. Items
                            // 'a' and 'b' with child name 'Item' give CRLF, tab, '<item>a</item>',
                            // CRLF, tab, '<item>b</item>', CRLF and two spaces; an empty list
                            // leaves the element empty.
                            newFieldValue += "\t<" + childFieldName.ToLower() + ">" + item + "</" + childFieldName.ToLower() + ">" + "\r\n";
                        }
                        if (((ArrayList)theValue).Count != 0)
                        {
                            newFieldValue += "  ";
                        }
                        fieldNode.InnerXml = newFieldValue;
                    }
                }
                if (theValue.GetType() == typeof(Boolean[]))
                {
                    fieldNode = root.SelectSingleNode("//" + fieldName.ToLower());
                    if (fieldNode != null)
                    {
                        int upperBound = ((Boolean[])theValue).GetUpperBound(0) + 1;
                        string newFieldValue = string.Empty;
                        if (upperBound != 0)
                        {
                            newFieldValue += "\r\n";
                        }
                        foreach (Boolean item in (Boolean[])theValue)
                        {
                            // Booleans are written as 'True' or 'False', which Boolean.Parse in
                            // GetXmlValue reads back.
                            newFieldValue += "\t<" + childFieldName.ToLower() + ">" + item.ToString() + "</" + childFieldName.ToLower() + ">" + "\r\n";
                        }
                        if (upperBound != 0)
                        {
                            newFieldValue += "  ";
                        }
                        fieldNode.InnerXml = newFieldValue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the document with the template; a parse failure is ignored.
    /// </summary>
    public void LoadXmlPreset()
    {
        try
        {
            document.LoadXml(xmlPreset);
        }
        catch (Exception) { }
    }

    public void XmlPresetStart(string RootNode)
    {
        xmlPreset = string.Empty;
        // The template begins with a UTF-16 declaration and the lower-cased root tag; names are
        // lower-cased throughout to match the lookups.
        xmlPreset += "<?xml version=" + '"' + "1.0" + '"' + " encoding=" + '"' + "utf-16" + '"' + "?>" + "\n";
        xmlPreset += "<" + RootNode.ToLower() + ">";
    }

    public void XmlPresetInsert(string fieldName)
    {
        // Adds an empty field element on its own indented line.
        xmlPreset += "\n" + "   <" + fieldName.ToLower() + "></" + fieldName.ToLower() + ">";
    }

    public void XmlPresetEnd(string RootNode)
    {
        xmlPreset += "\n" + "</" + RootNode.ToLower() + ">";
    }

    /// <summary>
    /// Returns false and logs through Debug.Log when the source cannot be read or parsed.
    /// </summary>
    public bool Open()
    {
        bool retValue = false;

        try
        {
            if (xmlContents.Length != 0)
            {
                document.LoadXml(xmlContents);
            }
            else
            {
                // With no contents and no file on disk, the template is loaded, so the XmlPreset
                // methods must have built it beforehand.
                if (File.Exists(fileName) == false)   //neither is loaded, we are writing a file
                {
                    document.LoadXml(xmlPreset);
                }
                else
                {
                    document.Load(fileName);
                }
            }

            retValue = true;
        }
        catch (Exception exc)
        {
            Debug.Log(exc.ToString());   //don't use writelog because same xml file is used for usersdbxml
            retValue = false;
        }

        return retValue;
    }

    /// <summary>
    /// Writes the document to fileName, returning false instead of throwing when writing fails.
    /// </summary>
    public bool Save()
    {
        bool retValue = false;

        try
        {
            document.Save(fileName);
            retValue = true;
        }
        catch (Exception)
        {
            retValue = false;
        }

        return retValue;
    }
}
