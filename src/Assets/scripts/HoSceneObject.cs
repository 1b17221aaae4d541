/*
 * Describes one hidden-object scene as loaded settings: its name, scene type, background music
 * name, sky name with scroll direction and speed, and a list of scene particles. Every value has a
 * default. An unfilled object is therefore a normal scene with a left-moving sky at speed 0 and no
 * particles.
 */
using System.Collections.Generic;

public class HoSceneObject
{
    /// <summary>
    /// HoSceneUI checks for two of these. In split scenes, hints may target any remaining object.
    /// In darktreasurecave scenes, hints wait until the cave is lit.
    /// </summary>
    public enum SCENE_TYPE
    {
        normal,
        split,
        darktreasurecave,
        shadow,
        place,
        riddle
    }

    public enum SKY_DIRECTION
    {
        left,
        right
    }

    private SCENE_TYPE m_SceneType = SCENE_TYPE.normal;
    private SKY_DIRECTION m_SkyDirection = SKY_DIRECTION.left;
    private int m_SkySpeed = 0;

    private string m_Name = string.Empty;
    private string m_EnvironmentMusic = string.Empty;
    private string m_Sky = string.Empty;
    /// <summary>
    /// Starts as an empty list; the setter swaps in another list rather than copying items.
    /// </summary>
    private List<HoSceneParticle> m_Particles = new List<HoSceneParticle>();

    public HoSceneObject()
    {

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

    public SCENE_TYPE SceneType
    {
        get
        {
            return this.m_SceneType;
        }
        set
        {
            this.m_SceneType = value;
        }
    }

    public string EnvironmentMusic
    {
        get
        {
            return this.m_EnvironmentMusic;
        }
        set
        {
            this.m_EnvironmentMusic = value;
        }
    }

    public string Sky
    {
        get
        {
            return this.m_Sky;
        }
        set
        {
            this.m_Sky = value;
        }
    }

    public SKY_DIRECTION SkyDirection
    {
        get
        {
            return this.m_SkyDirection;
        }
        set
        {
            this.m_SkyDirection = value;
        }
    }

    public int SkySpeed
    {
        get
        {
            return this.m_SkySpeed;
        }
        set
        {
            this.m_SkySpeed = value;
        }
    }

    public List<HoSceneParticle> Particles
    {
        get
        {
            return this.m_Particles;
        }
        set
        {
            this.m_Particles = value;
        }
    }
}
