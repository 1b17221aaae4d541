/*
 * Holds one piece of a HiddenObject: its name, dialog and scene-to-open text, draw layer, int
 * position, and two int rectangles for a full image and a mask, plus runtime GameObjects and found
 * flags set by scene code. Clear resets only the parent link, text fields, layer, mask flag, X, Y
 * and the two found flags. It leaves the full and mask rectangles, float and icon positions,
 * splitScreen and GameObject references as they were. ToString emits one part element with every
 * stored field in a fixed tag order; HiddenObject.ToString wraps several of these.
 */
using System;

using UnityEngine;

public class HiddenObjectPart
{
    /// <summary>
    /// Back reference to the owning object; Clear sets it to null.
    /// </summary>
    public HiddenObject parentObject;

    /// <summary>
    /// Primary sort key in CompareHiddenObjectPart, with Name breaking ties.
    /// </summary>
    private int m_Layer = 0;
    private bool m_HasPartialMask = false;

    /// <summary>
    /// Runtime objects for the part and its icon; neither Clear nor ToString touches them.
    /// </summary>
    public GameObject goHop = null;
    public GameObject goHopIcon = null;
    /// <summary>
    /// Set once the part is found; HiddenObject's counting methods read it together with
    /// foundParticleEffectInUse.
    /// </summary>
    public bool foundObject = false;
    /// <summary>
    /// Marks a part whose found effect is in use; GetNotFoundObjectAndNotFoundParticleCount leaves
    /// such parts out.
    /// </summary>
    public bool foundParticleEffectInUse = false;
    public int splitScreen = 0;
    public bool iconModeFindable = false;

    private string m_Name = string.Empty;
    private string m_ShowDialog = string.Empty;
    private string m_IfFoundOpenScene = string.Empty;

    /// <summary>
    /// Starts at -1 for a position not yet set, but Clear writes 0. A cleared part therefore looks
    /// the same as one placed at 0,0.
    /// </summary>
    private int m_X = -1;
    private int m_Y = -1;

    /// <summary>
    /// Full-image rectangle: start point, size and offset, each -1 until assigned. ToString writes
    /// them under the fullsx to fulloffsety tags, and Clear leaves them unchanged.
    /// </summary>
    private int m_FullSX = -1;
    private int m_FullSY = -1;
    private int m_FullWidth = -1;
    private int m_FullHeight = -1;
    private int m_FullOffsetX = -1;
    private int m_FullOffsetY = -1;

    /// <summary>
    /// Mask rectangle in the same layout as the full-image fields. It is also -1 until assigned and
    /// is kept by Clear.
    /// </summary>
    private int m_MaskSX = -1;
    private int m_MaskSY = -1;
    private int m_MaskWidth = -1;
    private int m_MaskHeight = -1;
    private int m_MaskOffsetX = -1;
    private int m_MaskOffsetY = -1;

    /// <summary>
    /// Float position kept apart from the int X and Y; neither ToString nor Clear uses it.
    /// </summary>
    public float positionX = 0;
    public float positionY = 0;
    public float positionZ = 0;

    public Vector3 iconModePosition = Vector3.zero;

    public HiddenObjectPart()
    {

    }

    /// <summary>
    /// Example: a part at X 120, Y 40 with foundObject true ends at X 0, Y 0 and found false, while
    /// FullWidth and MaskWidth keep their values.
    /// </summary>
    public void Clear()
    {
        this.parentObject = null;
        this.Name = string.Empty;
        this.ShowDialog = string.Empty;
        this.IfFoundOpenScene = string.Empty;
        this.Layer = 0;
        this.HasPartialMask = false;
        this.X = 0;
        this.Y = 0;
        this.foundObject = false;
        this.foundParticleEffectInUse = false;
    }

    /// <summary>
    /// Builds one string with no separators or escaping. Booleans are lowercased, and ints use
    /// plain ToString, so unset rectangle fields appear as -1.
    /// </summary>
    public override string ToString()
    {
        string strContent = string.Empty;

        strContent += "<part>";

        strContent += "<name>" + this.Name + "</name>";
        strContent += "<showdialog>" + this.ShowDialog + "</showdialog>";
        strContent += "<iffoundopenscene>" + this.IfFoundOpenScene + "</iffoundopenscene>";
        strContent += "<layer>" + this.Layer.ToString() + "</layer>";
        strContent += "<haspartialmask>" + this.HasPartialMask.ToString().ToLower() + "</haspartialmask>";

        strContent += "<x>" + this.X.ToString() + "</x>";
        strContent += "<y>" + this.Y.ToString() + "</y>";
        strContent += "<fullsx>" + this.FullSX.ToString() + "</fullsx>";
        strContent += "<fullsy>" + this.FullSY.ToString() + "</fullsy>";
        strContent += "<fullwidth>" + this.FullWidth.ToString() + "</fullwidth>";
        strContent += "<fullheight>" + this.FullHeight.ToString() + "</fullheight>";
        strContent += "<fulloffsetx>" + this.FullOffsetX.ToString() + "</fulloffsetx>";
        strContent += "<fulloffsety>" + this.FullOffsetY.ToString() + "</fulloffsety>";

        strContent += "<masksx>" + this.MaskSX.ToString() + "</masksx>";
        strContent += "<masksy>" + this.MaskSY.ToString() + "</masksy>";
        strContent += "<maskwidth>" + this.MaskWidth.ToString() + "</maskwidth>";
        strContent += "<maskheight>" + this.MaskHeight.ToString() + "</maskheight>";
        strContent += "<maskoffsetx>" + this.MaskOffsetX.ToString() + "</maskoffsetx>";
        strContent += "<maskoffsety>" + this.MaskOffsetY.ToString() + "</maskoffsety>";

        strContent += "</part>";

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

    public string ShowDialog
    {
        get
        {
            return this.m_ShowDialog;
        }
        set
        {
            this.m_ShowDialog = value;
        }
    }

    public string IfFoundOpenScene
    {
        get
        {
            return this.m_IfFoundOpenScene;
        }
        set
        {
            this.m_IfFoundOpenScene = value;
        }
    }

    public int Layer
    {
        get
        {
            return this.m_Layer;
        }
        set
        {
            this.m_Layer = value;
        }
    }

    public bool HasPartialMask
    {
        get
        {
            return this.m_HasPartialMask;
        }
        set
        {
            this.m_HasPartialMask = value;
        }
    }

    public int X
    {
        get
        {
            return this.m_X;
        }
        set
        {
            this.m_X = value;
        }
    }

    public int Y
    {
        get
        {
            return this.m_Y;
        }
        set
        {
            this.m_Y = value;
        }
    }

    public int FullSX
    {
        get
        {
            return this.m_FullSX;
        }
        set
        {
            this.m_FullSX = value;
        }
    }

    public int FullSY
    {
        get
        {
            return this.m_FullSY;
        }
        set
        {
            this.m_FullSY = value;
        }
    }

    public int FullWidth
    {
        get
        {
            return this.m_FullWidth;
        }
        set
        {
            this.m_FullWidth = value;
        }
    }

    public int FullHeight
    {
        get
        {
            return this.m_FullHeight;
        }
        set
        {
            this.m_FullHeight = value;
        }
    }

    public int FullOffsetX
    {
        get
        {
            return this.m_FullOffsetX;
        }
        set
        {
            this.m_FullOffsetX = value;
        }
    }

    public int FullOffsetY
    {
        get
        {
            return this.m_FullOffsetY;
        }
        set
        {
            this.m_FullOffsetY = value;
        }
    }

    public int MaskSX
    {
        get
        {
            return this.m_MaskSX;
        }
        set
        {
            this.m_MaskSX = value;
        }
    }

    public int MaskSY
    {
        get
        {
            return this.m_MaskSY;
        }
        set
        {
            this.m_MaskSY = value;
        }
    }

    public int MaskWidth
    {
        get
        {
            return this.m_MaskWidth;
        }
        set
        {
            this.m_MaskWidth = value;
        }
    }

    public int MaskHeight
    {
        get
        {
            return this.m_MaskHeight;
        }
        set
        {
            this.m_MaskHeight = value;
        }
    }

    public int MaskOffsetX
    {
        get
        {
            return this.m_MaskOffsetX;
        }
        set
        {
            this.m_MaskOffsetX = value;
        }
    }

    public int MaskOffsetY
    {
        get
        {
            return this.m_MaskOffsetY;
        }
        set
        {
            this.m_MaskOffsetY = value;
        }
    }
}
