// The example host plays the Unity engine's part: it loads the scenes and runs a frame for each line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Host {
    public static void Main() {
        LoadSelectScene();
        string line;
        // The loop ends when Application.quitting is set or when standard input runs out, because
        // ReadLine then returns null. Each line is one frame, after which every arena player's
        // state is printed.
        while (!Application.quitting && (line = Console.ReadLine()) != null) {
            Frame(line);
            // Of the code shown, only BrawlController.Start sets instance, so no player lines are
            // printed until the arena scene has run at least once.
            if (BrawlController.instance != null)
                foreach (Player p in BrawlController.instance.players)
                    Console.WriteLine(p.playerName + " " + p.inputMethod + " at " + p.transform.position + " moving " + p.rigidbody.velocity
                        + ", lives " + p.lives + ", health " + p.GetComponent<Damageable>().health + ", attack " + p.activeAttack);
        }
    }

    // A tenth of a second with the axes ("Jump:J1" is 1) and keys that the line presses.
    public static void Frame(string line) {
        // Input is cleared every frame, so a key or axis lasts only for the line that names it. To
        // hold a button, repeat it on each line.
        Input.axes.Clear();
        Input.keysDown.Clear();
        foreach (string word in line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
            KeyCode key;
            string[] axis = word.Split('=');
            // A word that parses as a KeyCode name, such as "Escape", is a key press. Any other
            // word is an axis name with an optional "=value" that defaults to 1:
            // "Vertical:Keyboard=1" sets that axis to 1. The value is parsed with the invariant
            // culture, so "0.5" reads the same on every locale.
            if (Enum.TryParse(word, out key))
                Input.keysDown.Add(key);
            else
                Input.axes[axis[0]] = axis.Length > 1 ? float.Parse(axis[1], CultureInfo.InvariantCulture) : 1;
        }
        Engine.Frame(0.1f);
        // A scene change asked for during the frame is applied only here, after the frame has
        // finished. This host loads only "DawnScene".
        if (Application.levelToLoad == "DawnScene")
            LoadDawnScene();
        // Resetting the request stops the arena from being reloaded on every later frame.
        Application.levelToLoad = null;
    }

    public static void LoadSelectScene() {
        // Clearing Engine.objects throws away everything from the earlier scene. The Singleton
        // setup is not an engine object, so it stays.
        Engine.objects.Clear();
        new GameObject("PlayerSelect").AddComponent<PlayerSelectController>();
    }

    // What the arena's scene file would hold.
    public static void LoadDawnScene() {
        Engine.objects.Clear();
        Camera.main = new GameObject("Camera").AddComponent<Camera>();
        // The camera looks down at 45 degrees towards +z, and movement input is taken relative to
        // it.
        Camera.main.transform.rotation = Quaternion.LookRotation(new Vector3(0, -1, 1));
        // The list holds all four bodies; BrawlController.Start later cuts it down to the joined
        // count.
        BrawlController brawl = new GameObject("Brawl").AddComponent<BrawlController>();
        brawl.players = new List<Player>();
        for (int i = 0; i < 4; i++) {
            GameObject body = new GameObject("Player " + (i + 1));
            // For i = 0..3 this gives (-3,0,-3), (3,0,-3), (-3,0,3) and (3,0,3), the corners of a
            // 6-by-6 square.
            body.transform.position = new Vector3(i % 2 * 6 - 3, 0, i / 2 * 6 - 3);
            body.AddComponent<Rigidbody>();
            body.AddComponent<Collider>();
            Player player = body.AddComponent<Player>();
            player.playerName = body.name;
            player.animator = body.AddComponent<Animator>();
            player.jumpSound = new AudioClip { name = "Jump" };
            player.landSound = new AudioClip { name = "Land" };
            player.respawnSound = new AudioClip { name = "Respawn" };
            player.stepSounds = new List<AudioClip> { new AudioClip { name = "Step" } };
            // Both attacks listen to Action1. Their CanBegin checks split the button into a dash
            // on the ground and a pound in the air.
            body.AddComponent<Dash>();
            body.AddComponent<GroundPound>();
            brawl.players.Add(player);
        }
        new GameObject("ShameSphere").AddComponent<Rigidbody>().gameObject.AddComponent<ShameSphere>();
    }
}
