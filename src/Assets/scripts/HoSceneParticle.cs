/*
 * Names one scene particle effect with its int X, Y position, plus a slot for the spawned
 * GameObject.
 */
using UnityEngine;

public class HoSceneParticle
{
    /// <summary>
    /// Has no initializer, so Name stays null until set, and ToString then writes an empty name
    /// element.
    /// </summary>
    private string m_Name;
    private int m_X = 0;
    private int m_Y = 0;

    public GameObject Particle = null;

    public HoSceneParticle()
    {

    }

    /// <summary>
    /// Writes name, x and y with no enclosing element; the Particle object is left out.
    /// </summary>
    public override string ToString()
    {
        string strContent = string.Empty;

        strContent += "<name>" + this.Name + "</name>";
        strContent += "<x>" + this.X.ToString() + "</x>";
        strContent += "<y>" + this.Y.ToString() + "</y>";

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
}
