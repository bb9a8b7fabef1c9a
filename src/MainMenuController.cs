/*
 * Draws the start menu with immediate-mode GUI, switching between a main screen, a credits screen
 * and four tutorial pages. tutorialCount picks the view. At 0, showCredits chooses between the
 * main and credits screens. Values 1 to 4 are tutorial pages whose buttons step the count up or
 * down. Start loads scene index 1, the same scene the game's restart button reloads.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuController : MonoBehaviour
{
    public Texture2D bg;

    public Texture2D bg2;

    public Texture2D credits;

    public GUIStyle startStyle;

    public GUIStyle creditStyle;

    public GUIStyle tutStyle;

    public GUIStyle nextStyle;

    public GUIStyle prevStyle;

    public GUIStyle backStyle;

    public Texture2D tut1;

    public Texture2D tut2;

    public Texture2D tut3;

    public Texture2D tut4;

    /// <summary>
    /// Only button clicks change it, and each sets a value from 0 to 4, so no other value ever
    /// arises.
    /// </summary>
    int tutorialCount;

    /// <summary>
    /// Consulted only while tutorialCount is 0.
    /// </summary>
    bool showCredits = false;

    public virtual void OnGUI()
    {
        if (tutorialCount == 0)
        {
            if (showCredits)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bg);
                // Credits image is a fixed 550 by 600 box centred on screen, so it runs past the
                // edges on smaller screens.
                GUI.DrawTexture(new Rect((Screen.width / 2) - 275, (Screen.height / 2) - 300, 550, 600), credits);
                if (GUI.Button(new Rect(7, Screen.height - 75, 200, 75), "Back", backStyle))
                {
                    showCredits = false;
                }
            }
            else
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bg2);
                // Buttons stack at 0.1, 0.32 and 0.54 of screen height plus a height/18 offset,
                // each 0.18 tall. x centres by width fraction. At 900 px wide the start button
                // sits at 900 - 450 - 30 + (450 - 200) / 2 = 545 and is about 209 wide.
                if (GUI.Button(new Rect(Screen.width - (Screen.width / 2) - 30 + ((Screen.width / 2 - Screen.width / 4.5f) / 2), Screen.height / 18 + Screen.height * 0.1f, Screen.width / 4.3f, Screen.height * 0.18f), string.Empty, startStyle))
                {
                    Application.LoadLevel(1);
                }
                // The tutorial and credits buttons use 3.5 in the centring term but 3.3 for their
                // width.
                if (GUI.Button(new Rect(Screen.width - (Screen.width / 2) - 30 + ((Screen.width / 2 - Screen.width / 3.5f) / 2), Screen.height / 18 + Screen.height * 0.32f, Screen.width / 3.3f, Screen.height * 0.18f), string.Empty, tutStyle))
                {
                    tutorialCount = 1;
                }
                if (GUI.Button(new Rect(Screen.width - (Screen.width / 2) - 30 + ((Screen.width / 2 - Screen.width / 3.5f) / 2), Screen.height / 18 + Screen.height * 0.54f, Screen.width / 3.3f, Screen.height * 0.18f), string.Empty, creditStyle))
                {
                    showCredits = true;
                }
            }
        }
        else
        {
            if (tutorialCount == 1)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tut1);
                // Next and Back or Prev share fixed 150 by 70 slots in the bottom corners on every
                // tutorial page.
                if (GUI.Button(new Rect(Screen.width - 157, Screen.height - 75, 150, 70), "Next", nextStyle))
                {
                    tutorialCount = 2;
                }
                if (GUI.Button(new Rect(7, Screen.height - 75, 150, 70), "Back", backStyle))
                {
                    tutorialCount = 0;
                }
            }
            else
            {
                if (tutorialCount == 2)
                {
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tut2);
                    if (GUI.Button(new Rect(Screen.width - 157, Screen.height - 75, 150, 70), "Next", nextStyle))
                    {
                        tutorialCount = 3;
                    }
                    if (GUI.Button(new Rect(7, Screen.height - 75, 150, 70), "Prev", prevStyle))
                    {
                        tutorialCount = 1;
                    }
                }
                else
                {
                    if (tutorialCount == 3)
                    {
                        // This step draws tut4, and step 4 draws tut3.
                        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tut4);
                        if (GUI.Button(new Rect(Screen.width - 157, Screen.height - 75, 150, 70), "Next", nextStyle))
                        {
                            tutorialCount = 4;
                        }
                        if (GUI.Button(new Rect(7, Screen.height - 75, 150, 70), "Prev", prevStyle))
                        {
                            tutorialCount = 2;
                        }
                    }
                    else
                    {
                        if (tutorialCount == 4)
                        {
                            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tut3);
                            if (GUI.Button(new Rect(7, Screen.height - 75, 150, 70), "Prev", prevStyle))
                            {
                                tutorialCount = 3;
                            }
                            // On the last page the right-hand slot that held Next becomes Back,
                            // returning straight to the main screen.
                            if (GUI.Button(new Rect(Screen.width - 157, Screen.height - 75, 150, 70), "Back", backStyle))
                            {
                                tutorialCount = 0;
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
