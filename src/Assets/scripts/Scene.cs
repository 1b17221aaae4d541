using UnityEngine;
using System.IO;

/// <summary>
/// Base for all scenes. Every hook is empty, so a subclass overrides only those it needs.
/// </summary>
public class Scene 
{
	public string name = string.Empty;
	public SCENE_TYPE sceneType = SCENE_TYPE.BACKGROUND;
	public string cheatString = string.Empty;
	public bool completedScene = false;
	
	public bool hasCreatedGameObjects = false;
	public bool hasShownStartDialog = false;
	public bool hasShownStartChat = false;
	public bool hasShownStartMinigame = false;
	public float cheatTouchLength;
	
	/// <summary>
	/// Members take implicit values counting from zero, so inserting one renumbers every member
	/// after it.
	/// </summary>
	public enum SCENE_TYPE
	{ 
		HIDDEN_OBJECT, BACKGROUND, COMICSTRIP, MAP, MINIGAME1, MINIGAME2, MINIGAME3, MINIGAME4, MINIGAME5, MINIGAME6, MINIGAME7, MINIGAME8, MINIGAME9, MINIGAME10
	};
	
	public virtual void Create()
	{
		//override and add load and create methods here
	}
	
	public virtual void CreateSceneGameObjects()
	{
		//override and add create methods for gameobjects here
	}
	
	public virtual void DisableGuiButtons()
	{
		//override and add disable methods for gameobjects here
	}
	
	public virtual void EnableGuiButtons()
	{
		//override and add enable methods for gameobjects here
	}
		
	public virtual void DrawGUI()
	{
		//override and add gui methods here
	}
		
	public virtual void Logic()
	{
		//override and add logic methods here
	}
	
	public virtual void LoadGraphics()
	{
		//override and add addition graphic loading here
	}
	
	public virtual void UnloadGraphics()
	{
		//override and add addition graphic unloading here
	}
	
	/// <summary>
	/// An override's Load must read fields in the same order its Save wrote them.
	/// </summary>
	public virtual void Save(StringWriter sw)
	{
		//override and add save methods here
	}

	public virtual void Load(StringReader sr)
	{
		//override and add load methods here
	}
	
	public virtual void Show()
	{
		//override and add show methods here
	}
	
	public virtual void Hide()
	{
		//override and add hide methods here
	}
}

public class BackgroundScene : Scene
{
	/// <summary>
	/// Resets only the scene type. Name, flags and cheat settings keep their values.
	/// </summary>
	public void Clear()
	{
		sceneType = SCENE_TYPE.BACKGROUND;
	}
}
