/*
 * Runs the theme picker. Arrow buttons page a static index through theme screens 1 to 5. The
 * select button stores the shown theme in the ThemeSelectedMsg preference. The open and close
 * buttons swap the picker and main menu after a 0.3 second click sound. Themes above 1 need the
 * GoProo preference set to 1; when it is 0, paging onto them shows the lock and disables the
 * select button. LoadThemePrefab instantiates the chosen theme plane and keeps it in a static
 * field that the pause menu destroys.
 */
using UnityEngine;
using System.Collections;

public class ThemeSelection : MonoBehaviour {
	
	public GameObject Menupanel;
	public GameObject ChoseThemePanel;
	public GameObject theme1;
	public GameObject theme2;
	public GameObject theme3;
	public GameObject theme4;
	public GameObject theme5;
    public GameObject theme6;
	
	
	public Transform theme1Parent;
	public Transform theme2Parent;
	public Transform theme3Parent;
	public Transform theme4Parent;
	public Transform theme5Parent;
    public Transform theme6Parent;
    
	public GameObject CoinsStatusThemeLbl;

	public GameObject Selected;
	
	/// <summary>
	/// Static handle to the last theme plane created by LoadThemePrefab.
	/// </summary>
	public static GameObject themePrefabInstanceObj;
	
	public GameObject CroseButton;
	public GameObject LockedTheme;

    public GameObject ThemeSelectBtn;
	
	/// <summary>
	/// Static, so the paged position survives new instances and scene reloads. The arrow handlers
	/// keep it between 1 and maxThemeScreen.
	/// </summary>
	public static int currentScreenThemeIndex=1;
	private static int maxThemeScreen =5;
	
	void Start()
	{
		// Shows the screen for the current index, which may be left over from an earlier visit.
		NextThemeShow();
	}
	
	public static void ThemeSelectedMsgValueSet(int ThemeSelectedMsg) 
	{
		PlayerPrefs.SetInt("ThemeSelectedMsg",ThemeSelectedMsg);
	}
	
	void OnClick()
	{
		
		if(gameObject.name=="ThemeSelect")
		{
			StartCoroutine(DelayForPlayButtonSound("ThemeSelect"));
		}
		
		if(gameObject.name=="ThemeSelectBtn")
		{

			// Theme 1 is always selectable; themes 2 to 5 are stored only when GoProo is 1. If no
			// branch matches, nothing is saved, but the marker is still shown and the sound still
			// plays.
			if(currentScreenThemeIndex==1)
			{
                    ThemeSelectedMsgValueSet(currentScreenThemeIndex);
                    // Reparenting the Selected marker moves it onto the chosen theme's screen.
                    Selected.transform.parent = theme1Parent;
			}
			else if(currentScreenThemeIndex==2 && PlayerPrefs.GetInt("GoProo",0)==1)
			{
                    ThemeSelectedMsgValueSet(currentScreenThemeIndex);
                    Selected.transform.parent = theme2Parent;
			}
			else if(currentScreenThemeIndex==3 && PlayerPrefs.GetInt("GoProo",0)==1)
			{
                    ThemeSelectedMsgValueSet(currentScreenThemeIndex);
                    Selected.transform.parent = theme3Parent;
			}
			else if(currentScreenThemeIndex==4 && PlayerPrefs.GetInt("GoProo",0)==1)
			{
                    ThemeSelectedMsgValueSet(currentScreenThemeIndex);
                    Selected.transform.parent = theme4Parent;
			}
			else if(currentScreenThemeIndex==5 && PlayerPrefs.GetInt("GoProo",0)==1)
			{
                    ThemeSelectedMsgValueSet(currentScreenThemeIndex);
                    Selected.transform.parent = theme5Parent;
			}

			Selected.SetActive(true);
			StartCoroutine(DelayForPlayButtonSound("ThemeSelectBtn"));
		}
		
		if(gameObject.name=="RightArrowThemeSelect")
		{
			// Example: at index 5 the right arrow does nothing. At index 4 it moves to 5 and,
			// without GoProo, shows the lock.
			if(currentScreenThemeIndex <maxThemeScreen)
			{
				currentScreenThemeIndex++;
				if(PlayerPrefs.GetInt("GoProo",0)==0)
				{
					ThemeLocked(currentScreenThemeIndex);
				}				
				NextThemeShow();
            }
		}
		
		
		if(gameObject.name=="LeftArrowThemeSelect")
		{
            if (currentScreenThemeIndex > 1)
            {
                currentScreenThemeIndex--;
                if (PlayerPrefs.GetInt("GoProo", 0) == 0)
                {
                    ThemeLocked(currentScreenThemeIndex);
                }
                NextThemeShow();
            }
        }
		
		if(gameObject.name=="CroseButton")
		{
			StartCoroutine(DelayForPlayButtonSound("CroseButton"));
		}
		
		  
	}
	
	private void ThemeLocked(int currentScreenThemeIndex)
	{
		// Only index 1 counts as unlocked here; the parameter hides the static field of the same
		// name.
		if(currentScreenThemeIndex>1)
		{
			LockedTheme.SetActive(true);
			CoinsStatusThemeLbl.SetActive(true);
			// Disabling the select button's collider stops it receiving clicks while a locked
			// theme is shown.
			GameObject.Find("ThemeSelectBtn").GetComponent<BoxCollider>().enabled=false;
		}
		else 
		{
			LockedTheme.SetActive(false);
			GameObject.Find("ThemeSelectBtn").GetComponent<BoxCollider>().enabled=true;
			CoinsStatusThemeLbl.SetActive(false);
        }
	}
	
	
	
	IEnumerator DelayForPlayButtonSound(string gameObjectName)
    {
        gameObject.GetComponent<AudioSource>().enabled = true;
        gameObject.GetComponent<AudioSource>().Play();
        
        yield return new WaitForSeconds(0.3f);
        
        gameObject.GetComponent<AudioSource>().enabled = false;
        if (gameObjectName == "ThemeSelect")
        {
            // With GoProo set, the lock label and the select-button block are cleared before the
            // picker opens.
            if (PlayerPrefs.GetInt("GoProo", 0) == 1)
            {
                CoinsStatusThemeLbl.SetActive(false);
                ThemeSelectBtn.GetComponent<BoxCollider>().enabled = true;

                LockedTheme.SetActive(false);
            }

            // Puts the Selected marker back on the saved theme. A saved theme above 1 is marked
            // only while GoProo is 1.
            if (PlayerPrefs.GetInt("ThemeSelectedMsg", 1) == 1)
            {
                Selected.transform.parent = theme1Parent;
                Selected.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("ThemeSelectedMsg", 1) == 2)
            {
                if (PlayerPrefs.GetInt("GoProo", 0) == 1)
                {
                    Selected.transform.parent = theme2Parent;
                    Selected.SetActive(true);
                }
            }
            else if (PlayerPrefs.GetInt("ThemeSelectedMsg", 1) == 3)
            {
                if (PlayerPrefs.GetInt("GoProo", 0) == 1)
                {
                    Selected.transform.parent = theme3Parent;
                    Selected.SetActive(true);
                }

            }
            else if (PlayerPrefs.GetInt("ThemeSelectedMsg", 1) == 4)
            {
                if (PlayerPrefs.GetInt("GoProo", 0) == 1)
                {
                    Selected.transform.parent = theme4Parent;
                    Selected.SetActive(true);
                }

            }
            else if (PlayerPrefs.GetInt("ThemeSelectedMsg", 1) == 5)
            {
                if (PlayerPrefs.GetInt("GoProo", 0) == 1)
                {
                    Selected.transform.parent = theme5Parent;
                    Selected.SetActive(true);
                }
            }
            ChoseThemePanel.SetActive(true);
            Menupanel.SetActive(false);

            StopCoroutine("DelayForPlayButtonSound");
		}
		
		// Closing returns to the main menu without changing the saved theme.
		if(gameObjectName=="CroseButton")
		{
			Menupanel.SetActive(true);
			ChoseThemePanel.SetActive(false);
			StopCoroutine("DelayForPlayButtonSound");
		}
	}
	
	
	public static void LoadThemePrefab(int ThemeChose,Transform themeParent)
    {
        // Example: ThemeChose 3 loads the Resources asset themePlane3, which is placed at the
        // parent's origin with unit scale and renamed themePlane3.
        themePrefabInstanceObj = Instantiate(Resources.Load("themePlane" + ThemeChose)) as GameObject;
		themePrefabInstanceObj.transform.parent=themeParent;
		themePrefabInstanceObj.transform.localPosition=Vector3.zero;
		themePrefabInstanceObj.transform.localScale=Vector3.one;
		themePrefabInstanceObj.name="themePlane"+ThemeChose.ToString();
	}
	
	
	
	private void NextThemeShow()
	{
		// theme6 is hidden in every case; an index outside 1 to 5 changes nothing.
		switch(currentScreenThemeIndex)
		{
			case 1:
				theme1.SetActive(true);
				theme2.SetActive(false);
				theme3.SetActive(false);
				theme4.SetActive(false);
				theme5.SetActive(false);
                theme6.SetActive(false);
                break;
			
			case 2:
                theme1.SetActive(false);
				theme2.SetActive(true);
				theme3.SetActive(false);
				theme4.SetActive(false);
				theme5.SetActive(false);
                theme6.SetActive(false);
                break;
			
			case 3:
                theme1.SetActive(false);
				theme2.SetActive(false);
				theme3.SetActive(true);
				theme4.SetActive(false);
				theme5.SetActive(false);
                theme6.SetActive(false);
                break;
			
			case 4:
                theme1.SetActive(false);
				theme2.SetActive(false);
				theme3.SetActive(false);
				theme4.SetActive(true);
				theme5.SetActive(false);
                theme6.SetActive(false);
                break;
			
			case 5:
                theme1.SetActive(false);
				theme2.SetActive(false);
				theme3.SetActive(false);
				theme4.SetActive(false);
				theme5.SetActive(true);
                theme6.SetActive(false);
                break;
        }
	}
	
}
