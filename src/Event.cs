using UnityEngine;

public class Event: MonoBehaviour
{
  public Texture SplashTexture;
  protected string TitleText;
  protected string MainText;
  protected string[] OptionText;
  protected GM gm;

  // Option chosen in the GUI, handled in Update
  private int m_chosenOption = -1;
  void OnGUI()
  {
    GUI.skin = gm.GuiSkin;
    int dialogWidth = 544;
    int dialogHeight = 580;
    int dialogBorder = 16;
    int offsetX = -128;
    int offsetY = -84;
    int titleHeight = 32;
    int splashWidth = 512;
    int splashHeight = 128;
    int splashOffset = 32;
    int buttonWidth = 384;
    int buttonHeight = 32;
    int buttonOffset = 8;

    // Centred on screen, then shifted 128 px left and 84 px up.
    int dialogX = Screen.width / 2 - dialogWidth / 2 + offsetX;
    int dialogY = Screen.height / 2 - dialogHeight / 2 + offsetY;

    int titleX = dialogX + dialogBorder;
    int titleY = dialogY + dialogBorder;
    int titleWidth = dialogWidth - dialogBorder * 2;
    // Used to anchor the buttons to the bottom of the dialog.
    int innerHeight = dialogHeight - dialogBorder * 2;

    int titleSplashY = titleY + titleHeight + splashOffset;

    int mainY = titleSplashY + splashHeight + splashOffset;

    int buttonX = Screen.width / 2 - buttonWidth / 2 + offsetX;
    // Buttons stack upward from the bottom, so more options leave less room for the main text.
    int buttonY = titleY + innerHeight - (buttonHeight + buttonOffset) * OptionText.Length;

    int mainH = buttonY - mainY - buttonOffset;
      
    // Draw the window
    Rect dialogRect = new Rect (dialogX, dialogY, dialogWidth, dialogHeight);
    GUI.Box (dialogRect, "");
    Rect titleRect = new Rect (titleX, titleY, titleWidth, titleHeight);
    GUI.Label (titleRect, TitleText);
    Rect splashRect = new Rect (titleX, titleSplashY, splashWidth, splashHeight);
    GUI.DrawTexture (splashRect, SplashTexture);
    Rect main = new Rect (titleX, mainY, titleWidth, mainH);
    GUI.Label (main, MainText);

    // Buttons
    for (int i = 0; i < OptionText.Length; i++)
    {
      Rect buttonRect = new Rect (buttonX, buttonY + (buttonHeight + buttonOffset) * i, buttonWidth, buttonHeight);
      if (GUI.Button (buttonRect, OptionText [i]))
      {
        // Only recorded here; Update applies it, so event text and options are not swapped during
        // the GUI pass.
        m_chosenOption = i;
      }
    }
  }

  // Set up the event and hide the ship
  void Start()
  {
    gm = (GM)FindObjectOfType (typeof(GM));
    // The hidden ship stops updating, so no movement or per-turn effects happen while the dialog
    // is open.
    gm.TheShip.gameObject.active = false;
    SetupEvent ();
  }

  void Update()
  {
    // Handle the chosen option
    if (m_chosenOption >= 0 && m_chosenOption < OptionText.Length)
    {
      HandleChoice (m_chosenOption);
      // Cleared so each click is handled once.
      m_chosenOption = -1;
    }
  }

  // Show the ship again and remove the event
  public void EndEvent ()
  {
    gm.TheShip.gameObject.active = true;
    Destroy (this.gameObject);
  }

  // Override this function to process each of your options
  public virtual void HandleChoice (int choice)
  {
    Debug.Log ("Chose option '" + OptionText [choice] + "'");
    EndEvent ();
  }

  // Override this function to set up each of your events
  public virtual void SetupEvent ()
  {
    TitleText = "Default Event";
    MainText = "This is a default event. You shouldn't be seeing this!";
    OptionText = new string[2];
    OptionText [0] = "The first option";
    OptionText [1] = "The second option";
  }
}
