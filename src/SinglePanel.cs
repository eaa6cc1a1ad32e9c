/*
 * Keeps one tracked panel open at a time. Show closes the previous panel before opening the new
 * one, then frees or locks the cursor and game input by panel name. Hide and HideCurrent close
 * panels and return to locked-cursor gameplay.
 */
using UnityEngine;

public class SinglePanel 
{
    /// <summary>
    /// The panel most recently passed to Show or Hide; it is static, so every caller shares it.
    /// </summary>
    static private GameObject currentObj;


    static public void TransEnable(GameObject obj)
    {
        if(obj.activeSelf)
        {
            Hide(obj);
        }
        else
        {
            Show(obj);
        }
    }

    static public void Show(GameObject obj)
    {
        if(currentObj != null)
        {
            // Showing the panel that is already open and active does nothing; any other panel, or
            // the same one while inactive, is deactivated first.
            if(currentObj == obj)
            {
                if (currentObj.activeSelf)
                {
                    return;
                }
            }
            currentObj.SetActive(false);
        }
        currentObj = obj;
        currentObj.SetActive(true);
        if(currentObj != null)
        {
            // Only these listed clone names get a free, visible cursor with game input turned off;
            // every other panel keeps the cursor locked and hidden.
            if (currentObj.name == "SettingPanel(Clone)" || currentObj.name == "StandSupplyItem2021(Clone)" || currentObj.name == "HeroSupplyItem2021(Clone)" || currentObj.name == "MapPanel(Clone)" || currentObj.name == "GMCodeItem(Clone)" || currentObj.name == "StandSupplyItem2022RMUL(Clone)" || currentObj.name == "MapPanelRMUL1V1(Clone)")
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible= true;
                GameManager.Instance.bReadUserInput = false;
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                GameManager.Instance.bReadUserInput = true;
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
    }

    static public void Hide(GameObject obj)
    {
        GameManager.Instance.bReadUserInput = true;
        if (currentObj != null)
        {
            if (currentObj == obj)
            {
                if (!currentObj.activeSelf)
                {
                    return;
                }
            }
            currentObj.SetActive(false);
        }
        // The hidden panel becomes the tracked one, even if a different panel was tracked before.
        currentObj = obj;
        currentObj.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    /// <summary>
    /// Leaves currentObj in place, so a later Show of the same panel still goes through the
    /// deactivate-then-activate path.
    /// </summary>
    static public void HideCurrent()
    {
        if (currentObj != null)     
        {
            currentObj.SetActive(false);
        }
        GameManager.Instance.bReadUserInput = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

}
