// The engine's part: builds the scenes, plays typed lines, prints the screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the title, prints its first screen, then reads one command per console line. Each line's
/// frames run and the resulting screen is printed, until input ends or Application.quit is set.
/// </summary>
public static class Program {
    public static void Main () {
        Load ("Title");
        Console.WriteLine (Screen ());
        for (string line; !Application.quit && (line = Console.ReadLine ()) != null;) Console.WriteLine (Line (line));
    }

    public static void Load (string scene) {
        // Emptying the global list drops the previous scene, since frames, lookups and Screen only
        // reach objects in it. Resetting level time restarts anything timed from the load, and
        // clearing the pending name stops Line from loading it again.
        GameObject.all.Clear ();
        Time.timeSinceLevelLoad = 0;
        SceneManager.loading = null;
        // Any name other than "Q" builds the title: one StartGame object holding a single label.
        if (scene != "Q") {
            new GameObject ("Title").AddComponent<StartGame> ().PressAnyButton = Label ("PRESS ANY BUTTON");
            return;
        }
        Box ("Floor", new (0, -0.5f, 0), new (160, 1, 160));
        // For d = 80 and -80, each pass gives a wall at x = d running along z and one at z = d
        // running along x. That makes four walls, 10 high with bottoms at y 0, boxing in the 160
        // by 160 floor.
        new GameObject ("Shop").AddComponent<ChangeShopColor> ().ShopWalls = new[] { 80, -80 }.SelectMany (d => new[] {
            Box ("Wall", new (d, 5, 0), new (1, 10, 160)), Box ("Wall", new (0, 5, d), new (160, 10, 1)) }).ToArray ();
        // A centre of 0.5 with unit scale rests the player on the floor top, which is at 0 since
        // the floor's centre is -0.5 and its half height 0.5.
        var player = Box ("Player", new (0, 0.5f, 0), Vector3.one);
        // Screen finds the player only by this tag.
        player.tag = "Player";
        player.AddComponent<AudioSource> ();
        var move = player.AddComponent<MovePlayer> ();
        move.Arm = new GameObject ("Arm");
        // Each clip lasts 1 second, so at the default 0.02 per frame a greeting reads as playing
        // for 50 frames.
        move.Greetings = new[] { "Hi!", "Hello!", "Hey!", "Howdy!" }.Select (n => new AudioClip { name = n, length = 1 }).ToArray ();
        var manager = new GameObject ("GameManager").AddComponent<GameManager> ();
        // The NPC stands 5 units straight ahead of the player, who faces +z with the identity
        // rotation.
        manager.OriginalNPC = Box ("NPC", new (0, 0.5f, 5), Vector3.one);
        manager.OriginalNPC.AddComponent<Rigidbody> ();
        manager.OriginalNPC.AddComponent<NPC> ();
        manager.txtTimer = Label ("");
        manager.txtWaves = Label ("");
        manager.txtFinal = Label ("");
        manager.txtInstructions = Label ("ENTER: PLAY AGAIN  ESC: QUIT");
        // Screen prints disabled labels no more than empty ones, so this line stays hidden until
        // something enables it.
        manager.txtInstructions.enabled = false;
    }

    /// <summary>
    /// Every box gets a Collider, so OverlapBox and Raycast see it, and a Renderer whose colour
    /// Screen reads.
    /// </summary>
    static GameObject Box (string name, Vector3 position, Vector3 scale) {
        var box = new GameObject (name);
        box.transform = new Transform { position = position, localScale = scale };
        box.AddComponent<Collider> ();
        box.AddComponent<Renderer> ();
        return box;
    }

    static Text Label (string text) {
        var label = new GameObject ("Text").AddComponent<Text> ();
        label.text = text;
        return label;
    }

    // "[N] keys": holds the keys for N frames, 1 by default.
    public static string Line (string line) {
        // Blank input gives no keys and one frame. "10 w e" runs 10 frames holding w and e, and "w
        // e" runs one. Only a leading number is taken as the count, and "0 w" sets the axes but
        // runs no frame.
        var keys = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
        if (keys.Length == 0 || !int.TryParse (keys[0], out int frames)) frames = 1;
        else keys = keys[1..];
        // Axes are set once and held for every frame of the line; pressing both keys of a pair
        // gives 0.
        Input.axes["Vertical"] = Axis (keys, "w", "s");
        Input.axes["Horizontal"] = Axis (keys, "d", "a");
        Input.axes["Wave"] = Axis (keys, "e", "q");
        for (int i = 0; i < frames && !Application.quit; i++) {
            // Presses count only on the first frame, so a held line gives one press, not one per
            // frame.
            Input.anyKeyDown = i == 0 && keys.Length > 0;
            Input.down.Clear ();
            if (i == 0 && keys.Contains ("enter")) Input.down.Add (KeyCode.Return);
            if (i == 0 && keys.Contains ("esc")) Input.down.Add (KeyCode.Escape);
            Engine.Frame ();
            // The scene is swapped between frames, and any frames left on the line run in the new
            // scene.
            if (SceneManager.loading != null) Load (SceneManager.loading);
        }
        return Screen ();
    }

    static float Axis (string[] keys, string plus, string minus) => (keys.Contains (plus) ? 1 : 0) - (keys.Contains (minus) ? 1 : 0);

    static string Screen () {
        // Labels are joined in the order their objects were created.
        var screen = string.Join ("\n", GameObject.Every<Text> ().Where (t => t.enabled && t.text != "").Select (t => t.text));
        var player = GameObject.FindGameObjectWithTag ("Player");
        if (player != null && Physics.Raycast (new Ray (player.transform.position, player.transform.forward), out var hit)) {
            var c = hit.collider.GetComponent<Renderer> ().material.color;
            // Only exact matches with the stub's yellow and green get a name; any other colour
            // prints as RGB to two places.
            var colour = c == Color.yellow ? "yellow" : c == Color.green ? "green" : $"RGB {c.r:0.00} {c.g:0.00} {c.b:0.00}";
            // Distance is from centre to centre, not to the hit face, so the NPC at z 5 reads 5.00
            // from the starting spot.
            screen += $"\nAhead: {hit.collider.gameObject.name}, {Vector3.Distance (player.transform.position, hit.collider.transform.position):0.00} away, {colour}";
        }
        var voice = player?.GetComponent<AudioSource> ();
        // Every screen ends with "--".
        return screen + (voice != null && voice.isPlaying ? "\nSaying: " + voice.clip.name : "") + "\n--";
    }
}
