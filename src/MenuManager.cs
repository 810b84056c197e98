/*
 * Maps UI button callbacks to scene loads by name through Application.LoadLevel, each loadLevelN
 * loading one fixed scene. The numbering does not follow the scene names (loadLevel2 loads "level
 * 1-1", loadLevel5 loads "level 01"), and it differs from levelSelectionManager, where Level2
 * loads "level 01". No unlock check is made, so any scene loads regardless of saved progress.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	/// <summary>
	/// Lowercase start does not match Unity's Start message, so it runs only if called explicitly.
	/// </summary>
	public void start ()
	{
		
	}
	
	public void loadLevel1 ()
	{
		Application.LoadLevel ("level 1");
	}
	
	public void loadLevel2 ()
	{
		Application.LoadLevel ("level 1-1");
	}
	
	public void loadLevel3 ()
	{
		Application.LoadLevel ("level 2");		
	}
	
	public void loadLevel4 ()
	{
		Application.LoadLevel ("level 3");
	}

	public void loadLevel5 ()
	{
		Application.LoadLevel ("level 01");
	}
	
	public void loadLevel6 ()
	{
		Application.LoadLevel ("level 01-1");
	}
	
	public void loadLevel7 ()
	{
		Application.LoadLevel ("level 02");		
	}
	
	public void loadLevel8 ()
	{
		Application.LoadLevel ("level 03");
	}
	
	public void loadLevel9 ()
	{
		Application.LoadLevel ("level 04");
	}
	
	public void loadLevel10 ()
	{
		Application.LoadLevel ("level 05");
	}
	
	public void loadLevel11 ()
	{
		Application.LoadLevel ("level 06");
	}

	public void loadLevel12 ()
	{
		Application.LoadLevel ("level 07");
	}

	public void loadLevel13 ()
	{
		Application.LoadLevel ("level 08");		
	}
	
	public void loadLevel14 ()
	{
		// Scene "level 10" comes before "level 09" in this numbering.
		Application.LoadLevel ("level 10");
	}
	
	public void loadLevel15 ()
	{
		Application.LoadLevel ("level 09");
	}
	
	public void loadLevel16 ()
	{
		Application.LoadLevel ("level 03-1");
	}
	
	public void loadLevel17 ()
	{
		Application.LoadLevel ("level 02-1");
	}
	
	public void loadLevel18 ()
	{
		Application.LoadLevel ("level 05-1");
	}
	
	public void loadLevel19 ()
	{
		Application.LoadLevel ("level 05-2");
	}
	
	public void loadLevel20 ()
	{
		Application.LoadLevel ("level 07-1");
	}
	public void noAdsButton()
	{
	}
}
