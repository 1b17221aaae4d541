/*
 * Loads a language-specific text resource into a table of entries keyed by upper-case ID and
 * returns entry text by ID. The constructor reads the file at once, and each entry is a '[ID]'
 * line followed by text lines up to the next line beginning with '['.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextCore
{
    private Hashtable textList;
    private string fileName = string.Empty;

    public TextCore(string theFileName)
    {
        textList = new Hashtable();

        fileName = theFileName;

        ReadFile();
    }

    public void ReadFile()
    {
        string[] lines = null;

        string foundLine = string.Empty;

        // The resource path is 'Data/text/' plus the language folder plus fileName, and the text
        // is split on CRLF only.
        lines = ((TextAsset)Resources.Load("Data/text/" + Globals.GetLanguageFolder() + fileName)).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);

        for (int i = 0; i < lines.GetUpperBound(0); )
        {
            TextCoreItem textItem = new TextCoreItem();

            foundLine = lines[i];

            // Drops the first and last characters, so '[Hello]' gives the ID 'HELLO'.
            textItem.ID = foundLine.Substring(1, foundLine.Length - 2).ToUpper();

            i++;
            foundLine = lines[i];
            while (foundLine.StartsWith("[") == false)
            {
                if (textItem.text != string.Empty)
                {
                    // Lines of one entry are joined with CRLF; trailing line breaks are trimmed
                    // below.
                    textItem.text += "\r\n";
                }
                textItem.text += foundLine;

                i++;
                if (i > lines.GetUpperBound(0))   //end of file, quit out of reading file
                {
                    foundLine = string.Empty;
                    break;
                }
                else
                {
                    foundLine = lines[i];
                }
            }

            while (textItem.text.EndsWith("\r") == true || textItem.text.EndsWith("\n") == true)
            {
                textItem.text = textItem.text.Remove(textItem.text.Length - 1);
            }

            // Hashtable.Add throws on a repeated ID, so each ID must appear once per file.
            textList.Add(textItem.ID, textItem);
        }
    }

    public string GetText(string ID)
    {
        TextCoreItem textItem = null;

        // Lookup ignores case through upper-casing; an unknown ID returns an empty string.
        textItem = (TextCoreItem)textList[ID.ToUpper()];
        if (textItem != null)
        {
            //Replace is needed to compensate for Unity bug
            return textItem.text.Replace("{", "[").Replace("}", "]");
        }
        return string.Empty;
    }
}

public class TextCoreItem
{
    public string ID = string.Empty;
    public string text = string.Empty;
}
