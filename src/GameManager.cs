/*
 * Places 100 NPC copies at random open spots when the level starts. Each frame after that, it
 * either updates the wave count and a minutes:seconds countdown or, after TimeToEnd seconds, shows
 * the end screen, where Enter loads scene Q and Escape quits. The player is found by tag, and its
 * MovePlayer component supplies the Waved count. On the first expired frame the final text is
 * filled in before MovePlayer is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    public GameObject OriginalNPC;
    public Text txtTimer, txtWaves, txtFinal, txtInstructions;
    public GameObject PlayerOBJ;

    public float TimeToEnd;
    // Start is called before the first frame update
    
    void Start () {
        TimeToEnd = 3 * 60f;
        PlayerOBJ = GameObject.FindGameObjectWithTag ("Player");
        for (int i = 0; i < 100; i++) {
            bool Open = false;
            Vector3 RandPos = new Vector3 ();
            while (!Open) {
                RandPos = new Vector3 (Random.Range (-75f, 75f), 4f, Random.Range (-75f, 75f));
                // Half extents of 3 make a 6-unit box, and positions are retried until it overlaps
                // no collider.
                if (Physics.OverlapBox (RandPos, Vector3.one * 3).Length == 0) {
                    Open = true;
                }
            }
            GameObject NewNPC = Instantiate (OriginalNPC, RandPos, OriginalNPC.transform.rotation);
            // MovePlayer's raycast only counts hits on objects named exactly NPC.
            NewNPC.name = "NPC";
        }
    }

    // Update is called once per frame
    void Update () {
        if (Time.timeSinceLevelLoad > TimeToEnd) {
            if (txtWaves.enabled) {
                txtWaves.enabled = false;
            }
            if (txtTimer.enabled) {
                txtTimer.enabled = false;
            }
            if (!txtInstructions.enabled) {
                txtInstructions.enabled = true;
            }
            // Relies on txtFinal starting empty; once set, it is not rewritten, so the destroyed
            // MovePlayer is never read here again.
            if (txtFinal.text == string.Empty) {
                txtFinal.text = "YOU SAID HI TO:" + "\n" + PlayerOBJ.GetComponent<MovePlayer> ().Waved.ToString ();
            }
            if (Input.GetKeyDown (KeyCode.Return)) {
                SceneManager.LoadScene ("Q");
            }
            if (Input.GetKeyDown (KeyCode.Escape)) {
                Application.Quit ();
            }
            if (PlayerOBJ.GetComponent<MovePlayer> () != null) {
                Destroy (PlayerOBJ.GetComponent<MovePlayer> ());
            }
            if (!txtInstructions.enabled) {
                txtInstructions.enabled = true;
            }
        }
        else {
            txtWaves.text = "Waves: " + PlayerOBJ.GetComponent<MovePlayer> ().Waved.ToString ();
            float timeRemaining = TimeToEnd - Time.timeSinceLevelLoad;
            // Adding 1 after truncation rounds up, so 59.3 seconds left gives 60, shown as 1:00.
            int intTimeRemaining = ((int) (timeRemaining)) + 1;
            txtTimer.text = (intTimeRemaining / 60).ToString () + ":";
            if (intTimeRemaining % 60 < 10) {
                txtTimer.text += "0" + (intTimeRemaining % 60).ToString ();
            }
            else {
                txtTimer.text += (intTimeRemaining % 60).ToString ();
            }
        }
    }
}
