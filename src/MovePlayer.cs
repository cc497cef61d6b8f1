using UnityEngine;
using UnityEngine.UI;

public class MovePlayer : MonoBehaviour {
    // Start is called before the first frame update
    Quaternion OriginalRotation;
    Quaternion NewRot;
    public GameObject NPCinRange, Arm;
    public AudioClip[] Greetings;
    public int Waved = 0;
    void Start () {
        OriginalRotation = Arm.transform.localRotation;
        NewRot = Arm.transform.localRotation;
    }

    // Update is called once per frame
    void Update () {
        //Keyboard Input... But using GetAxis for true movement
        transform.Translate (Vector3.forward * Input.GetAxis ("Vertical") * 7.5f * Time.deltaTime);
        transform.Rotate (Vector3.up * Input.GetAxis ("Horizontal") * 150 * Time.deltaTime);
        //Hand Movement

        /*  Transforming by Vector3.RIGHT makes it spin in weird awkward ways*/
        // Starts each frame from the rest pose, so releasing the axis returns the arm to rest.
        NewRot = OriginalRotation;
        float Wave = Input.GetAxis ("Wave");
        // Moves the raw quaternion z component directly, giving a tilt of up to 0.2 each way at
        // full input.
        NewRot.z -= (Wave * 0.2f);
        //Day it's multiplied by CAN go over 1 but IDC
        Arm.transform.localRotation = Quaternion.Slerp (Arm.transform.localRotation, NewRot, Time.deltaTime * 10);
        RaycastHit hit;
        Ray ray = new Ray (transform.position, transform.forward);

        // Only shoppers straight ahead and closer than 7.5 units count.
        if (Physics.Raycast (ray, out hit) && hit.collider.gameObject.name == "NPC" && Vector3.Distance (transform.position, hit.collider.gameObject.transform.position) < 7.5f) {
            // A wave needs the arm past -0.15 first, then past +0.15, so one swing each way counts
            // once.
            if (Arm.transform.localRotation.z < -0.15f) {
                if (!gameObject.GetComponent<AudioSource> ().isPlaying) {
                    // Random.Range(0, 99) gives 0 to 98, so dividing by 25 picks an index from 0
                    // to 3; at least four clips are needed.
                    gameObject.GetComponent<AudioSource> ().clip = Greetings[Random.Range (0, 99) / 25];
                    GetComponent<AudioSource> ().Play ();
                }
                if (hit.collider.gameObject.GetComponent<NPC> ().WaveChecks == 0) {
                    hit.collider.gameObject.GetComponent<NPC> ().WaveChecks = 1;
                }
            }
            else if (Arm.transform.localRotation.z > 0.15f && hit.collider.gameObject.GetComponent<NPC> ().WaveChecks == 1) {
                hit.collider.gameObject.GetComponent<NPC> ().WaveChecks = 2;
                // WaveChecks becomes 2 here and never resets, so each shopper adds to the score
                // only once.
                Waved++;
                hit.collider.gameObject.GetComponent<Rigidbody> ().AddForce (Vector3.up * 400);
            }

        }
    }
}
