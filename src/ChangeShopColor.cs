using UnityEngine;

public class ChangeShopColor : MonoBehaviour {
    public GameObject[] ShopWalls;
    // Start is called before the first frame update
    
    void Start () {
        // One colour is picked per scene load and shared by every wall, so all walls always match.
        Color randCol = new Color (Random.Range (0f, 1f), Random.Range (0f, 1f), Random.Range (0f, 1f));
        foreach (GameObject OBJ in ShopWalls) {
            OBJ.GetComponent<Renderer> ().material.color = randCol;
        }
    }
}
