/*
 * Lets up to five input methods join or leave a match from a title screen and starts the match
 * with the joined list. Each frame, a Jump press adds a method once and an Action1 press removes
 * it; StartGame hands the list to GameSetupController and loads "DawnScene". OnGUI draws the title
 * text and the joined methods in two columns.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSelectController : MonoBehaviour {
    public Font font; 

    List<Player.InputMethod> players = new List<Player.InputMethod>();
    Player.InputMethod[] methods = new Player.InputMethod[] {
        Player.InputMethod.Keyboard,
        Player.InputMethod.J1,
        Player.InputMethod.J2,
        Player.InputMethod.J3,
        Player.InputMethod.J4
    };

	void Start () {
	    
	}
	
	void Update () {
        foreach (Player.InputMethod method in methods) {
            // Add runs before remove, so pressing both in one frame leaves the method out.
            if (Input.GetAxis("Jump:" + method.ToString()) > 0 && (!players.Contains(method)))
                players.Add(method);

            if (Input.GetAxis("Action1:" + method.ToString()) > 0)
                players.Remove(method);
        }

        if (Input.GetAxis("StartGame") > 0) {
            // The list itself is handed over, so GameSetupController receives the same list object
            // this screen has been editing.
            Singleton<GameSetupController>.Instance.players = players;
            Application.LoadLevel("DawnScene");
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
	}

    void OnGUI() {
        GUIStyle guiStyle = GUI.skin.GetStyle("Label");
        guiStyle.alignment = TextAnchor.UpperCenter;
        guiStyle.font = font;

        // Title
        guiStyle.fontSize = 50; 
        GUI.Label(new Rect(Screen.width / 2 - 400, Screen.height / 4, 800, 200), "DINOSAURS IN MY HOUSE", guiStyle);
     
        // Instructions
        guiStyle.fontSize = 20;
        GUI.Label(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 100, 800, 200), 
                "PRESS A TO JOIN THE BATTLE\n\nPRESS B TO RUN LIKE COWARD\n\nPRESS START TO FIGHT FOR THE GOLDEN CROWN!", guiStyle);

        // Credits
        guiStyle.fontSize = 15;
        GUI.Label(new Rect(Screen.width / 2 - 400, Screen.height * 3 / 4, 800, 200), "studio.example", guiStyle);

        int i = 0;
        foreach (Player.InputMethod method in players) {
            // The first two joined methods go in the left column, the rest in the right; for
            // example the fourth is on the right one 50-pixel row down.
            if (i < 2) {
                GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 - 25 + (i * 50), 200, 50), method.ToString());
            }
            else {
                GUI.Label(new Rect(Screen.width * 3 / 4, Screen.height / 2 - 25 + ((i-2) * 50), 200, 50), method.ToString());
            }
            i++;
        }
    }
}
