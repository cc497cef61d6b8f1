/*
 * Spins the prompt text about its vertical axis at 100 degrees per second and loads scene Q on any
 * key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class StartGame : MonoBehaviour
{
    public Text PressAnyButton;
    // Update is called once per frame
    void Update()
    {
        PressAnyButton.rectTransform.Rotate(Vector3.up*100*Time.deltaTime);
        if(Input.anyKeyDown){
            SceneManager.LoadScene("Q");
        }
    }
}
