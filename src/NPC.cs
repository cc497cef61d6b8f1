/*
 * Gives each NPC a random size from 1 to 3 and a full-red random tint, then repaints it every
 * frame from WaveChecks, which MovePlayer raises: 0 restores the original color, 1 gives yellow
 * and 2 gives green. In state 2 each collision pushes the NPC upward again, which keeps it
 * bouncing.
 */
using UnityEngine;

public class NPC : MonoBehaviour {
    // Start is called before the first frame update
    public int WaveChecks=0;
    public Color OriginalColor;
    void Start () {
        transform.localScale = Random.Range(1f,3f) * Vector3.one;
        OriginalColor = new Color (1f, Random.Range (0.25f, 0.75f), Random.Range (0.25f, 0.75f));
        gameObject.GetComponent<Renderer> ().material.color = OriginalColor;
    }

    // Update is called once per frame
    void Update () {
        if (WaveChecks == 1) {
            gameObject.GetComponent<Renderer> ().material.color = Color.yellow;
        }
        else if (WaveChecks == 2) {
            gameObject.GetComponent<Renderer> ().material.color = Color.green;
        }
        else
            gameObject.GetComponent<Renderer> ().material.color = OriginalColor;
    }
    private void OnCollisionEnter (Collision Col) {
        if (WaveChecks == 2) {
            gameObject.GetComponent<Rigidbody> ().AddForce (Vector3.up * 400);
        }
    }
}
