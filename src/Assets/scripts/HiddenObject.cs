/*
 * Holds one findable object in a hidden-object scene: its text fields, a required flag and the
 * list of HiddenObjectPart pieces to be found. The counting methods walk Parts and read each
 * part's foundObject and foundParticleEffectInUse flags, which other code sets as parts are found.
 * ToString writes the fields as tag-wrapped text in a fixed order, then appends each part's own
 * ToString output inside a parts element.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class HiddenObject
{
    private string m_Name = string.Empty;
    private string m_GroupID = string.Empty;
    private string m_Description = string.Empty;
    private string m_OneItemLeftText = string.Empty;
    private bool m_IsRequired = false;
    private string m_Riddle = string.Empty;
    private List<HiddenObjectPart> m_Parts = new List<HiddenObjectPart>();

    public float textX = 0;
    public float textY = 0;

    public GameObject goText = null;

    public int splitScreen = 0;

    public HiddenObject()
    {

    }

    /// <summary>
    /// Resets each part before emptying the list, so part objects still referenced elsewhere also
    /// lose their parent link and found flags.
    /// </summary>
    public void Clear()
    {
        this.Name = string.Empty;
        this.GroupID = string.Empty;
        this.Description = string.Empty;
        this.OneItemLeftText = string.Empty;
        this.IsRequired = false;
        this.Riddle = string.Empty;
        foreach (HiddenObjectPart hiddenObjectPart in this.Parts)
        {
            hiddenObjectPart.Clear();
        }
        this.Parts.Clear();
    }

    /// <summary>
    /// Counts parts whose foundObject is false; an empty Parts list gives 0.
    /// </summary>
    public int GetNotFoundObjectCount()
    {
        int count = 0;
        foreach (HiddenObjectPart hop in this.Parts)
        {
            if (!hop.foundObject)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Also skips parts whose found effect is in use, so a part counts only when neither flag is
    /// set. Example: three parts, one found and one with its effect in use, gives 1.
    /// </summary>
    public int GetNotFoundObjectAndNotFoundParticleCount()
    {
        int count = 0;
        foreach (HiddenObjectPart hop in this.Parts)
        {
            if (!hop.foundObject && !hop.foundParticleEffectInUse)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// IsRequired is lowercased, so it is written as true or false.
    /// </summary>
    public override string ToString()
    {
        string strContent = string.Empty;

        strContent += "<name>" + this.Name + "</name>";
        strContent += "<groupid>" + this.GroupID + "</groupid>";
        strContent += "<description>" + this.Description + "</description>";
        strContent += "<oneitemlefttext>" + this.OneItemLeftText + "</oneitemlefttext>";
        strContent += "<isrequired>" + this.IsRequired.ToString().ToLower() + "</isrequired>";
        strContent += "<riddle>" + this.Riddle + "</riddle>";
        strContent += "<parts>";

        foreach (HiddenObjectPart hop in this.Parts)
        {
            strContent += hop.ToString();
        }

        strContent += "</parts>";
        return strContent;
    }

    public string Name
    {
        get
        {
            return this.m_Name;
        }
        set
        {
            this.m_Name = value;
        }
    }

    public string GroupID
    {
        get
        {
            return this.m_GroupID;
        }
        set
        {
            this.m_GroupID = value;
        }
    }

    public string Description
    {
        get
        {
            return this.m_Description;
        }
        set
        {
            this.m_Description = value;
        }
    }

    public string OneItemLeftText
    {
        get
        {
            return this.m_OneItemLeftText;
        }
        set
        {
            this.m_OneItemLeftText = value;
        }
    }

    public bool IsRequired
    {
        get
        {
            return this.m_IsRequired;
        }
        set
        {
            this.m_IsRequired = value;
        }
    }

    public string Riddle
    {
        get
        {
            return this.m_Riddle;
        }
        set
        {
            this.m_Riddle = value;
        }
    }

    /// <summary>
    /// The setter replaces the list object itself; Clear and the counters then work on whatever
    /// list was set.
    /// </summary>
    public List<HiddenObjectPart> Parts
    {
        get
        {
            return this.m_Parts;
        }
        set
        {
            this.m_Parts = value;
        }
    }
}
